// J24: pays the ready commissions the lifecycle example made ready, of a salesperson linked to a vendor, and prints the
// AP bill the pay process created.
using System;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CS;

namespace AdvancedCommission.Example
{
	internal static class Payment
	{
		internal static void Run()
		{
			PXHost.AccessInfo.ScreenID = "CW.AC.50.30";
			PXDatabase.Seed(new Numbering { NumberingID = "APBILL", NewSymbol = "<NEW>", UserNumbering = false });
			PXDatabase.Seed(new NumberingSequence { NumberingID = "APBILL", NumberingSEQ = 1, StartDate = new DateTime(1900, 1, 1), StartNbr = "AP000000", LastNbr = "AP000000", NbrStep = 1 });
			PXDatabase.Seed(new APSetup { InvoiceNumberingID = "APBILL", RequireControlTotal = false });
			PXDatabase.Seed(new Vendor { BAccountID = 9050, AcctCD = "REPCO", AcctName = "Rep Company" });

			int? salesPersonId = PXDatabase.SelectAll<TALMETIACommission>().First(c => c.Status == "R").SalesPersonId;
			var graph = PXGraph.CreateInstance<PXGraph>();
			SalesPerson salesPerson = PXDatabase.SelectAll<SalesPerson>().Single(s => s.SalesPersonID == salesPersonId);
			salesPerson.GetExtension<TALMETIASalesPersonExt>().UsrTALMETIAVendorId = 9050;
			graph.Caches[typeof(SalesPerson)].Update(salesPerson);
			graph.Persist();
			Console.WriteLine($"Salesperson {salesPerson.SalesPersonCD} is linked to vendor REPCO; paying the ready commissions.");

			var pay = PXGraph.CreateInstance<TALMETIAPayCommissionsProcess>();
			var ready = pay.Commissions.Select().RowCast<TALMETIACommission>().Select(c => c.CommissionId).ToList();
			pay.Commissions.ProcessAll();
			Console.WriteLine(PXProcessing.LastError == null ? "Pay Commissions ran without errors." : $"Pay Commissions reported: {PXProcessing.LastError.Message}");
			foreach (TALMETIACommission c in PXDatabase.SelectAll<TALMETIACommission>().Where(c => ready.Contains(c.CommissionId)))
				Console.WriteLine($"  commission {c.CommissionCd}: salesperson {c.SalesPersonId}, {c.AmountToPay:0.00}, status {c.Status}, paid {c.PayDate:d}, bill {c.BillReferenceNumber ?? "-"}");
			foreach (APInvoice bill in PXDatabase.SelectAll<APInvoice>())
			{
				Console.WriteLine($"AP bill {bill.DocType} {bill.RefNbr}: vendor {bill.VendorID}, \"{bill.DocDesc}\", amount {bill.CuryOrigDocAmt:0.00}, balance {bill.CuryDocBal:0.00}, hold {bill.Hold}");
				foreach (APTran line in PXDatabase.SelectAll<APTran>().Where(t => t.TranType == bill.DocType && t.RefNbr == bill.RefNbr))
					Console.WriteLine($"  line {line.LineNbr}: {line.Qty:0} x {line.CuryUnitCost:0.00} = {line.CuryLineAmt:0.00} ({line.TranDesc})");
			}
		}
	}
}
