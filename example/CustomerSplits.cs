// Example: a customer entered with two commission splits on the customer screen, then an invoice whose line takes them.
using System;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Example
{
	internal static class CustomerSplits
	{
		internal static void Run()
		{
			Host.StartSplits();

			var customers = PXGraph.CreateInstance<CustomerMaint>();
			Customer customer = customers.BAccount.Insert(new Customer { AcctCD = "ACME", AcctName = "Acme Ltd." });
			var splits = customers.GetExtension<TALMETIACustomerMaintExt>().TALMETIACommissionSplits;
			splits.Insert(new TALMETIACommissionSplit { SalesPersonId = 1, SplitPercentage = 70m, IsDefault = true });
			TALMETIACommissionSplit second = splits.Insert(new TALMETIACommissionSplit { SalesPersonId = 2 });
			Console.WriteLine($"Customer screen: the second split defaults to {second.SplitPercentage:0} % (what is left of 100).");
			customers.Save.Press();
			Console.WriteLine($"Saved customer {customer.AcctCD} (default location {customer.DefLocationID}) with its splits:");
			Host.PrintSplits(customer.NoteID, true);

			var invoices = PXGraph.CreateInstance<ARInvoiceEntry>();
			invoices.Document.Insert(new ARInvoice { DocType = ARDocType.Invoice, RefNbr = "INV0001", CustomerID = customer.BAccountID, CustomerLocationID = customer.DefLocationID, Hold = false });
			ARTran line = invoices.Transactions.Insert(new ARTran { TranDesc = "Consulting", CuryTranAmt = 1000m, TranAmt = 1000m });
			invoices.Save.Press();
			Console.WriteLine($"Saved invoice INV0001, line {line.LineNbr} ({line.CuryTranAmt:0.00}) took the splits:");
			Host.PrintSplits(line.NoteID, true);
		}
	}
}
