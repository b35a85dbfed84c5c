using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AR;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class CommissionLifecycleTests
	{
		[Fact]
		public void ApprovalAccruesOrApprovesByPayoutTypeAndMarksTheSplitProcessed()
		{
			Lifecycle(new DateTime(2026, 1, 31));
			Released("INV", "OPEN", 100m);
			Released("INV", "PAID", 100m, ARDocStatus.Closed);
			var line = new ARTran { TranType = "INV", RefNbr = "OPEN", LineNbr = 1, NoteID = Guid.NewGuid() };
			PXDatabase.Seed(line);
			PXDatabase.Seed(new TALMETIACommissionSplit { CommissionSplitId = 7, RefNoteId = line.NoteID, SalesPersonId = Bob, SplitPercentage = 100m, IsDefault = true });
			Commission(1, "C", Alice, plan: 1);                                       // immediate payout: accrued
			Commission(2, "C", Bob, plan: 2, invoice: "OPEN", set: c => c.CommissionSplitId = 7); // open invoice: approved
			Commission(3, "C", Bob, plan: 2, invoice: "PAID");                       // closed invoice: accrued
			Commission(4, "C", Alice, plan: 0, type: "A");                           // adjustment: approved
			Commission(5, "F", Alice, plan: 1);                                       // not calculated: not listed
			Commission(6, "C", Bob, plan: 2);   // quota bucket commissions: accrued when all bucket invoices are closed
			Commission(7, "C", Alice, plan: 2);
			PXDatabase.Seed(new TALMETIACommissionPlanBucket { CommissionPlanBucketId = 1, CommissionPlanId = 2, SalesPersonId = Bob });
			PXDatabase.Seed(new TALMETIACommissionPlanBucketDetail { CommissionPlanBucketDetailId = 1, CommissionPlanBucketId = 1, InvoiceReferenceNumber = "OPEN" });
			PXDatabase.Seed(new TALMETIACommissionPlanBucket { CommissionPlanBucketId = 2, CommissionPlanId = 2, SalesPersonId = Alice });
			PXDatabase.Seed(new TALMETIACommissionPlanBucketDetail { CommissionPlanBucketDetailId = 2, CommissionPlanBucketId = 2, InvoiceReferenceNumber = "PAID" });

			var graph = PXGraph.CreateInstance<TALMETIAApproveCommissionsProcess>();
			Assert.Equal(new int?[] { 1, 2, 3, 4, 6, 7 }, graph.Commissions.Select().RowCast<TALMETIACommission>().Select(c => c.CommissionId).OrderBy(i => i));
			graph.Commissions.Process(true);

			Assert.Equal(new[] { "F", "A", "F", "A", "F", "A", "F" }, Enumerable.Range(1, 7).Select(StatusOf));
			Assert.True(PXDatabase.SelectAll<TALMETIACommissionSplit>().Single().Processed);
		}

		[Fact]
		public void AccruedCommissionsBecomeReadyWhenTheirPeriodHasPassed()
		{
			// Business date 2026-04-10; plans 1..6 are monthly, quarterly, yearly, bi-weekly, daily and weekly.
			Lifecycle(new DateTime(2026, 4, 10));
			Commission(1, "F", Alice, plan: 1, date: new DateTime(2026, 3, 31)); // month passed
			Commission(2, "F", Alice, plan: 1, date: new DateTime(2026, 4, 1));  // same month
			Commission(3, "F", Alice, plan: 2, date: new DateTime(2026, 3, 31)); // quarter passed
			Commission(4, "F", Alice, plan: 2, date: new DateTime(2026, 4, 1));  // same quarter
			Commission(5, "F", Alice, plan: 3, date: new DateTime(2025, 12, 31)); // year passed
			Commission(6, "F", Alice, plan: 3, date: new DateTime(2026, 1, 1));  // same year
			Commission(7, "F", Alice, plan: 4, date: new DateTime(2026, 3, 26)); // 15 days passed
			Commission(8, "F", Alice, plan: 4, date: new DateTime(2026, 3, 27)); // 14 days
			Commission(9, "F", Bob, plan: 0, type: "A");                          // adjustment without a plan
			Commission(10, "A", Bob, plan: 1, date: new DateTime(2025, 1, 1));    // not accrued: not listed
			Commission(11, "F", Alice, plan: 5, date: new DateTime(2026, 4, 9));  // a day passed
			Commission(12, "F", Alice, plan: 5, date: new DateTime(2026, 4, 10)); // same day
			Commission(13, "F", Alice, plan: 6, date: new DateTime(2026, 4, 3));  // a week passed
			Commission(14, "F", Alice, plan: 6, date: new DateTime(2026, 4, 4));  // 6 days

			Login(Clerk, new DateTime(2026, 4, 10)); // the clerk sees its salesperson's (Bob's) commissions only
			Assert.Equal(new int?[] { 9 }, PXGraph.CreateInstance<TALMETIACommissionsProcess>().Commissions.Select().RowCast<TALMETIACommission>().Select(c => c.CommissionId));
			Login(Admin, new DateTime(2026, 4, 10));
			var graph = PXGraph.CreateInstance<TALMETIACommissionsProcess>();
			Assert.Equal(13, graph.Commissions.Select().Count);
			graph.Commissions.Process(true);

			Assert.Equal(new[] { "R", "F", "R", "F", "R", "F", "R", "F", "R", "A", "R", "F", "R", "F" }, Enumerable.Range(1, 14).Select(StatusOf));
		}

		[Fact]
		public void ReleasingAPaymentThatClosesTheInvoiceAccruesItsApprovedCommissions()
		{
			Lifecycle(new DateTime(2026, 1, 31));
			Released("INV", "INV01", 100m);
			Released("INV", "INV02", 100m);
			Commission(1, "A", Alice, plan: 2, invoice: "INV01");
			Commission(2, "C", Alice, plan: 2, invoice: "INV01");
			Commission(3, "A", Bob, plan: 2, invoice: "INV02");

			var entry = PXGraph.CreateInstance<ARPaymentEntry>();
			entry.Document.Current = entry.Document.Insert(new ARPayment { DocType = ARDocType.Payment, RefNbr = "PMT01", CustomerID = CustomerId, Hold = false, CuryOrigDocAmt = 130m });
			entry.Adjustments.Insert(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = "PMT01", AdjdDocType = "INV", AdjdRefNbr = "INV01", CuryAdjgAmt = 100m });
			entry.Adjustments.Insert(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = "PMT01", AdjdDocType = "INV", AdjdRefNbr = "INV02", CuryAdjgAmt = 30m });
			entry.release.Press();

			var docs = PXDatabase.SelectAll<ARRegister>().ToDictionary(d => d.RefNbr);
			Assert.Equal((ARDocStatus.Closed, 0m), (docs["INV01"].Status, docs["INV01"].DocBal));
			Assert.Equal((ARDocStatus.Open, 70m), (docs["INV02"].Status, docs["INV02"].DocBal));
			Assert.Equal((ARDocStatus.Closed, true), (docs["PMT01"].Status, docs["PMT01"].Released));
			Assert.Equal(new[] { "F", "C", "A" }, new[] { 1, 2, 3 }.Select(StatusOf));

			// A second payment paying the rest of INV02, selected and released on the Release AR Documents screen.
			entry = PXGraph.CreateInstance<ARPaymentEntry>();
			entry.Document.Insert(new ARPayment { DocType = ARDocType.Payment, RefNbr = "PMT02", CustomerID = CustomerId, Hold = false, CuryOrigDocAmt = 70m });
			entry.Adjustments.Insert(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = "PMT02", AdjdDocType = "INV", AdjdRefNbr = "INV02", CuryAdjgAmt = 70m });
			entry.Save.Press();
			var release = PXGraph.CreateInstance<ARDocumentRelease>();
			var pmt02 = release.ARDocumentList.Select().RowCast<BalancedARDocument>().Single(d => d.RefNbr == "PMT02");
			release.ARDocumentList.Cache.SetValueExt<BalancedARDocument.selected>(pmt02, true);
			release.ARDocumentList.Process(false);
			Assert.Equal(ARDocStatus.Closed, PXDatabase.SelectAll<ARRegister>().Single(d => d.RefNbr == "INV02").Status);
			Assert.Equal("F", StatusOf(3));
		}
	}
}
