// Stand-in for Acumatica: invoice line numbers, projects and detail total, the customer's location, invoice release and ARDocumentRelease.ReleaseDoc.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Objects.Common;

namespace PX.Objects.AR
{
	public partial class ARInvoiceEntry
	{
		protected virtual void ARTran_LineNbr_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			e.NewValue = DocumentLines.NextLineNbr(Transactions.Select().RowCast<ARTran>(), t => t.LineNbr);
		}

		// a line not tied to a project gets the invoice's project or else the non-project
		protected virtual void ARTran_ProjectID_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) => e.NewValue = Document.Current?.ProjectID ?? 0;

		// choosing the customer takes the customer's default location
		protected virtual void ARInvoice_CustomerID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e) => sender.SetDefaultExt<ARInvoice.customerLocationID>(e.Row);

		protected virtual void ARTran_RowInserted(PXCache sender, PXRowInsertedEventArgs e) => SumLines();
		protected virtual void ARTran_RowUpdated(PXCache sender, PXRowUpdatedEventArgs e) => SumLines();
		protected virtual void ARTran_RowDeleted(PXCache sender, PXRowDeletedEventArgs e) => SumLines();

		private void SumLines() => DocumentLines.SumLines(Document, Transactions, t => t.CuryTranAmt, (doc, total) => doc.CuryLineTotal == total, (doc, total) =>
		{
			doc.CuryLineTotal = total;
			doc.CuryOrigDocAmt = total + (doc.CuryTaxTotal ?? 0m);
		});

		private IEnumerable ReleaseDocuments(PXAdapter adapter)
		{
			List<ARRegister> list = adapter.Get<ARInvoice>().Cast<ARRegister>().ToList();
			Save.Press();
			PXLongOperation.StartOperation(this, () => ARDocumentRelease.ReleaseDoc(list, false, null, null));
			return list;
		}
	}

	public partial class ARDocumentRelease
	{
		private static void ReleaseDocuments(List<ARRegister> list, ARMassProcessDelegate onsuccess)
		{
			foreach (ARRegister doc in list)
			{
				ARReleaseProcess graph = PXGraph.CreateInstance<ARReleaseProcess>();
				PXCache cache = graph.Caches[doc.GetType()];
				ARRegister row = (ARRegister)cache.CreateCopy(doc);
				row.Released = true;
				row.Hold = false;
				row.DocBal = row.CuryOrigDocAmt;
				row.Status = row.DocBal == 0m ? ARDocStatus.Closed : ARDocStatus.Open;
				cache.Update(row);
				graph.Persist();
				(doc.Released, doc.Hold, doc.DocBal, doc.Status) = (true, false, row.DocBal, row.Status);
				onsuccess?.Invoke(doc, false);
			}
		}
	}
}
