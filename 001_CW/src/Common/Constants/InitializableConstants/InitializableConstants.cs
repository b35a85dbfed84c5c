namespace AdvancedCommission.Common.Constants.InitializableConstants
{
	public static class NumberingSequenceConstants
	{
		public const string CommissionPlanNumberingId = "COMMISSPLN";
		public const string CommissionPlanPrefix = "PLN";
		public const string CommissionPlanDescription = "Commission Plans";

		public const string CommissionRuleNumberingId = "COMMISSRUL";
		public const string CommissionRulePrefix = "RUL";
		public const string CommissionRuleDescription = "Commission Rules";

		public const string CommissionNumberingId = "COMM";
		public const string CommissionDescription = "Commissions";
	}

	public static class ReasonCodeConstants
	{
		public const string Commission = "COMM";
		public const string CommissionDescription = "Commission";
		public const string CommissionUsage = "M";

		public const string CommissionAdjustment = "COMMADJ";
		public const string CommissionAdjustmentDescription = "Commission Adjustment";
		public const string CommissionAdjustmentUsage = "J";
	}

	public static class RoleConstants
	{
		public const string CommissionAdmin = "CommissionAdmin";
		public const string CommissionAdminDescription = "Commission Administrator";
	}
}
