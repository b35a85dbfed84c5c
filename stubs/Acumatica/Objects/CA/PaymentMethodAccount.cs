// Stand-in for Acumatica: PX.Objects.CA.PaymentMethodAccount, a cash account allowed for a payment method.

using System;
using PX.Data;

namespace PX.Objects.CA
{
	[Serializable]
	[PXCacheName("Payment Method Account")]
	public class PaymentMethodAccount : PXBqlTable, IBqlTable
	{
		#region PaymentMethodID
		public abstract class paymentMethodID : PX.Data.BQL.BqlString.Field<paymentMethodID> { }
		[PXDBString(10, IsKey = true, IsUnicode = true)]
		[PXUIField(DisplayName = "Payment Method")]
		public virtual string PaymentMethodID { get; set; }
		#endregion

		#region CashAccountID
		public abstract class cashAccountID : PX.Data.BQL.BqlInt.Field<cashAccountID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Cash Account")]
		public virtual int? CashAccountID { get; set; }
		#endregion

		#region UseForAP
		public abstract class useForAP : PX.Data.BQL.BqlBool.Field<useForAP> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Use in AP")]
		public virtual bool? UseForAP { get; set; }
		#endregion
	}
}
