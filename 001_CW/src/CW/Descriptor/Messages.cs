namespace AdvancedCommission.CW.Descriptor
{
	/// <summary>
	/// The labels of the package's lists.
	/// </summary>
	public static class Messages
	{
		#region Commission Plan Type
		public const string TALMETIACommissionPlanTypeFlat = "Flat";
		public const string TALMETIACommissionPlanTypePercent = "Percent";
		public const string TALMETIACommissionPlanTypeOverall = "Overall";
		#endregion

		#region Commission Plan Commission Type
		public const string TALMETIACommissionPlanCommissionTypeQuota = "Quota";
		public const string TALMETIACommissionPlanCommissionTypeAdvanced = "Advanced";
		#endregion

		#region Commission Plan Flat Calculation Type
		public const string TALMETIACommissionPlanFlatCalculationTypeEquipmentList = "Equipment List";
		public const string TALMETIACommissionPlanFlatCalculationTypeChangeInProfit = "Change in Profit";
		#endregion

		#region Commission Plan Frequency
		public const string TALMETIACommissionPlanFrequencyDaily = "Daily";
		public const string TALMETIACommissionPlanFrequencyWeekly = "Weekly";
		public const string TALMETIACommissionPlanFrequencyMonthly = "Monthly";
		#endregion

		#region Commission Plan Payout Type
		public const string TALMETIACommissionPlanPayoutTypeImmediate = "Immediate";
		public const string TALMETIACommissionPlanPayoutTypeEndOfQtr = "End of Quarter";
		#endregion

		#region Commission Plan Status
		public const string TALMETIACommissionPlanStatusActive = "Active";
		public const string TALMETIACommissionPlanStatusInactive = "Inactive";
		#endregion

		#region Commission Status
		public const string TALMETIACommissionStatusCalculated = "Calculated";
		public const string TALMETIACommissionStatusDraft = "Draft";
		public const string TALMETIACommissionStatusApproved = "Approved";
		public const string TALMETIACommissionStatusAccrued = "Accrued";
		public const string TALMETIACommissionStatusReadyForPayment = "Ready for Payment";
		public const string TALMETIACommissionStatusPaid = "Paid";
		#endregion

		#region Commission Type
		public const string TALMETIACommissionTypeCommission = "Commission";
		public const string TALMETIACommissionTypeAdjustment = "Adjustment";
		public const string TALMETIACommissionTypeDraw = "Draw";
		#endregion

		#region Process Action
		public const string TALMETIAProcessActionNewBatch = "New Batch";
		public const string TALMETIAProcessActionExistingBatch = "Existing Batch";
		#endregion

		#region Salesperson Role
		public const string TALMETIASalesPersonRoleSalesPerson = "Salesperson";
		#endregion
	}
}
