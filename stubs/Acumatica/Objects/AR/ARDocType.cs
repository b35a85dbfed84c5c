// Stand-in for Acumatica: AR document types (ARDocType, ARInvoiceType) and statuses (ARDocStatus) with their list attributes.

using PX.Data;

namespace PX.Objects.AR
{
	public class ARDocType
	{
		public const string Invoice = "INV";
		public const string DebitMemo = "DRM";
		public const string CreditMemo = "CRM";
		public const string Payment = "PMT";

		public class invoice : PX.Data.BQL.BqlString.Constant<invoice>
		{
			public invoice() : base(Invoice) { }
		}

		public class debitMemo : PX.Data.BQL.BqlString.Constant<debitMemo>
		{
			public debitMemo() : base(DebitMemo) { }
		}

		public class creditMemo : PX.Data.BQL.BqlString.Constant<creditMemo>
		{
			public creditMemo() : base(CreditMemo) { }
		}

		public class payment : PX.Data.BQL.BqlString.Constant<payment>
		{
			public payment() : base(Payment) { }
		}
	}

	public class ARInvoiceType : ARDocType
	{
		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute()
				: base(
					new[] { Invoice, DebitMemo, CreditMemo },
					new[] { "Invoice", "Debit Memo", "Credit Memo" })
			{
			}
		}
	}

	public class ARDocStatus
	{
		public const string Hold = "H";
		public const string Balanced = "B";
		public const string Open = "N";
		public const string Closed = "C";
		public const string Voided = "V";

		public class hold : PX.Data.BQL.BqlString.Constant<hold>
		{
			public hold() : base(Hold) { }
		}

		public class balanced : PX.Data.BQL.BqlString.Constant<balanced>
		{
			public balanced() : base(Balanced) { }
		}

		public class open : PX.Data.BQL.BqlString.Constant<open>
		{
			public open() : base(Open) { }
		}

		public class closed : PX.Data.BQL.BqlString.Constant<closed>
		{
			public closed() : base(Closed) { }
		}

		public class voided : PX.Data.BQL.BqlString.Constant<voided>
		{
			public voided() : base(Voided) { }
		}

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute()
				: base(
					new[] { Hold, Balanced, Open, Closed, Voided },
					new[] { "On Hold", "Balanced", "Open", "Closed", "Voided" })
			{
			}
		}
	}
}
