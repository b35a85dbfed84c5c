// Stand-in for Acumatica: PX.Objects.AR.ARTran, a line of an AR document.

using System;
using PX.Data;
using PX.Objects.CM;
using PX.Objects.IN;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("AR Transactions")]
	public class ARTran : PXBqlTable, IBqlTable, IDocumentTran, ILSMaster
	{
		#region TranType
		public abstract class tranType : PX.Data.BQL.BqlString.Field<tranType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXDBDefault(typeof(ARInvoice.docType))]
		[PXUIField(DisplayName = "Tran. Type")]
		public virtual string TranType { get; set; }
		#endregion

		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true)]
		[PXDBDefault(typeof(ARInvoice.refNbr))]
		[PXParent(typeof(Select<ARInvoice, Where<ARInvoice.docType, Equal<Current<ARTran.tranType>>, And<ARInvoice.refNbr, Equal<Current<ARTran.refNbr>>>>>))]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string RefNbr { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr.", Visible = false)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Branch")]
		public virtual int? BranchID { get; set; }
		#endregion

		#region CustomerID
		public abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		[PXDBInt]
		[PXDBDefault(typeof(ARInvoice.customerID))]
		[PXUIField(DisplayName = "Customer")]
		public virtual int? CustomerID { get; set; }
		#endregion

		#region InventoryID
		public abstract class inventoryID : PX.Data.BQL.BqlInt.Field<inventoryID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Inventory ID")]
		public virtual int? InventoryID { get; set; }
		#endregion

		#region ProjectID
		public abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TaskID
		public abstract class taskID : PX.Data.BQL.BqlInt.Field<taskID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project Task")]
		public virtual int? TaskID { get; set; }
		#endregion

		#region CaseCD
		public abstract class caseCD : PX.Data.BQL.BqlString.Field<caseCD> { }
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Case ID")]
		public virtual string CaseCD { get; set; }
		#endregion

		#region TranDate
		public abstract class tranDate : PX.Data.BQL.BqlDateTime.Field<tranDate> { }
		[PXDBDate]
		[PXDefault(typeof(ARInvoice.docDate))]
		[PXUIField(DisplayName = "Tran. Date")]
		public virtual DateTime? TranDate { get; set; }
		#endregion

		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		[PXDBString(6, IsFixed = true)]
		[PXUIField(DisplayName = "Post Period")]
		public virtual string FinPeriodID { get; set; }
		#endregion

		#region TranPeriodID
		public abstract class tranPeriodID : PX.Data.BQL.BqlString.Field<tranPeriodID> { }
		[PXDBString(6, IsFixed = true)]
		[PXUIField(DisplayName = "Tran. Period")]
		public virtual string TranPeriodID { get; set; }
		#endregion

		#region TranDesc
		public abstract class tranDesc : PX.Data.BQL.BqlString.Field<tranDesc> { }
		[PXDBString(256, IsUnicode = true)]
		[PXUIField(DisplayName = "Transaction Descr.")]
		public virtual string TranDesc { get; set; }
		#endregion

		#region TranClass
		public abstract class tranClass : PX.Data.BQL.BqlString.Field<tranClass> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Tran. Class")]
		public virtual string TranClass { get; set; }
		#endregion

		#region UOM
		public abstract class uOM : PX.Data.BQL.BqlString.Field<uOM> { }
		[PXDBString(6, IsUnicode = true)]
		[PXUIField(DisplayName = "UOM")]
		public virtual string UOM { get; set; }
		#endregion

		#region Qty
		public abstract class qty : PX.Data.BQL.BqlDecimal.Field<qty> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Quantity")]
		public virtual decimal? Qty { get; set; }
		#endregion

		#region BaseQty
		public abstract class baseQty : PX.Data.BQL.BqlDecimal.Field<baseQty> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Base Qty.")]
		public virtual decimal? BaseQty { get; set; }
		#endregion

		#region UnitPrice
		public abstract class unitPrice : PX.Data.BQL.BqlDecimal.Field<unitPrice> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Unit Price")]
		public virtual decimal? UnitPrice { get; set; }
		#endregion

		#region UnitCost
		public abstract class unitCost : PX.Data.BQL.BqlDecimal.Field<unitCost> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Unit Cost")]
		public virtual decimal? UnitCost { get; set; }
		#endregion

		#region ExtPrice
		public abstract class extPrice : PX.Data.BQL.BqlDecimal.Field<extPrice> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Ext. Price")]
		public virtual decimal? ExtPrice { get; set; }
		#endregion

		#region DiscAmt
		public abstract class discAmt : PX.Data.BQL.BqlDecimal.Field<discAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Discount Amount")]
		public virtual decimal? DiscAmt { get; set; }
		#endregion

		#region CuryTranAmt
		public abstract class curyTranAmt : PX.Data.BQL.BqlDecimal.Field<curyTranAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? CuryTranAmt { get; set; }
		#endregion

		#region TranAmt
		public abstract class tranAmt : PX.Data.BQL.BqlDecimal.Field<tranAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? TranAmt { get; set; }
		#endregion

		#region TaxAmt
		public abstract class taxAmt : PX.Data.BQL.BqlDecimal.Field<taxAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Tax Amount")]
		public virtual decimal? TaxAmt { get; set; }
		#endregion

		#region TranCost
		public abstract class tranCost : PX.Data.BQL.BqlDecimal.Field<tranCost> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Ext. Cost")]
		public virtual decimal? TranCost { get; set; }
		#endregion

		#region Cost
		public abstract class cost : PX.Data.BQL.BqlDecimal.Field<cost> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Cost")]
		public virtual decimal? Cost { get; set; }
		#endregion

		#region Margin
		public abstract class margin : PX.Data.BQL.BqlDecimal.Field<margin> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Margin")]
		public virtual decimal? Margin { get; set; }
		#endregion

		#region MarginPercent
		public abstract class marginPercent : PX.Data.BQL.BqlDecimal.Field<marginPercent> { }
		[PXDBDecimal(2)]
		[PXUIField(DisplayName = "Margin (%)")]
		public virtual decimal? MarginPercent { get; set; }
		#endregion

		#region Released
		public abstract class released : PX.Data.BQL.BqlBool.Field<released> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Released", Enabled = false)]
		public virtual bool? Released { get; set; }
		#endregion

		#region SOOrderType
		public abstract class sOOrderType : PX.Data.BQL.BqlString.Field<sOOrderType> { }
		[PXDBString(2, IsFixed = true)]
		[PXUIField(DisplayName = "Order Type")]
		public virtual string SOOrderType { get; set; }
		#endregion

		#region SOOrderNbr
		public abstract class sOOrderNbr : PX.Data.BQL.BqlString.Field<sOOrderNbr> { }
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Order Nbr.")]
		public virtual string SOOrderNbr { get; set; }
		#endregion

		#region SOOrderLineNbr
		public abstract class sOOrderLineNbr : PX.Data.BQL.BqlInt.Field<sOOrderLineNbr> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Order Line Nbr.")]
		public virtual int? SOOrderLineNbr { get; set; }
		#endregion

		#region OrigLineNbr
		public abstract class origLineNbr : PX.Data.BQL.BqlInt.Field<origLineNbr> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Orig. Line Nbr.")]
		public virtual int? OrigLineNbr { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
