// Stand-in for Acumatica: user-defined attributes (CSAttribute) and their values per record (CSAnswers).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CS
{
	[Serializable]
	[PXCacheName("Attribute")]
	public class CSAttribute : PXBqlTable, IBqlTable
	{
		#region AttributeID
		public abstract class attributeID : BqlString.Field<attributeID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true, InputMask = ">aaaaaaaaaa")]
		[PXDefault]
		[PXUIField(DisplayName = "Attribute ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string AttributeID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Description { get; set; }
		#endregion

		#region ControlType
		public abstract class controlType : BqlInt.Field<controlType> { }
		[PXDBInt]
		[PXDefault(1)]
		[PXUIField(DisplayName = "Control Type")]
		public virtual int? ControlType { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Attribute Value")]
	public class CSAnswers : PXBqlTable, IBqlTable
	{
		#region RefNoteID
		public abstract class refNoteID : BqlGuid.Field<refNoteID> { }
		[PXDBGuid(IsKey = true)]
		public virtual Guid? RefNoteID { get; set; }
		#endregion

		#region AttributeID
		public abstract class attributeID : BqlString.Field<attributeID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Attribute")]
		public virtual string AttributeID { get; set; }
		#endregion

		#region Value
		public abstract class value : BqlString.Field<value> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Value")]
		public virtual string Value { get; set; }
		#endregion
	}
}
