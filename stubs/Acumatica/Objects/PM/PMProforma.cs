// Stand-in for Acumatica: the pro forma invoice (PMProforma) and its lines (PMProformaLine and its two kinds).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.PM
{
	[Serializable]
	[PXCacheName("Pro Forma Invoice")]
	public class PMProforma : PXBqlTable, IBqlTable
	{
		#region RefNbr
		public abstract class refNbr : BqlString.Field<refNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Reference Nbr.", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string RefNbr { get; set; }
		#endregion

		#region ProjectID
		public abstract class projectID : BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Pro Forma Line")]
	public class PMProformaLine : PXBqlTable, IBqlTable
	{
		#region RefNbr
		public abstract class refNbr : BqlString.Field<refNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDBDefault(typeof(PMProforma.refNbr))]
		[PXParent(typeof(Select<PMProforma, Where<PMProforma.refNbr, Equal<Current<PMProformaLine.refNbr>>>>))]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string RefNbr { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr.")]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region Type
		public abstract class type : BqlString.Field<type> { }
		[PXDBString(1, IsFixed = true)]
		public virtual string Type { get; set; }
		#endregion

		#region ProjectID
		public abstract class projectID : BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TaskID
		public abstract class taskID : BqlInt.Field<taskID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project Task")]
		public virtual int? TaskID { get; set; }
		#endregion

		#region InventoryID
		public abstract class inventoryID : BqlInt.Field<inventoryID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Inventory ID")]
		public virtual int? InventoryID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Description { get; set; }
		#endregion

		#region Qty
		public abstract class qty : BqlDecimal.Field<qty> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Quantity")]
		public virtual decimal? Qty { get; set; }
		#endregion

		#region UnitPrice
		public abstract class unitPrice : BqlDecimal.Field<unitPrice> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Unit Price")]
		public virtual decimal? UnitPrice { get; set; }
		#endregion

		#region LineTotal
		public abstract class lineTotal : BqlDecimal.Field<lineTotal> { }
		[PXDBDecimal(2)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount to Invoice")]
		public virtual decimal? LineTotal { get; set; }
		#endregion

		#region ARInvoiceLineNbr
		public abstract class aRInvoiceLineNbr : BqlInt.Field<aRInvoiceLineNbr> { }
		[PXDBInt]
		[PXUIField(DisplayName = "AR Invoice Line Nbr.")]
		public virtual int? ARInvoiceLineNbr { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Pro Forma Progress Line")]
	public class PMProformaProgressLine : PMProformaLine
	{
	}

	[Serializable]
	[PXCacheName("Pro Forma Transaction Line")]
	public class PMProformaTransactLine : PMProformaLine
	{
	}
}
