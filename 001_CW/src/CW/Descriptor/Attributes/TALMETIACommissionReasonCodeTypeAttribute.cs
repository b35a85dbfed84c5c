using PX.Data;
using PX.Objects.CS;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	/// <summary>
	/// Selects the reason codes of the commission usages: Commission (M) and Commission Adjustment (J).
	/// </summary>
	public class TALMETIACommissionReasonCodeTypeAttribute : PXSelectorAttribute
	{
		public const string Commission = "M";
		public const string CommissionAdjustment = "J";

		public TALMETIACommissionReasonCodeTypeAttribute()
			: base(typeof(Search<ReasonCode.reasonCodeID,
				Where<ReasonCode.usage, Equal<commission>,
					Or<ReasonCode.usage, Equal<commissionAdjustment>>>>))
		{
			DescriptionField = typeof(ReasonCode.descr);
		}

		public class commission : PX.Data.BQL.BqlString.Constant<commission>
		{
			public commission() : base(Commission) { }
		}

		public class commissionAdjustment : PX.Data.BQL.BqlString.Constant<commissionAdjustment>
		{
			public commissionAdjustment() : base(CommissionAdjustment) { }
		}
	}
}
