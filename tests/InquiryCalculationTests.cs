using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class InquiryCalculationTests
	{
		private static TALMETIACommission[] Commissions(TALMETIACommissionPlan plan) => PXDatabase.SelectAll<TALMETIACommission>()
			.Where(c => c.CommissionPlanId == plan.CommissionPlanId).OrderBy(c => c.InvoiceReferenceNumber).ThenBy(c => c.InvoiceLineNumber).ThenBy(c => c.InvoiceDocumentType).ToArray();

		[Fact]
		public void InquiryPlanPaysTheInquiryValueOfEachUnprocessedLine()
		{
			Start(new DateTime(2026, 3, 31));
			Invoice(ARDocType.Invoice, "INV001", new DateTime(2026, 3, 10), false, 200m, 50m);
			Invoice(ARDocType.CreditMemo, "CRM001", new DateTime(2026, 3, 10), false, 30m);
			Invoice(ARDocType.Invoice, "INV002", new DateTime(2026, 3, 10), true, 999m);
			// an invoice and a credit memo sharing a number: each line's commission is of its own document
			Invoice(ARDocType.Invoice, "AR2005", new DateTime(2026, 3, 10), false, 200m);
			Invoice(ARDocType.CreditMemo, "AR2005", new DateTime(2026, 3, 10), false, 20m);
			Guid gi = Inquiry("Lines");
			TALMETIACommissionPlan plan = InquiryPlan("F", "I", "A", gi, 1);

			Assert.Equal(PXErrorLevel.Undefined, Calculate()[plan.CommissionPlanId].ErrorLevel);
			TALMETIACommission[] commissions = Commissions(plan);
			Assert.Equal(new[] { "CRM", "INV", "CRM", "INV", "INV" }, commissions.Select(c => c.InvoiceDocumentType));
			Assert.Equal(new decimal?[] { -2m, 20m, -3m, 20m, 5m }, commissions.Select(c => c.AmountToPay));
			Assert.Equal(new decimal?[] { 60m, 60m, 60m, 60m, 60m }, commissions.Select(c => c.CommissionSplit));
			Assert.All(commissions, c => Assert.Equal("C", c.Status));
			Assert.Equal(new[] { "000001", "000002", "000003", "000004", "000005" }, commissions.Select(c => c.CommissionCd).OrderBy(c => c));
		}

		[Fact]
		public void InquiryLackingATableOrAParameterIsReportedByTheProcess()
		{
			Start(new DateTime(2026, 3, 31));
			Invoice(ARDocType.Invoice, "INV001", new DateTime(2026, 3, 10), false, 200m);
			Guid noSplit = Inquiry("No split", withSplitTable: false), noSalesPerson = Inquiry("No salesperson", withSalesPersonParameter: false);
			TALMETIACommissionPlan plan = InquiryPlan("F", "I", "A", noSplit, 1);
			TALMETIACommissionPlan noParameter = InquiryPlan("F", "I", "A", noSalesPerson, 1);
			const string tablesMissing = "Tables are missing for selected Inquiry. SalespersonCommissionPlan, CommissionSplit and (ARTran or SOLine) tables are required.";

			var messages = Calculate();

			Assert.Equal(tablesMissing, messages[plan.CommissionPlanId].Message);
			Assert.Equal("SalesPersonId parameter is missing in the selected Inquiry. This Commission Plan will not generate any commissions.", messages[noParameter.CommissionPlanId].Message);
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommission>());
		}

		[Fact]
		public void QuotaPlansFillTheBucketAndPayOnceTheThresholdIsMet()
		{
			Start(new DateTime(2026, 3, 31));
			Invoice(ARDocType.Invoice, "INV001", new DateTime(2026, 3, 10), false, 200m, 50m);
			Invoice(ARDocType.CreditMemo, "CRM001", new DateTime(2026, 3, 10), false, 30m);
			Guid gi = Inquiry("Quota");
			TALMETIACommissionPlan flat = InquiryPlan("Q", "E", "Q", gi, 2,
				new TALMETIACommissionRule { MinimumValue = 200m, FlatValue = 75m }, new TALMETIACommissionRule { MinimumValue = 500m, FlatValue = 1000m });
			TALMETIACommissionPlan accumulated = InquiryPlan("Q", "E", "A", gi, 2, new TALMETIACommissionRule { MinimumValue = 200m, TargetGi = gi, TargetGiResult = 1 });
			TALMETIACommissionPlan unmet = InquiryPlan("Q", "E", "A", gi, 2, new TALMETIACommissionRule { MinimumValue = 1000m, TargetGi = gi, TargetGiResult = 1 });

			Assert.Equal("Target is not met. No commissions were calculated for this Plan", Calculate()[unmet.CommissionPlanId].Message);
			Calculate();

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
