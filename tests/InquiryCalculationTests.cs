using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AR;
using Xunit;
using static AdvancedCommission.Tests.InquirySetup;

namespace AdvancedCommission.Tests
{
	public class InquiryCalculationTests
	{
		private static TALMETIACalculateCommissionsProcess Process()
		{
			TALMETIACalculateCommissionsProcess graph = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			graph.Plans.ProcessAll();
			return graph;
		}

		private static TALMETIACommission[] Commissions(TALMETIACommissionPlan plan) => PXDatabase.SelectAll<TALMETIACommission>()
			.Where(c => c.CommissionPlanId == plan.CommissionPlanId).OrderBy(c => c.InvoiceReferenceNumber).ThenBy(c => c.InvoiceLineNumber).ToArray();

		[Fact]
		public void InquiryPlanPaysTheInquiryValueOfEachUnprocessedLine()
		{
			Start();
			Invoice("INV001", ARDocType.Invoice, new[] { 200m, 50m });
			Invoice("CRM001", ARDocType.CreditMemo, new[] { 30m });
			Invoice("INV002", ARDocType.Invoice, new[] { 999m }, processed: true);
			Guid gi = Inquiry("Lines");
			TALMETIACommissionPlan plan = Plan("F", "I", "A", gi, 1, new TALMETIACommissionRule { TargetGi = gi, TargetGiResult = 1 });

			Process();

			Assert.Equal(PXErrorLevel.Undefined, PXProcessing.Messages[0].ErrorLevel);
			TALMETIACommission[] commissions = Commissions(plan);
			Assert.Equal(new decimal?[] { -3m, 20m, 5m }, commissions.Select(c => c.AmountToPay));
			Assert.Equal(new decimal?[] { 50m, 50m, 50m }, commissions.Select(c => c.CommissionSplit));
			Assert.All(commissions, c => Assert.Equal("C", c.Status));
			Assert.StartsWith("COMM", commissions[0].CommissionCd);
		}

		[Fact]
		public void InquiryLackingATableOrAParameterIsReportedOnThePlanAndByTheProcess()
		{
			Start();
			Invoice("INV001", ARDocType.Invoice, new[] { 200m });
			Guid noSplit = Inquiry("No split", withSplitTable: false), noSalesPerson = Inquiry("No salesperson", withSalesPersonParameter: false);
			TALMETIACommissionPlan plan = Plan("F", "I", "A", noSplit, 1, new TALMETIACommissionRule { TargetGi = noSplit, TargetGiResult = 1 });
			Plan("F", "I", "A", noSalesPerson, 1, new TALMETIACommissionRule { TargetGi = noSalesPerson, TargetGiResult = 1 });
			const string tablesMissing = "Tables are missing for talmeTiaSelected Inquiry. SalespersonCommissionPlan, CommissionSplit and (ARTran or SOLine) tables are required.";

			Process();

			Assert.Equal(tablesMissing, PXProcessing.Messages[0].Message);
			Assert.Equal("SalesPersonId parameter is missing in the talmeTiaSelected Inquiry. This Commission Plan will not generate any commissions.", PXProcessing.Messages[1].Message);
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommission>());

			TALMETIACommissionPlanMaint maint = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			maint.CommissionPlan.Current = maint.CommissionPlan.Search<TALMETIACommissionPlan.commissionPlanId>(plan.CommissionPlanId);
			TALMETIACommissionRuleFlatInquiry rule = maint.CommissionRuleFlatInquiry.SelectSingle();
			maint.CommissionRuleFlatInquiry.Cache.RaiseRowSelected(rule);
			Assert.Equal(tablesMissing, maint.CommissionRuleFlatInquiry.Cache.GetError<TALMETIACommissionRule.targetGi>(rule));
			Assert.Equal(tablesMissing, maint.CommissionPlan.Cache.GetError<TALMETIACommissionPlan.flatCalculationType>(maint.CommissionPlan.Current));
		}

		[Fact]
		public void QuotaPlansFillTheBucketAndPayOnceTheThresholdIsMet()
		{
			Start();
			Invoice("INV001", ARDocType.Invoice, new[] { 200m, 50m });
			Invoice("CRM001", ARDocType.CreditMemo, new[] { 30m });
			Guid gi = Inquiry("Quota");
			TALMETIACommissionPlan flat = Plan("Q", "E", "Q", gi, 2,
				new TALMETIACommissionRule { MinimumValue = 200m, FlatValue = 75m }, new TALMETIACommissionRule { MinimumValue = 500m, FlatValue = 1000m });
			TALMETIACommissionPlan accumulated = Plan("Q", "E", "A", gi, 2, new TALMETIACommissionRule { MinimumValue = 200m, TargetGi = gi, TargetGiResult = 1 });
			TALMETIACommissionPlan unmet = Plan("Q", "E", "A", gi, 2, new TALMETIACommissionRule { MinimumValue = 1000m, TargetGi = gi, TargetGiResult = 1 });

			Process();
			Assert.Equal("Target is not met. No commissions were calculated for this Plan", PXProcessing.Messages[2].Message);
			Process();

			TALMETIACommissionPlanBucket[] buckets = PXDatabase.SelectAll<TALMETIACommissionPlanBucket>().ToArray();
			Assert.Equal(new[] { flat.CommissionPlanId, accumulated.CommissionPlanId, unmet.CommissionPlanId }, buckets.Select(b => b.CommissionPlanId));
			Assert.All(buckets, b => Assert.Equal(220m, b.Accumulation));
			Assert.Equal(new decimal?[] { 200m, 50m, -30m }, PXDatabase.SelectAll<TALMETIACommissionPlanBucketDetail>()
				.Where(d => d.CommissionPlanBucketId == buckets[0].CommissionPlanBucketId).OrderBy(d => d.InvoiceReferenceNumber != "INV001").Select(d => d.Accumulation));
			Assert.Equal(new decimal?[] { 75m }, Commissions(flat).Select(c => c.AmountToPay));
			Assert.Equal(new decimal?[] { -3m, 20m, 5m }, Commissions(accumulated).Select(c => c.AmountToPay));
			Assert.Empty(Commissions(unmet));
			Assert.Equal(9, PXDatabase.SelectAll<TALMETIACommissionPlanBucketDetail>().Count);
		}
	}
}
