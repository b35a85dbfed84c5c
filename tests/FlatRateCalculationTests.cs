using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using PX.Data;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class FlatRateCalculationTests
	{
		private const string TenPercent = "=[ARTran.CuryTranAmt] * 10 / 100";

		private static List<TALMETIACommission> Commissions(TALMETIACommissionPlan plan) =>
			PXDatabase.SelectAll<TALMETIACommission>().Where(c => c.CommissionPlanId == plan.CommissionPlanId).OrderBy(c => c.CommissionCd).ToList();

		[Fact]
		public void FlatRatePlanGivesCommissionsPerSalespersonRuleAndLineInItsDates()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), false, 100m, 20m);
			Invoice("CRM", "CRM001", new DateTime(2026, 2, 15), false, 50m);
			Invoice("INV", "INV002", new DateTime(2026, 5, 1), false, 1000m);
			var plan = Plan(new[] { Alice, Bob }, null, Rule("=[ARTran.CuryTranAmt] >= 50", TenPercent), Rule("=[ARTran.CuryTranAmt] < 50", "=1"));

			Assert.Equal("Ok", Calculate()[plan.CommissionPlanId].Message);
			var got = Commissions(plan);
			Assert.Equal(new[] { "000001", "000002", "000003", "000004", "000005", "000006" }, got.Select(c => c.CommissionCd));
			Assert.Equal(new decimal?[] { -3m, 6m, 0.6m, -2m, 4m, 0.4m }, got.Select(c => c.AmountToPay));
			Assert.Equal(new[] { "CRM001", "INV001", "INV001", "CRM001", "INV001", "INV001" }, got.Select(c => c.InvoiceReferenceNumber));
			Assert.Equal(new int?[] { Alice, Alice, Alice, Bob, Bob, Bob }, got.Select(c => c.SalesPersonId));
			Assert.All(got, c => Assert.Equal("C", c.Status));

			Calculate();
			Assert.Equal(6, Commissions(plan).Count);
			Calculate(Bob);
			Assert.Equal(new[] { "000007", "000008", "000009", "000013", "000014", "000015" }, Commissions(plan).Select(c => c.CommissionCd));
			Assert.Equal(new int?[] { Alice, Alice, Alice, Bob, Bob, Bob }, Commissions(plan).Select(c => c.SalesPersonId));
		}

		[Fact]
		public void DraftSkipZeroProcessedSplitsAndTheSalespersonFilter()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), false, 100m, 0m);
			Invoice("INV", "INV002", new DateTime(2026, 2, 2), true, 70m);
			var draft = Plan(new[] { Alice, Bob }, p => { p.IsDraft = true; p.SkipEmpty = true; }, Rule("=true", TenPercent));

			Calculate(Alice);
			var got = Commissions(draft);
			Assert.Equal(new decimal?[] { 6m }, got.Select(c => c.AmountToPay));
			Assert.Equal("D", got.Single().Status);
			Calculate(Alice);
			Assert.Equal(got.Select(c => c.CommissionCd), Commissions(draft).Select(c => c.CommissionCd));
		}

		[Fact]
		public void EachPlanGetsItsOwnMessage()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), false, 100m);
			var inactive = Plan(new[] { Alice }, p => p.IsActive = false, Rule("=true", TenPercent));
			var rollUp = Plan(new int[0], p => p.IsRollUpPlan = true, Rule("=true", TenPercent));
			var noInvoice = Plan(new[] { Alice }, null, Rule("=[ARTran.CuryTranAmt] > 1000", TenPercent));
			Commission(9, "C", Alice, plan: inactive.CommissionPlanId.Value); // calculated before the plan was deactivated: kept

			var messages = Calculate();
			Assert.Equal((PXErrorLevel.RowError, "This plan is not active"), (messages[inactive.CommissionPlanId].ErrorLevel, messages[inactive.CommissionPlanId].Message));
			Assert.Equal((PXErrorLevel.RowError, "No active Salesperson is assigned to this plan"), (messages[rollUp.CommissionPlanId].ErrorLevel, messages[rollUp.CommissionPlanId].Message));
			Assert.Equal((PXErrorLevel.RowWarning, "No invoice met the criteria defined in this plan"), (messages[noInvoice.CommissionPlanId].ErrorLevel, messages[noInvoice.CommissionPlanId].Message));
			Assert.Equal(9, PXDatabase.SelectAll<TALMETIACommission>().Single().CommissionId);
		}
	}
}
