// Example: invoices of a customer with commission splits: lines take the customer's or the invoice's default splits,
// the invoice is released, and a credit memo copies the splits of the invoice it reverses.
using System;
using System.Linq;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Example
{
	internal static class InvoiceSplits
	{
		internal static void Run()
		{
			Host.StartSplits();
			Guid customerNote = Guid.NewGuid();
			PXDatabase.Seed(new Customer { BAccountID = 100, AcctCD = "ACME", AcctName = "Acme Ltd.", DefLocationID = 10, NoteID = customerNote });
			PXDatabase.Seed(new TALMETIACommissionSplit { RefNoteId = customerNote, SalesPersonId = 1, LocationID = 10, SplitPercentage = 70m, IsDefault = true });
			PXDatabase.Seed(new TALMETIACommissionSplit { RefNoteId = customerNote, SalesPersonId = 2, LocationID = 10, SplitPercentage = 30m, IsDefault = false });
			Console.WriteLine("Customer ACME, location 10, has the splits:");
			Host.PrintSplits(customerNote);

			var invoices = PXGraph.CreateInstance<ARInvoiceEntry>();
			var ext = invoices.GetExtension<TALMETIAArInvoiceEntryExt>();
			invoices.Document.Insert(new ARInvoice { DocType = ARDocType.Invoice, RefNbr = "INV0001", CustomerID = 100, CustomerLocationID = 10, Hold = false });
			ARTran first = invoices.Transactions.Insert(new ARTran { TranDesc = "Consulting", CuryTranAmt = 1000m });
			ext.TALMETIAInvoiceCommissionSplits.Insert(new TALMETIADefaultDocumentCommissionSplit { SalesPersonId = 2, IsDefault = true });
			ARTran second = invoices.Transactions.Insert(new ARTran { TranDesc = "Training", CuryTranAmt = 500m });
			invoices.Save.Press();
			Console.WriteLine($"Invoice INV0001 (detail total {invoices.Document.Current.CuryLineTotal:0.00}): line {first.LineNbr} took the customer's splits:");
			Host.PrintSplits(first.NoteID);
			Console.WriteLine($"  after Ben was entered as the invoice's default split, line {second.LineNbr} took:");
			Host.PrintSplits(second.NoteID);

			invoices.release.Press();
			ARRegister released = PXDatabase.SelectAll<ARRegister>().Single(d => d.RefNbr == "INV0001");
			Console.WriteLine($"Released INV0001: released {released.Released}, status {released.Status}, balance {released.DocBal:0.00}.");

			var memos = PXGraph.CreateInstance<ARInvoiceEntry>();
			ARInvoice memo = memos.Document.Insert(new ARInvoice { DocType = ARDocType.CreditMemo, RefNbr = "CRM0001", CustomerID = 100, CustomerLocationID = 10, Hold = false });
			memo.OrigDocType = ARDocType.Invoice;
			memo.OrigRefNbr = "INV0001";
			ARTran credit = memos.Transactions.Insert(new ARTran { TranDesc = "Consulting refund", CuryTranAmt = 1000m, OrigLineNbr = first.LineNbr });
			memos.Save.Press();
			Console.WriteLine($"Credit memo CRM0001 for INV0001 line {first.LineNbr}: its line copied the splits:");
			Host.PrintSplits(credit.NoteID);
		}
	}
}
