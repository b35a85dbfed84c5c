// Example: a customer entered with two commission splits on the customer screen, then an invoice whose line takes them.
using System;
using System.Linq;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Example
{
	internal static class CustomerSplits
	{
		internal static void Run()
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserName = "admin", UserID = Guid.NewGuid(), BusinessDate = new DateTime(2026, 3, 1), BranchID = 1 };
			PXDatabase.Seed(new TALMETIACommissionSetup { RequireSplitTotal100 = true });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = 1, SalesPersonCD = "ANNA", Descr = "Anna", IsActive = true });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = 2, SalesPersonCD = "BEN", Descr = "Ben", IsActive = true });

			var customers = PXGraph.CreateInstance<CustomerMaint>();
			Customer customer = customers.BAccount.Insert(new Customer { AcctCD = "ACME", AcctName = "Acme Ltd." });
			var splits = customers.GetExtension<TALMETIACustomerMaintExt>().TALMETIACommissionSplits;
			splits.Insert(new TALMETIACommissionSplit { SalesPersonId = 1, SplitPercentage = 70m, IsDefault = true });
			TALMETIACommissionSplit second = splits.Insert(new TALMETIACommissionSplit { SalesPersonId = 2 });
			Console.WriteLine($"Customer screen: the second split defaults to {second.SplitPercentage:0} % (what is left of 100).");
			customers.Save.Press();
			Console.WriteLine($"Saved customer {customer.AcctCD} (default location {customer.DefLocationID}) with its splits:");
			Print(customer.NoteID);

			var invoices = PXGraph.CreateInstance<ARInvoiceEntry>();
			invoices.Document.Insert(new ARInvoice { DocType = ARDocType.Invoice, RefNbr = "INV0001", CustomerID = customer.BAccountID, CustomerLocationID = customer.DefLocationID, Hold = false });
			ARTran line = invoices.Transactions.Insert(new ARTran { TranDesc = "Consulting", CuryTranAmt = 1000m, TranAmt = 1000m });
			invoices.Save.Press();
			Console.WriteLine($"Saved invoice INV0001, line {line.LineNbr} ({line.CuryTranAmt:0.00}) took the splits:");
			Print(line.NoteID);
		}

		private static void Print(Guid? refNoteId)
		{
			foreach (TALMETIACommissionSplit split in PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == refNoteId).OrderBy(s => s.SalesPersonId))
			{
				string name = PXDatabase.SelectAll<SalesPerson>().Single(p => p.SalesPersonID == split.SalesPersonId).Descr;
				Console.WriteLine($"  {name,-5} {split.SplitPercentage,6:0.00} %  location {split.LocationID}{(split.IsDefault == true ? "  primary" : "")}  ({split.Type})");
			}
		}
	}
}
