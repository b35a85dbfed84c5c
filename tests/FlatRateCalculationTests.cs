using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using Xunit;
using static AdvancedCommission.Tests.CalculationSetup;

namespace AdvancedCommission.Tests
{
	public class FlatRateCalculationTests
	{
		private const string TenPercent = "=[ARTran.CuryTranAmt] * 10 / 100";

		private static Dictionary<int?, PXProcessingMessage> Calculate(int? salesPerson = null)
		{
			var graph = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			graph.Filter.Current.SalesPersonId = salesPerson;
			graph.Plans.Process(true);
			return PXProcessing.Items.Cast<TALMETIACommissionPlan>().Select((p, i) => (p, i)).ToDictionary(x => x.p.CommissionPlanId, x => PXProcessing.Messages[x.i]);
		}

		private static List<TALMETIACommission> Commissions(TALMETIACommissionPlan plan) =>
			PXDatabase.SelectAll<TALMETIACommission>().Where(c => c.CommissionPlanId == plan.CommissionPlanId).OrderBy(c => c.CommissionCd).ToList();

		[Fact]
		public void FlatRatePlanGivesCommissionsPerSalespersonRuleAndLineInItsDates()
		{
			Start();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), 100m, 20m);
			Invoice("CRM", "CRM001", new DateTime(2026, 2, 15), 50m);
			Invoice("INV", "INV002", new DateTime(2026, 5, 1), 1000m);
			var plan = Plan(new[] { Alice, Bob }, ("=[ARTran.CuryTranAmt] >= 50", TenPercent), ("=[ARTran.CuryTranAmt] < 50", "=1"));

			Assert.Equal("Ok", Calculate()[plan.CommissionPlanId].Message);
			var got = Commissions(plan);
			Assert.Equal(new[] { "COMM-000001", "COMM-000002", "COMM-000003", "COMM-000004", "COMM-000005", "COMM-000006" }, got.Select(c => c.CommissionCd));
			Assert.Equal(new decimal?[] { -3m, 6m, 0.6m, -2m, 4m, 0.4m }, got.Select(c => c.AmountToPay));
			Assert.Equal(new[] { "CRM001", "INV001", "INV001", "CRM001", "INV001", "INV001" }, got.Select(c => c.InvoiceReferenceNumber));
			Assert.Equal(new int?[] { Alice, Alice, Alice, Bob, Bob, Bob }, got.Select(c => c.SalesPersonId));
			Assert.All(got, c => Assert.Equal("C", c.Status));

			Calculate();
			Assert.Equal(6, Commissions(plan).Count);
			Calculate(Bob);
			Assert.Equal(new[] { "COMM-000007", "COMM-000008", "COMM-000009", "COMM-000013", "COMM-000014", "COMM-000015" }, Commissions(plan).Select(c => c.CommissionCd));
			Assert.Equal(new int?[] { Alice, Alice, Alice, Bob, Bob, Bob }, Commissions(plan).Select(c => c.SalesPersonId));
		}

		[Fact]
		public void DraftSkipZeroProcessedSplitsAndTheSalespersonFilter()
		{
			Start();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), 100m, 0m);
			Guid? processed = Invoice("INV", "INV002", new DateTime(2026, 2, 2), 70m)[0].NoteID;
			var graph = PXGraph.CreateInstance<PXGraph>();
			foreach (TALMETIACommissionSplit split in PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == processed))
			{
				split.Processed = true;
				graph.Caches[typeof(TALMETIACommissionSplit)].Update(split);
			}
			graph.Persist();
			var draft = Plan(new[] { Alice, Bob }, p => { p.IsDraft = true; p.SkipEmpty = true; }, ("=true", TenPercent));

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
			Start();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), 100m);
			var inactive = Plan(new[] { Alice }, p => p.IsActive = false, ("=true", TenPercent));
			var rollUp = Plan(new int[0], p => p.IsRollUpPlan = true, ("=true", TenPercent));
			var noInvoice = Plan(new[] { Alice }, ("=[ARTran.CuryTranAmt] > 1000", TenPercent));

			var messages = Calculate();
			Assert.Equal((PXErrorLevel.RowError, "This plan is not active"), (messages[inactive.CommissionPlanId].ErrorLevel, messages[inactive.CommissionPlanId].Message));
			Assert.Equal((PXErrorLevel.RowError, "No active Salesperson is assigned to this plan"), (messages[rollUp.CommissionPlanId].ErrorLevel, messages[rollUp.CommissionPlanId].Message));
			Assert.Equal((PXErrorLevel.RowWarning, "No invoice met the criteria defined in this plan"), (messages[noInvoice.CommissionPlanId].ErrorLevel, messages[noInvoice.CommissionPlanId].Message));
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommission>());
		}
	}
}
