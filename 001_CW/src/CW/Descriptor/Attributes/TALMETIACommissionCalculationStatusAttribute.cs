using PX.Data;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIACommissionCalculationStatusAttribute : PXStringListAttribute
	{
		public const string Calculated = "C";
		public const string Draft = "D";
		public const string Approved = "A";
		public const string Accrued = "F";
		public const string ReadyForPayment = "R";
		public const string Paid = "P";

		private static string[] _AllowedValues = new string[]
		{
			Calculated, Draft, Approved, Accrued, ReadyForPayment, Paid
		};
		private static string[] _AllowedLabels = new string[]
		{
			Messages.TALMETIACommissionStatusCalculated, Messages.TALMETIACommissionStatusDraft, Messages.TALMETIACommissionStatusApproved,
			Messages.TALMETIACommissionStatusAccrued, Messages.TALMETIACommissionStatusReadyForPayment, Messages.TALMETIACommissionStatusPaid
		};

		public TALMETIACommissionCalculationStatusAttribute() : base(_AllowedValues, _AllowedLabels) { }

		public class calculated : PX.Data.BQL.BqlString.Constant<calculated>
		{
			public calculated() : base(Calculated) { }
		}

		public class approved : PX.Data.BQL.BqlString.Constant<approved>
		{
			public approved() : base(Approved) { }
		}

		public class accrued : PX.Data.BQL.BqlString.Constant<accrued>
		{
			public accrued() : base(Accrued) { }
		}

		public class readyForPayment : PX.Data.BQL.BqlString.Constant<readyForPayment>
		{
			public readyForPayment() : base(ReadyForPayment) { }
		}
	}
}
