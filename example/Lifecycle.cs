// J21–J23, J22: calculated commissions taken through approval, the release of the payment that closes their invoice,
// and processing by frequency to ready for payment, printing each status.
using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Example
{
	internal static class Lifecycle
	{
		internal static void Run()
		{
			Host.Start(new DateTime(2026, 1, 31), "CW.50.20.00");
			Host.Publish();
			PXDatabase.Seed(new TALMETIACommissionSetup { CommissionNumberingId = "COMM" });
			Host.SalesPersons("Alice", "Bob");
			PXDatabase.Seed(new TALMETIACommissionPlan { CommissionPlanId = 1, CommissionPlanCd = "MONTHLY", Name = "Monthly", Type = "F", Frequency = "M", PayoutType = "Q", IsActive = true });
			PXDatabase.Seed(new ARInvoice { DocType = "INV", RefNbr = "INV001", CustomerID = 10, DocDate = new DateTime(2026, 1, 10), Status = ARDocStatus.Open, Released = true, Hold = false, CuryOrigDocAmt = 500m, OrigDocAmt = 500m, CuryLineTotal = 500m, CuryTaxTotal = 0m, DocBal = 500m });
			foreach (var (id, salesPerson, amount) in new[] { (1, 1, 30m), (2, 2, 20m) })
				PXDatabase.Seed(new TALMETIACommission
				{
					CommissionId = id, CommissionCd = "COMM00000" + id, CommissionType = "C", Status = "C", SalesPersonId = salesPerson, CommissionPlanId = 1, ReasonCode = "COMM",
					InvoiceDocumentType = "INV", InvoiceReferenceNumber = "INV001", InvoiceLineNumber = 1, CommissionDate = new DateTime(2026, 1, 20), AmountToPay = amount
				});
			Print("Calculated");

			var approve = PXGraph.CreateInstance<TALMETIAApproveCommissionsProcess>();
			approve.Commissions.Process(true);
			Print("After Approve Commissions (invoice INV001 still open)");

			var payment = PXGraph.CreateInstance<ARPaymentEntry>();
			payment.Document.Current = payment.Document.Insert(new ARPayment { DocType = ARDocType.Payment, RefNbr = "PMT001", CustomerID = 10, Hold = false, CuryOrigDocAmt = 500m });
			payment.Adjustments.Insert(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = "PMT001", AdjdDocType = "INV", AdjdRefNbr = "INV001", CuryAdjgAmt = 500m });
			payment.release.Press();
			ARRegister invoice = PXDatabase.SelectAll<ARRegister>().Single(d => d.RefNbr == "INV001");
			Console.WriteLine($"Released payment PMT001: invoice INV001 status {invoice.Status} (C = closed), balance {invoice.DocBal:0.00}.");
			Print("After the payment release");

			PXHost.AccessInfo.BusinessDate = new DateTime(2026, 2, 10);
			var process = PXGraph.CreateInstance<TALMETIACommissionsProcess>();
			process.Commissions.Process(true);
			Print("After Process Commissions on 2026-02-10 (monthly plan, January commissions)");
		}

		private static void Print(string step)
		{
			PXCache cache = PXGraph.CreateInstance<TALMETIACommissionEntry>().Commissions.Cache;
			Console.WriteLine(step + ":");
			foreach (TALMETIACommission c in PXDatabase.SelectAll<TALMETIACommission>().OrderBy(c => c.CommissionId))
				Console.WriteLine($"  {c.CommissionCd} salesperson {c.SalesPersonId} {c.AmountToPay:0.00}: {PXStringListAttribute.GetLocalizedLabel<TALMETIACommission.status>(cache, c)}");
		}
	}
}
