// Stand-in for Acumatica: AP screen APInvoiceEntry (Bills and Adjustments): line numbers and the document total.

using PX.Data;
using PX.Objects.Common;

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
			e.NewValue = DocumentLines.NextLineNbr(Transactions.Select().RowCast<APTran>(), t => t.LineNbr);
		}

		protected virtual void APTran_RowInserted(PXCache sender, PXRowInsertedEventArgs e) => SumLines();
		protected virtual void APTran_RowUpdated(PXCache sender, PXRowUpdatedEventArgs e) => SumLines();
		protected virtual void APTran_RowDeleted(PXCache sender, PXRowDeletedEventArgs e) => SumLines();

		private void SumLines() => DocumentLines.SumLines(Document, Transactions, t => t.CuryLineAmt, null, (doc, total) =>
		{
			doc.CuryDocBal = total;
			if (((APSetup)PXSelect<APSetup>.Select(this))?.RequireControlTotal != true)
				doc.CuryOrigDocAmt = total;
		});
	}
}
