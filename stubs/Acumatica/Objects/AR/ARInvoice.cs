// Stand-in for Acumatica: PX.Objects.AR.ARInvoice (an ARRegister row), ARPayment (an ARRegister row) and BalancedARDocument.

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("Invoice")]
	public class ARInvoice : ARRegister
	{
		#region Keys and fields of ARRegister named through ARInvoice
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		public new abstract class docDate : PX.Data.BQL.BqlDateTime.Field<docDate> { }
		public new abstract class customerID : PX.Data.BQL.BqlInt.Field<customerID> { }
		public new abstract class customerLocationID : PX.Data.BQL.BqlInt.Field<customerLocationID> { }
		public new abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
		public new abstract class status : PX.Data.BQL.BqlString.Field<status> { }
		public new abstract class curyOrigDocAmt : PX.Data.BQL.BqlDecimal.Field<curyOrigDocAmt> { }
		public new abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		#endregion

		#region InvoiceNbr
		public abstract class invoiceNbr : PX.Data.BQL.BqlString.Field<invoiceNbr> { }
		[PXDBString(40, IsUnicode = true)]
		[PXUIField(DisplayName = "Customer Order Nbr.")]
		public virtual string InvoiceNbr { get; set; }
		#endregion

		#region CuryLineTotal
		public abstract class curyLineTotal : PX.Data.BQL.BqlDecimal.Field<curyLineTotal> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Detail Total", Enabled = false)]
		public virtual decimal? CuryLineTotal { get; set; }
		#endregion

		#region CuryTaxTotal
		public abstract class curyTaxTotal : PX.Data.BQL.BqlDecimal.Field<curyTaxTotal> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Tax Total", Enabled = false)]
		public virtual decimal? CuryTaxTotal { get; set; }
		#endregion

		#region PaymentTotal
		public abstract class paymentTotal : PX.Data.BQL.BqlDecimal.Field<paymentTotal> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Payment Total", Enabled = false)]
		public virtual decimal? PaymentTotal { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Payment")]
	public class ARPayment : ARRegister
	{
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
	}

	[Serializable]
	public class BalancedARDocument : ARRegister
	{
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }

		#region Selected
		public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
		[PXBool]
		[PXUIField(DisplayName = "Selected")]
		public virtual bool? Selected { get; set; }
		#endregion
	}
}
