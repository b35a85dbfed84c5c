// Stand-in for Acumatica: the generic inquiry definition tables (GIDesign and its parts).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Data.Maintenance.GI
{
	[Serializable]
	[PXCacheName("Generic Inquiry")]
	public class GIDesign : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(true, IsKey = true)]
		[PXUIField(DisplayName = "Design ID", Visible = false)]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region Name
		public abstract class name : BqlString.Field<name> { }
		[PXDBString(255, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Inquiry Title", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Name { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Table")]
	public class GITable : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GITable.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region Name
		public abstract class name : BqlString.Field<name> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Table Name")]
		public virtual string Name { get; set; }
		#endregion

		#region Alias
		public abstract class alias : BqlString.Field<alias> { }
		[PXDBString(64)]
		[PXUIField(DisplayName = "Alias")]
		public virtual string Alias { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Relation")]
	public class GIRelation : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIRelation.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region ParentTable
		public abstract class parentTable : BqlString.Field<parentTable> { }
		[PXDBString(64)]
		[PXUIField(DisplayName = "Parent Table")]
		public virtual string ParentTable { get; set; }
		#endregion

		#region ChildTable
		public abstract class childTable : BqlString.Field<childTable> { }
		[PXDBString(64)]
		[PXUIField(DisplayName = "Child Table")]
		public virtual string ChildTable { get; set; }
		#endregion

		#region JoinType
		public abstract class joinType : BqlString.Field<joinType> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Join Type")]
		public virtual string JoinType { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Relation Condition")]
	public class GIOn : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIOn.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region RelationNbr
		public abstract class relationNbr : BqlInt.Field<relationNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? RelationNbr { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region ParentField
		public abstract class parentField : BqlString.Field<parentField> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Parent Field")]
		public virtual string ParentField { get; set; }
		#endregion

		#region Condition
		public abstract class condition : BqlString.Field<condition> { }
		[PXDBString(4)]
		[PXUIField(DisplayName = "Condition")]
		public virtual string Condition { get; set; }
		#endregion

		#region ChildField
		public abstract class childField : BqlString.Field<childField> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Child Field")]
		public virtual string ChildField { get; set; }
		#endregion

		#region Operation
		public abstract class operation : BqlString.Field<operation> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Operator")]
		public virtual string Operation { get; set; }
		#endregion

		#region OpenBrackets
		public abstract class openBrackets : BqlString.Field<openBrackets> { }
		[PXDBString(10)]
		[PXUIField(DisplayName = "Brackets")]
		public virtual string OpenBrackets { get; set; }
		#endregion

		#region CloseBrackets
		public abstract class closeBrackets : BqlString.Field<closeBrackets> { }
		[PXDBString(10)]
		[PXUIField(DisplayName = "Brackets")]
		public virtual string CloseBrackets { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Parameter")]
	public class GIFilter : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIFilter.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region Name
		public abstract class name : BqlString.Field<name> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Name")]
		public virtual string Name { get; set; }
		#endregion

		#region FieldName
		public abstract class fieldName : BqlString.Field<fieldName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Schema Field")]
		public virtual string FieldName { get; set; }
		#endregion

		#region DefaultValue
		public abstract class defaultValue : BqlString.Field<defaultValue> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Default Value")]
		public virtual string DefaultValue { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Condition")]
	public class GIWhere : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIWhere.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region OpenBrackets
		public abstract class openBrackets : BqlString.Field<openBrackets> { }
		[PXDBString(10)]
		[PXUIField(DisplayName = "Brackets")]
		public virtual string OpenBrackets { get; set; }
		#endregion

		#region DataFieldName
		public abstract class dataFieldName : BqlString.Field<dataFieldName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Data Field")]
		public virtual string DataFieldName { get; set; }
		#endregion

		#region Condition
		public abstract class condition : BqlString.Field<condition> { }
		[PXDBString(4)]
		[PXUIField(DisplayName = "Condition")]
		public virtual string Condition { get; set; }
		#endregion

		#region Value1
		public abstract class value1 : BqlString.Field<value1> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Value 1")]
		public virtual string Value1 { get; set; }
		#endregion

		#region Value2
		public abstract class value2 : BqlString.Field<value2> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Value 2")]
		public virtual string Value2 { get; set; }
		#endregion

		#region CloseBrackets
		public abstract class closeBrackets : BqlString.Field<closeBrackets> { }
		[PXDBString(10)]
		[PXUIField(DisplayName = "Brackets")]
		public virtual string CloseBrackets { get; set; }
		#endregion

		#region Operation
		public abstract class operation : BqlString.Field<operation> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Operator")]
		public virtual string Operation { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Grouping")]
	public class GIGroupBy : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIGroupBy.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region DataFieldName
		public abstract class dataFieldName : BqlString.Field<dataFieldName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Data Field")]
		public virtual string DataFieldName { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Sorting")]
	public class GISort : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GISort.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region DataFieldName
		public abstract class dataFieldName : BqlString.Field<dataFieldName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Data Field")]
		public virtual string DataFieldName { get; set; }
		#endregion

		#region SortOrder
		public abstract class sortOrder : BqlString.Field<sortOrder> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Sort Order")]
		public virtual string SortOrder { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Result")]
	public class GIResult : PXBqlTable, IBqlTable
	{
		#region DesignID
		public abstract class designID : BqlGuid.Field<designID> { }
		[PXDBGuid(IsKey = true)]
		[PXDBDefault(typeof(GIDesign.designID))]
		[PXParent(typeof(Select<GIDesign, Where<GIDesign.designID, Equal<Current<GIResult.designID>>>>))]
		public virtual Guid? DesignID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr.")]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region ObjectName
		public abstract class objectName : BqlString.Field<objectName> { }
		[PXDBString(64)]
		[PXUIField(DisplayName = "Object")]
		public virtual string ObjectName { get; set; }
		#endregion

		#region Field
		public abstract class field : BqlString.Field<field> { }
		[PXDBString(1024, IsUnicode = true)]
		[PXUIField(DisplayName = "Data Field")]
		public virtual string Field { get; set; }
		#endregion

		#region FieldName
		public abstract class fieldName : BqlString.Field<fieldName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Field Name")]
		public virtual string FieldName { get; set; }
		#endregion

		#region Caption
		public abstract class caption : BqlString.Field<caption> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Caption", Visible = false)]
		public virtual string Caption { get; set; }
		#endregion

		#region AggregateFunction
		public abstract class aggregateFunction : BqlString.Field<aggregateFunction> { }
		[PXDBString(10)]
		[PXUIField(DisplayName = "Aggregate Function")]
		public virtual string AggregateFunction { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion

		#region RowID
		public abstract class rowID : BqlGuid.Field<rowID> { }
		[PXDBGuid(true)]
		public virtual Guid? RowID { get; set; }
		#endregion
	}
}
