using System.Linq;
using AdvancedCommission.AP.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AP;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class PayCommissionsTests
	{
		[Fact]
		public void ReadyCommissionsArePaidBilledToTheVendorAndDrawsPosted()
		{
			Payment(s => s.ActivateCashActOverride = true);
			Commission(1, "R", Alice, amount: 100m);
			Commission(2, "R", Alice, amount: 50m);
			Commission(3, "R", Alice, type: "A", amount: -30m);
			Commission(4, "R", Bob, type: "D", amount: 40m);
			Commission(5, "A", Alice, amount: 70m);

			var graph = PXGraph.CreateInstance<TALMETIAPayCommissionsProcess>();
			graph.Commissions.ProcessAll();

			Assert.Null(PXProcessing.LastError);
			Assert.All(new[] { 1, 2, 3, 4 }.Select(Find), c => { Assert.Equal("P", c.Status); Assert.NotNull(c.PayDate); });
			Assert.Equal("A", Find(5).Status);
			var bills = PXDatabase.SelectAll<APInvoice>().OrderBy(b => b.DocType).ToList();
			Assert.Equal(new[] { "ADR", "INV" }, bills.Select(b => b.DocType));
			Assert.All(bills, b => { Assert.Equal(VendorId, b.VendorID); Assert.Equal(CashAccount, b.PayAccountID); });
			Assert.Equal(new[] { 30m, 150m }, bills.Select(b => b.CuryOrigDocAmt.Value));
			APInvoice inv = bills[1];
			Assert.Equal(new[] { inv.RefNbr, inv.RefNbr, bills[0].RefNbr, null }, new[] { 1, 2, 3, 4 }.Select(id => Find(id).BillReferenceNumber));
			Assert.Equal(40m, SalesPersonExt(Bob).UsrTALMETIADrawBalance);

			// Deleting a bill line on the bills screen clears the commission's bill reference.
			PXHost.AccessInfo.ScreenID = "AP.30.10.00";
			var entry = PXGraph.CreateInstance<APInvoiceEntry>();
			entry.Document.Current = entry.Document.Search<APInvoice.refNbr>(inv.RefNbr, inv.DocType);
			APTran line = entry.Transactions.Current = entry.Transactions.Select().RowCast<APTran>().Single(t => t.GetExtension<TALMETIAApTranExt>().UsrTALMETIACommissionId == 1);
			Assert.Equal(1, entry.GetExtension<AdvancedCommission.AP.GraphExtensions.TALMETIAApInvoiceEntryExt>().TALMETIACommissions.Select().Count);
			entry.Transactions.Delete(line);
			entry.Save.Press();
			Assert.Null(Find(1).BillReferenceNumber);
			Assert.Equal(inv.RefNbr, Find(2).BillReferenceNumber);

			// A bill line saved with a commission puts the bill number on it.
			entry = PXGraph.CreateInstance<APInvoiceEntry>();
			entry.Document.Current = entry.Document.Search<APInvoice.refNbr>(inv.RefNbr, inv.DocType);
			APTran added = entry.Transactions.Insert(new APTran());
			added.GetExtension<TALMETIAApTranExt>().UsrTALMETIACommissionId = 1;
			entry.Transactions.Update(added);
			entry.Save.Press();
			Assert.Equal(inv.RefNbr, Find(1).BillReferenceNumber);
		}

		[Fact]
		public void AFailedBillLeavesItsCommissionsReadyWithTheErrorAndTheRunReportsIt()
		{
			Payment(billNumbering: false);
			Commission(1, "R", Alice, amount: 100m);
			Commission(2, "R", Bob, amount: 20m);

			PXGraph.CreateInstance<TALMETIAPayCommissionsProcess>().Commissions.ProcessAll();

			Assert.Equal("At least one commission hasn't been processed.", PXProcessing.LastError.Message);
			Assert.Equal("Error processing commission: While creating AP Bill - The numbering sequence 'APBILL' cannot be found.", PXProcessing.Messages[0].Message);
			Assert.Equal(new[] { "R", "P" }, new[] { Find(1).Status, Find(2).Status });
			Assert.Empty(PXDatabase.SelectAll<APInvoice>());
		}

		[Fact]
		public void PostingADrawRecordsItUpdatesTheBalanceAndClearsTheAdvance()
		{
			Payment();
			SalesPerson(Bob, e => { e.UsrTALMETIADrawBalance = 100m; e.UsrTALMETIAMinDrawAmt = 500m; e.UsrTALMETIAIsAdvance = true; });
			var graph = PXGraph.CreateInstance<TALMETIACommissionPostDraws>();
			graph.PostDraw(Commission(1, "R", Bob, amount: 10m));
			graph.PostDraw(Commission(2, "R", Bob, type: "D", amount: -60m));
			graph.Actions.PressSave();

			TALMETIACommissionDraw draw = PXDatabase.SelectAll<TALMETIACommissionDraw>().Single();
			Assert.Equal((Bob, 100m, 40m, -60m, 500m, true), (draw.SalespersonId.Value, draw.OrigDrawBalance.Value, draw.DrawBalance.Value, draw.DrawAmt.Value, draw.MinDrawAmt.Value, draw.IsAdvance.Value));
			var bob = SalesPersonExt(Bob);
			Assert.Equal((40m, 0m, false), (bob.UsrTALMETIADrawBalance.Value, bob.UsrTALMETIAMinDrawAmt.Value, bob.UsrTALMETIAIsAdvance.Value));
		}
	}
}
