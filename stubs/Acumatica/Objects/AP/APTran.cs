// Stand-in for Acumatica: PX.Objects.AP.APTran, a line of an AP document.

using System;
using PX.Data;

namespace PX.Objects.AP
{
	[Serializable]
	[PXCacheName("AP Transactions")]
	public class APTran : PXBqlTable, IBqlTable
	{
		#region TranType
		public abstract class tranType : PX.Data.BQL.BqlString.Field<tranType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXDBDefault(typeof(APInvoice.docType))]
		[PXUIField(DisplayName = "Tran. Type")]
		public virtual string TranType { get; set; }
		#endregion

		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true)]
		[PXDBDefault(typeof(APInvoice.refNbr))]
		[PXParent(typeof(Select<APInvoice, Where<APInvoice.docType, Equal<Current<APTran.tranType>>, And<APInvoice.refNbr, Equal<Current<APTran.refNbr>>>>>))]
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

		#region ProjectID
		public abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TranDesc
		public abstract class tranDesc : PX.Data.BQL.BqlString.Field<tranDesc> { }
		[PXDBString(256, IsUnicode = true)]
		[PXUIField(DisplayName = "Transaction Descr.")]
		public virtual string TranDesc { get; set; }
		#endregion

		#region Qty
		public abstract class qty : PX.Data.BQL.BqlDecimal.Field<qty> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Quantity")]
		public virtual decimal? Qty { get; set; }
		#endregion

		#region CuryUnitCost
		public abstract class curyUnitCost : PX.Data.BQL.BqlDecimal.Field<curyUnitCost> { }
		[PXDBDecimal(6)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Unit Cost")]
		public virtual decimal? CuryUnitCost { get; set; }
		#endregion

		#region CuryLineAmt
		public abstract class curyLineAmt : PX.Data.BQL.BqlDecimal.Field<curyLineAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? CuryLineAmt { get; set; }
		#endregion
	}
}
