// J21–J23, J22: the commissions of the calculation example taken through approval, the release of the payment that
// closes their invoice, and processing by frequency to ready for payment, printing each status.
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
			PXHost.AccessInfo.ScreenID = "CW.50.20.00";
			Print("Calculated (by the calculation example on 2026-03-31)");

			var approve = PXGraph.CreateInstance<TALMETIAApproveCommissionsProcess>();
			approve.Commissions.Process(true);
			Print("After Approve Commissions (INV001 and CRM001 still open)");

			var payment = PXGraph.CreateInstance<ARPaymentEntry>();
			payment.Document.Current = payment.Document.Insert(new ARPayment { DocType = ARDocType.Payment, RefNbr = "PMT001", CustomerID = 10, Hold = false, CuryOrigDocAmt = 120m });
			payment.Adjustments.Insert(new ARAdjust { AdjgDocType = "PMT", AdjgRefNbr = "PMT001", AdjdDocType = "INV", AdjdRefNbr = "INV001", CuryAdjgAmt = 120m });
			payment.release.Press();
			foreach (ARRegister doc in PXDatabase.SelectAll<ARRegister>().Where(d => d.RefNbr == "INV001" || d.RefNbr == "CRM001"))
				Console.WriteLine($"Released payment PMT001: {doc.DocType} {doc.RefNbr} status {doc.Status} (C = closed, N = open), balance {doc.DocBal:0.00}.");
			Print("After the payment release (the credit memo's commissions wait for CRM001 to close)");

			PXHost.AccessInfo.BusinessDate = new DateTime(2026, 4, 10);
			var process = PXGraph.CreateInstance<TALMETIACommissionsProcess>();
			process.Commissions.Process(true);
			Print("After Process Commissions on 2026-04-10 (monthly plan, March commissions)");
		}

		private static void Print(string step)
		{
			PXCache cache = PXGraph.CreateInstance<TALMETIACommissionEntry>().Commissions.Cache;
			Console.WriteLine(step + ":");
			foreach (TALMETIACommission c in PXDatabase.SelectAll<TALMETIACommission>().OrderBy(c => c.CommissionCd))
				Console.WriteLine($"  {c.CommissionCd} salesperson {c.SalesPersonId} {c.InvoiceDocumentType} {c.InvoiceReferenceNumber}/{c.InvoiceLineNumber} {c.AmountToPay,5:0.00}: {PXStringListAttribute.GetLocalizedLabel<TALMETIACommission.status>(cache, c)}");
		}
	}
}
