// Stand-in for Acumatica: AP screen APInvoiceEntry (Bills and Adjustments): line numbers and the document total.

using System.Linq;
using PX.Data;

namespace PX.Objects.AP
{
	public class APInvoiceEntry : PXGraph<APInvoiceEntry, APInvoice>
	{
		public PXSelect<APInvoice> Document;

		public PXSelect<APTran,
			Where<APTran.tranType, Equal<Current<APInvoice.docType>>,
				And<APTran.refNbr, Equal<Current<APInvoice.refNbr>>>>> Transactions;

		protected virtual void APTran_LineNbr_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			e.NewValue = Transactions.Select().RowCast<APTran>().Select(t => t.LineNbr ?? 0).DefaultIfEmpty(0).Max() + 1;
		}

		protected virtual void APTran_RowInserted(PXCache sender, PXRowInsertedEventArgs e) => SumLines();
		protected virtual void APTran_RowUpdated(PXCache sender, PXRowUpdatedEventArgs e) => SumLines();
		protected virtual void APTran_RowDeleted(PXCache sender, PXRowDeletedEventArgs e) => SumLines();

		private void SumLines()
		{
			APInvoice doc = Document.Current;
			PXEntryStatus status = doc == null ? PXEntryStatus.Notchanged : Document.Cache.GetStatus(doc);
			if (doc == null || status == PXEntryStatus.Deleted || status == PXEntryStatus.InsertedDeleted)
				return;
			decimal total = Transactions.Select().RowCast<APTran>().Sum(t => t.CuryLineAmt ?? 0m);
			APInvoice copy = (APInvoice)Document.Cache.CreateCopy(doc);
			copy.CuryDocBal = total;
			if (((APSetup)PXSelect<APSetup>.Select(this))?.RequireControlTotal != true)
				copy.CuryOrigDocAmt = total;
			Document.Cache.Update(copy);
		}
	}
}
