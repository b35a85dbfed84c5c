using System;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.SO.CacheExtensions;
using AdvancedCommission.SO.GraphExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.SO;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class SalesOrderSplitTests
	{
		// An order of customer 100, chosen after the order is inserted, at its default location 10 (default splits loaded from the customer,
		// changed to 50/50 before the line if asked) with one line of 100.
		private static (SOOrderEntry, SOLine) NewOrder(bool fiftyFifty = false)
		{
			var graph = PXGraph.CreateInstance<SOOrderEntry>();
			SOOrder order = graph.Document.Insert(new SOOrder { OrderType = "SO", OrderNbr = "SO001" });
			graph.Document.Cache.SetValueExt<SOOrder.customerID>(order, 100);
			if (fiftyFifty)
				FiftyFifty(graph.GetExtension<TALMETIASoOrderEntryExt>().TALMETIASalesOrderCommissionSplits);
			var line = new SOLine { InventoryID = 1, OrderQty = 1m, CuryLineAmt = 100m, LineAmt = 100m };
			line.GetExtension<CWACSOLineExt>().UsrTALMETIAActualCost = 40m;
			return (graph, graph.Transactions.Insert(line));
		}

		// Every split of the view set to 50 %, as the user does.
		private static void FiftyFifty<T>(PXSelectBase<T> splits) where T : class, new()
		{
			foreach (T split in splits.Select())
			{
				var copy = (T)splits.Cache.CreateCopy(split);
				splits.Cache.SetValue(copy, "SplitPercentage", 50m);
				splits.Update(copy);
			}
		}

		[Theory]
		[InlineData(WebDialogResult.Yes, "2:100P")]
		[InlineData(WebDialogResult.No, "1:50P,2:50")]
		public void OrderTakesTheCustomerSplitsAndAsksToReloadThemWhenTheLocationChanges(WebDialogResult answer, string afterChange)
		{
			Documents();
			Split(CustomerNote, 2, 100m, true, 11);
			Guid otherType = Guid.NewGuid();
			PXDatabase.Seed(new SOLine { OrderType = "IN", OrderNbr = "SO001", LineNbr = 1, NoteID = otherType });
			Split(otherType, 1, 100m, true);
			var (graph, line) = NewOrder(fiftyFifty: true);
			SOOrder order = graph.Document.Current;
			graph.Save.Press();
			Assert.Equal((1, 1, 100m), (line.LineNbr, order.SalesPersonID, order.CuryLineTotal));
			Assert.Equal("1:50P,2:50", Splits(order.NoteID)); // kept when the line updates the order total
			Assert.Equal("1:50P,2:50", Splits(line.NoteID));

			graph.Document.View.Answer = answer;
			graph.Document.Cache.SetValueExt<SOOrder.customerLocationID>(order, 11);
			graph.Save.Press();
			Assert.Equal(afterChange, Splits(order.NoteID));
			Assert.All(PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == line.NoteID), s => Assert.Equal(11, s.LocationID));
			Assert.Equal(new int?[] { 10 }, PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == otherType).Select(s => s.LocationID)); // another order type's
		}

		[Fact]
		public void CopyOrderCopiesTheOrderLinesAndTheirSplits()
		{
			Documents();
			var (graph, line) = NewOrder();
			graph.Save.Press();
			SOOrder source = graph.Document.Current;
			graph.CopyOrderProc(source, new CopyParamFilter { OrderType = "SO", OrderNbr = "SO002" });
			graph.Save.Press();
			SOOrder copy = graph.Document.Current;
			SOLine copied = PXDatabase.SelectAll<SOLine>().Single(l => l.OrderNbr == "SO002");
			Assert.Equal(("SO002", false), (copy.OrderNbr, graph.IsCopyOrder));
			Assert.Equal(("SO", "SO001", 1), (copied.OrigOrderType, copied.OrigOrderNbr, copied.OrigLineNbr));
			Assert.Equal("1:70P,2:30", Splits(copy.NoteID));
			Assert.Equal("1:70P,2:30", Splits(copied.NoteID));
			Assert.Equal("1:70P,2:30", Splits(line.NoteID));
		}

		[Fact]
		public void SplitDialogChecksTheLineSplitsOrRevertsThem()
		{
			Documents();
			var (graph, line) = NewOrder();
			graph.Save.Press();
			var ext = graph.GetExtension<TALMETIASoOrderEntryExt>();
			graph.Transactions.Current = line;
			TALMETIACommissionSplit ben = ext.TALMETIACommissionSplits.Select().RowCast<TALMETIACommissionSplit>().Single(s => s.SalesPersonId == 2);
			ben.SplitPercentage = 50m;
			ben = ext.TALMETIACommissionSplits.Update(ben);
			ext.TALMETIACommissionSplits.View.Answer = WebDialogResult.Yes;
			ext.TALMETIACommissionSplit.Press();
			Assert.Equal("The total for each location must be equal to 100%", ext.TALMETIACommissionSplits.Cache.GetError<TALMETIACommissionSplit.splitPercentage>(ben));
			Assert.Throws<PXOuterException>(() => graph.Save.Press());
			ext.TALMETIACommissionSplits.View.Answer = WebDialogResult.No;
			ext.TALMETIACommissionSplit.Press();
			graph.Save.Press();
			Assert.Equal("1:70P,2:30", Splits(line.NoteID));
		}

		[Theory]
		[InlineData(WebDialogResult.OK, 0)]
		[InlineData(WebDialogResult.Cancel, 1)]
		public void DeletingALineWithCalculatedCommissionsAsksAndRemovesThem(WebDialogResult answer, int left)
		{
			Documents();
			var (graph, line) = NewOrder();
			graph.Transactions.Insert(new SOLine { InventoryID = 2, OrderQty = 1m, CuryLineAmt = 50m });
			graph.Save.Press();
			OrderCommission(1, 1, "C");
			OrderCommission(2, 2, "A");
			graph = PXGraph.CreateInstance<SOOrderEntry>();
			graph.Document.Current = graph.Document.Search<SOOrder.orderNbr>("SO001", "SO");
			var lines = graph.Transactions.Select().RowCast<SOLine>().OrderBy(l => l.LineNbr).ToList();
			Assert.Equal("Order line is in processed state and cannot be changed, notify the appropriate resource regarding the issue",
				Assert.Throws<PXSetPropertyException>(() => graph.Transactions.Delete(lines[1])).Message);

			graph.Document.View.Answer = answer;
			graph.Transactions.Current = lines[1];
			graph.Transactions.Delete(lines[0]);
			graph.Save.Press();
			Assert.Equal(left, PXDatabase.SelectAll<SOLine>().Count(l => l.LineNbr == 1));
			Assert.Equal(left, PXDatabase.SelectAll<TALMETIACommission>().Count(c => c.CommissionId == 1));
			Assert.Equal(left * 2, PXDatabase.SelectAll<TALMETIACommissionSplit>().Count(s => s.RefNoteId == line.NoteID));
		}

		private static void OrderCommission(int id, int lineNbr, string status) => Commission(id, status, Alice, set: c => (c.LineOrderType, c.SoOrderNbr, c.LineNbr) = ("SO", "SO001", lineNbr));

		[Fact]
		public void InvoicingAnOrderCarriesTheActualCostAndTheOrderDefaultSplits()
		{
			Documents();
			var (orderGraph, line) = NewOrder();
			orderGraph.Transactions.Current = line;
			FiftyFifty(orderGraph.GetExtension<TALMETIASoOrderEntryExt>().TALMETIACommissionSplits);
			orderGraph.Save.Press();
			var graph = PXGraph.CreateInstance<SOInvoiceEntry>();
			Assert.NotNull(graph.GetExtension<CWACSOInvoiceEntryExt>());
			graph.Document.Insert(new ARInvoice { DocType = "INV", RefNbr = "INV001", Hold = false });
			graph.InvoiceOrder(new InvoiceOrderArgs(orderGraph.Document.Current));
			graph.Save.Press();
			ARTran tran = PXDatabase.SelectAll<ARTran>().Single();
			Assert.Equal(("SO001", 40m), (tran.SOOrderNbr, tran.GetExtension<TALMETIAArTranExt>().UsrTALMETIAActualCost));
			Assert.Equal("1:70P,2:30", Splits(graph.Document.Current.NoteID));
			Assert.Equal("1:50P,2:50", Splits(tran.NoteID)); // the order line's splits
		}
	}
}
