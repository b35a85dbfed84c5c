// Stand-in for Acumatica: a payment's applications (ARPaymentEntry.Adjustments) and its release, which pays the applied invoices.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;

namespace PX.Objects.AR
{
	public partial class ARPaymentEntry
	{
		public PXSelect<ARAdjust,
			Where<ARAdjust.adjgDocType, Equal<Current<ARPayment.docType>>,
				And<ARAdjust.adjgRefNbr, Equal<Current<ARPayment.refNbr>>>>> Adjustments;

		private IEnumerable ReleasePayments(PXAdapter adapter)
		{
			List<ARRegister> list = adapter.Get<ARPayment>().Cast<ARRegister>().ToList();
			Save.Press();
			PXLongOperation.StartOperation(this, () => ARDocumentRelease.ReleaseDoc(list, false, null, null));
			return list;
		}
	}

	public partial class ARDocumentRelease
	{
		private static void ReleasePayment(ARRegister doc, ARMassProcessDelegate onsuccess)
		{
			ARReleaseProcess graph = PXGraph.CreateInstance<ARReleaseProcess>();
			PXCache invoices = graph.Caches[typeof(ARInvoice)];
			decimal applied = 0m;
			foreach (ARAdjust adjust in PXSelect<ARAdjust, Where<ARAdjust.adjgDocType, Equal<Required<ARAdjust.adjgDocType>>,
				And<ARAdjust.adjgRefNbr, Equal<Required<ARAdjust.adjgRefNbr>>>>>.Select(graph, doc.DocType, doc.RefNbr).RowCast<ARAdjust>())
			{
				ARInvoice invoice = PXSelect<ARInvoice, Where<ARInvoice.docType, Equal<Required<ARInvoice.docType>>,
					And<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>>>>.Select(graph, adjust.AdjdDocType, adjust.AdjdRefNbr);
				if (invoice == null)
					continue;
				invoice = (ARInvoice)invoices.CreateCopy(invoice);
				invoice.DocBal = (invoice.DocBal ?? 0m) - (adjust.CuryAdjgAmt ?? 0m);
				invoice.Status = invoice.DocBal == 0m ? ARDocStatus.Closed : ARDocStatus.Open;
				invoices.Update(invoice);
				applied += adjust.CuryAdjgAmt ?? 0m;
			}
			PXCache payments = graph.Caches[doc.GetType()];
			ARRegister payment = (ARRegister)payments.CreateCopy(doc);
			payment.Released = true;
			payment.Hold = false;
			payment.DocBal = (payment.CuryOrigDocAmt ?? 0m) - applied;
			payment.Status = payment.DocBal == 0m ? ARDocStatus.Closed : ARDocStatus.Open;
			payments.Update(payment);
			graph.Persist();
			(doc.Released, doc.Hold, doc.DocBal, doc.Status) = (true, false, payment.DocBal, payment.Status);
			onsuccess?.Invoke(doc, false);
		}
	}
}
