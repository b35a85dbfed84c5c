// Stand-in for Acumatica: invoice line numbers and detail total, invoice release and ARDocumentRelease.ReleaseDoc.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;

namespace PX.Objects.AR
{
	public partial class ARInvoiceEntry
	{
		protected virtual void ARTran_LineNbr_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			e.NewValue = Transactions.Select().RowCast<ARTran>().Select(t => t.LineNbr ?? 0).DefaultIfEmpty(0).Max() + 1;
		}

		protected virtual void ARTran_RowInserted(PXCache sender, PXRowInsertedEventArgs e) => SumLines();
		protected virtual void ARTran_RowUpdated(PXCache sender, PXRowUpdatedEventArgs e) => SumLines();
		protected virtual void ARTran_RowDeleted(PXCache sender, PXRowDeletedEventArgs e) => SumLines();

		private void SumLines()
		{
			ARInvoice doc = Document.Current;
			PXEntryStatus status = doc == null ? PXEntryStatus.Notchanged : Document.Cache.GetStatus(doc);
			if (doc == null || status == PXEntryStatus.Deleted || status == PXEntryStatus.InsertedDeleted)
				return;
			decimal total = Transactions.Select().RowCast<ARTran>().Sum(t => t.CuryTranAmt ?? 0m);
			if (doc.CuryLineTotal == total)
				return;
			ARInvoice copy = (ARInvoice)Document.Cache.CreateCopy(doc);
			copy.CuryLineTotal = total;
			copy.CuryOrigDocAmt = total + (doc.CuryTaxTotal ?? 0m);
			Document.Cache.Update(copy);
		}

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
				doc.Released = row.Released;
				doc.Hold = false;
				doc.DocBal = row.DocBal;
				doc.Status = row.Status;
				onsuccess?.Invoke(doc, false);
			}
		}
	}
}
