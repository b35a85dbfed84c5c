using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.PM.CacheExtensions;
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.PM;
using PX.Objects.SO;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class InvoiceSplitTests
	{
		private static ARInvoiceEntry NewInvoice(string refNbr = "INV001", string docType = "INV")
		{
			var graph = PXGraph.CreateInstance<ARInvoiceEntry>();
			ARInvoice invoice = graph.Document.Insert(new ARInvoice { DocType = docType, RefNbr = refNbr, Hold = false });
			graph.Document.Cache.SetValueExt<ARInvoice.customerID>(invoice, 100); // takes the customer's default location 10
			return graph;
		}

		private static TALMETIAArInvoiceEntryExt Ext(ARInvoiceEntry graph) => graph.GetExtension<TALMETIAArInvoiceEntryExt>();

		// Bob's split of the current line, changed as given.
		private static TALMETIACommissionSplit ChangeBob(ARInvoiceEntry graph, Action<TALMETIACommissionSplit> set)
		{
			TALMETIACommissionSplit split = Ext(graph).TALMETIACommissionSplits.Select().RowCast<TALMETIACommissionSplit>().Single(s => s.SalesPersonId == Bob);
			set(split);
			return Ext(graph).TALMETIACommissionSplits.Update(split);
		}

		[Fact]
		public void LineSplitsComeFromTheInvoiceDefaultsOrElseTheCustomerLocation()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			ARTran first = graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			var dflt = Ext(graph).TALMETIAInvoiceCommissionSplits.Insert(new TALMETIADefaultDocumentCommissionSplit { SalesPersonId = 2, IsDefault = true });
			Assert.Equal((100m, 10, typeof(ARInvoice).FullName), (dflt.SplitPercentage, dflt.LocationID, dflt.Type));
			ARTran second = graph.Transactions.Insert(new ARTran { CuryTranAmt = 50m });
			graph.Save.Press();
			Assert.Equal((1, 2, 250m), (first.LineNbr, second.LineNbr, graph.Document.Current.CuryLineTotal));
			Assert.Equal("1:70P,2:30", Splits(first.NoteID));
			Assert.Equal("2:100P", Splits(second.NoteID));
		}

		[Fact]
		public void LineSplitsComeFromTheSalesOrderLineTheProjectTaskOrTheContractItem()
		{
			Documents();
			Guid soNote = Guid.NewGuid(), taskNote = Guid.NewGuid(), detailNote = Guid.NewGuid();
			PXDatabase.Seed(new SOLine { OrderType = "SO", OrderNbr = "SO001", LineNbr = 1, NoteID = soNote });
			var task = new PMTask { ProjectID = 5, TaskID = 7, NoteID = taskNote };
			task.GetExtension<TALMETIAPmTaskExt>().UsrTALMETIACommissionable = true;
			PXDatabase.Seed(task);
			PXDatabase.Seed(new Contract { ContractID = 9, BaseType = "C" });
			PXDatabase.Seed(new ContractDetail { ContractDetailID = 3, ContractID = 9, LineNbr = 1, NoteID = detailNote });
			Split(soNote, 2, 100m, true);
			Split(taskNote, 1, 100m, true);
			Split(detailNote, 1, 40m, false);
			Split(detailNote, 2, 60m, true);
			Split(CustomerNote, 2, 100m, true, 11);
			ARInvoiceEntry graph = NewInvoice();
			ARTran plain = graph.Transactions.Insert(new ARTran { InventoryID = 3 });
			ARTran so = graph.Transactions.Insert(new ARTran { InventoryID = 1, SOOrderType = "SO", SOOrderNbr = "SO001", SOOrderLineNbr = 1 });
			ARTran byTask = graph.Transactions.Insert(new ARTran { ProjectID = 5, TaskID = 7 });
			var contractLine = new ARTran { InventoryID = 1, ProjectID = 9 };
			contractLine.GetExtension<TALMETIAArTranExt>().UsrTALMETIAContractDetailId = 3;
			contractLine = graph.Transactions.Insert(contractLine);
			ARTran noItemSplits = graph.Transactions.Insert(new ARTran { InventoryID = 2, ProjectID = 9 }); // the customer's, of the invoice's location
			contractLine.InventoryID = 3;
			graph.Transactions.Update(contractLine); // reloads its splits while another line is current
			plain.InventoryID = 4;
			graph.Transactions.Update(plain);
			graph.Save.Press();
			Assert.Equal("2:100P", Splits(so.NoteID));
			Assert.Equal("1:100P", Splits(byTask.NoteID));
			Assert.Equal("1:40,2:60P", Splits(contractLine.NoteID));
			Assert.Equal("1:70P,2:30", Splits(noItemSplits.NoteID));
			Assert.Equal("1:70P,2:30", Splits(plain.NoteID));
		}

		[Fact]
		public void CreditMemoCopiesTheOriginalInvoiceSplits()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			Ext(graph).TALMETIAInvoiceCommissionSplits.Insert(new TALMETIADefaultDocumentCommissionSplit { SalesPersonId = 2, IsDefault = true });
			graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			graph.Save.Press();
			ARInvoiceEntry memo = NewInvoice("CRM001", "CRM");
			memo.Document.Current.OrigDocType = "INV";
			memo.Document.Current.OrigRefNbr = "INV001";
			ARTran line = memo.Transactions.Insert(new ARTran { CuryTranAmt = 200m, OrigLineNbr = 1 });
			memo.Transactions.Insert(new ARTran { CuryTranAmt = 100m, OrigLineNbr = 1 });
			memo.Save.Press();
			Assert.Equal("2:100P", Splits(line.NoteID));
			Assert.Equal("2:100P", Splits(memo.Document.Current.NoteID));
		}

		[Theory]
		[InlineData(WebDialogResult.Yes, "2:100P")]
		[InlineData(WebDialogResult.No, "1:70P,2:30")]
		public void ChangingTheLocationAsksToReloadTheCustomerSplits(WebDialogResult answer, string expected)
		{
			Documents();
			Split(CustomerNote, 2, 100m, true, 11);
			ARInvoiceEntry graph = NewInvoice();
			ARTran line = graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			Ext(graph).TALMETIAInvoiceCommissionSplits.Insert(new TALMETIADefaultDocumentCommissionSplit { SalesPersonId = 1, IsDefault = true });
			graph.Save.Press();
			graph.Document.View.Answer = answer;
			graph.Document.Cache.SetValueExt<ARInvoice.customerLocationID>(graph.Document.Current, 11);
			graph.Save.Press();
			Assert.Equal(expected, Splits(line.NoteID));
			Assert.Equal(11, PXDatabase.SelectAll<TALMETIADefaultDocumentCommissionSplit>().Single().LocationID);
		}

		[Fact]
		public void SplitDialogChecksTheLineSplitsOrPutsBackTheDefaultsAndSaveNeedsOnePrimary()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			ARTran line = graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			var splits = Ext(graph).TALMETIACommissionSplits;
			TALMETIACommissionSplit ben = ChangeBob(graph, s => (s.SplitPercentage, s.IsDefault) = (50m, true));
			splits.View.Answer = WebDialogResult.Yes;
			Ext(graph).TALMETIACommissionSplit.Press();
			Assert.Equal("The total for each location must be equal to 100%", splits.Cache.GetError<TALMETIACommissionSplit.splitPercentage>(ben));
			Assert.Equal("One Primary Salesperson must be selected for each location", splits.Cache.GetError<TALMETIACommissionSplit.isDefault>(ben));
			graph.Save.Press();
			Assert.Empty(PXDatabase.SelectAll<ARTran>());
			splits.View.Answer = WebDialogResult.No;
			Ext(graph).TALMETIACommissionSplit.Press();
			graph.Save.Press();
			Assert.Equal("1:70P,2:30", Splits(line.NoteID));
		}

		[Fact]
		public void DefaultSplitDialogAndSaveRefuseDefaultsWithoutPrimary()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			var defaults = Ext(graph).TALMETIAInvoiceCommissionSplits;
			defaults.Insert(new TALMETIADefaultDocumentCommissionSplit { SalesPersonId = 2 });
			defaults.View.Answer = WebDialogResult.Yes;
			const string noPrimary = "Please select a Primary Sales Person for the Default Commissions Splits.";
			Assert.Equal(noPrimary, Assert.Throws<PXException>(() => Ext(graph).TALMETIADefaultCommissionSplit.Press()).Message);
			Assert.Equal(noPrimary, Assert.Throws<PXException>(() => graph.Save.Press()).Message);
			defaults.View.Answer = WebDialogResult.No;
			Ext(graph).TALMETIADefaultCommissionSplit.Press();
			graph.Save.Press();
			Assert.Empty(PXDatabase.SelectAll<TALMETIADefaultDocumentCommissionSplit>());
			Assert.Single(PXDatabase.SelectAll<ARInvoice>());
		}

		[Fact]
		public void LineShowsDollarAmountsOverTheLineAndPercentagesOver100()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			ARTran line = graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			var splits = Ext(graph).TALMETIACommissionSplits;
			TALMETIACommissionSplit ben = ChangeBob(graph, s => (s.SplitPercentage, s.DollarAmt) = (50m, 300m));
			graph.Save.Press();
			PXCache lines = graph.Transactions.Cache;
			lines.RaiseRowSelected(line);
			Assert.StartsWith("The total Commission Split Dollar Amount is greater that the Detail Total", lines.GetError<ARTran.curyTranAmt>(line));
			Assert.Equal("The total Commission Split Percentage is greater than 100%.", lines.GetError<TALMETIAArTranExt.usrTALMETIASplitPercentageTotal>(line));
			splits.Cache.RaiseRowSelected(ben);
			Assert.Equal(PXErrorLevel.Warning, splits.Cache.GetException(ben, nameof(TALMETIACommissionSplit.DollarAmt)).ErrorLevel);
			graph.Transactions.Insert(new ARTran { CuryTranAmt = 300m });
			lines.RaiseRowSelected(line);
			Assert.Equal("Commission Split Dollar Amount is greater than the Transaction Amount", lines.GetError<ARTran.curyTranAmt>(line));
		}

		[Fact]
		public void ProcessedLinesAreLockedAndReleaseRunsTheAfterReleaseHook()
		{
			Documents();
			ARInvoiceEntry graph = NewInvoice();
			graph.Transactions.Insert(new ARTran { CuryTranAmt = 200m });
			graph.Save.Press();
			PXDatabase.Seed(new ARRegister { DocType = "CRM", RefNbr = "CRM001", Status = ARDocStatus.Closed, Released = true });
			PXDatabase.Seed(new ARAdjust { AdjgDocType = "CRM", AdjgRefNbr = "CRM001", AdjdDocType = "INV", AdjdRefNbr = "INV001", AdjNbr = 1 });
			Commission(1, "A", Alice, invoice: "INV001");
			Commission(2, "A", Alice, invoice: "CRM001", docType: "CRM");

			graph = PXGraph.CreateInstance<ARInvoiceEntry>();
			graph.Document.Current = PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>>>.Select(graph, "INV001");
			ARTran line = graph.Transactions.Select().RowCast<ARTran>().Single();
			graph.Transactions.Delete(line);
			graph.Transactions.Cache.RaiseRowSelected(line);
			Assert.Single(graph.Transactions.Select());
			Assert.False(((PXFieldState)graph.Transactions.Cache.GetStateExt<ARTran.curyTranAmt>(line)).Enabled);

			graph.release.Press();
			ARRegister invoice = PXDatabase.SelectAll<ARRegister>().Single(d => d.RefNbr == "INV001");
			Assert.Equal((true, ARDocStatus.Open), (invoice.Released, invoice.Status));
			Assert.Equal("A,F", string.Join(",", PXDatabase.SelectAll<TALMETIACommission>().OrderBy(c => c.CommissionId).Select(c => c.Status)));
		}

		[Fact]
		public void ContractUsageLinesTakeTheContractDetailSplitsOnSave()
		{
			Documents();
			Guid first = Guid.NewGuid(), second = Guid.NewGuid();
			PXDatabase.Seed(new Contract { ContractID = 9, BaseType = "C" });
			PXDatabase.Seed(new ContractDetail { ContractDetailID = 3, ContractID = 9, LineNbr = 1, NoteID = first });
			PXDatabase.Seed(new ContractDetail { ContractDetailID = 4, ContractID = 9, LineNbr = 2, NoteID = second });
			Split(first, 2, 100m, true);
			Split(second, 1, 100m, true);
			PXContext.SetSlot(new List<UsageData>
			{
				new UsageData { InventoryID = 1, Qty = 0m, PriceOverride = 0m },
				new UsageData { InventoryID = 1, Qty = 2m, ExtPrice = 80m, ContractDetailID = 3 },
				new UsageData { InventoryID = 2, Qty = 1m, ExtPrice = 30m, ContractDetailsLineNbr = 2 },
			});
			PXDatabase.Delete<TALMETIACommissionSplit>(new PXDataFieldRestrict("RefNoteId", CustomerNote)); // no splits before the save
			ARInvoiceEntry graph = NewInvoice();
			ARTran byId = graph.Transactions.Insert(new ARTran { InventoryID = 1, ProjectID = 9, Qty = 2m, ExtPrice = 80m, CuryTranAmt = 80m });
			ARTran byLine = graph.Transactions.Insert(new ARTran { InventoryID = 2, ProjectID = 9, Qty = 1m, ExtPrice = 30m, CuryTranAmt = 30m });
			graph.Save.Press();
			Assert.Equal("2:100P", Splits(byId.NoteID));
			Assert.Equal("1:100P", Splits(byLine.NoteID));
			Assert.Equal(3, PXDatabase.SelectAll<ARTran>().Single(t => t.InventoryID == 1).GetExtension<TALMETIAArTranExt>().UsrTALMETIAContractDetailId);
			Assert.Empty(PXContext.GetSlot<List<UsageData>>());
		}
	}
}
