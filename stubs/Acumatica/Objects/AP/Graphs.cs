// Stand-in for Acumatica: AP screen APInvoiceEntry (Bills and Adjustments).

using PX.Data;

namespace PX.Objects.AP
{
	public class APInvoiceEntry : PXGraph<APInvoiceEntry, APInvoice>
	{
		public PXSelect<APInvoice> Document;

		public PXSelect<APTran,
			Where<APTran.tranType, Equal<Current<APInvoice.docType>>,
				And<APTran.refNbr, Equal<Current<APInvoice.refNbr>>>>> Transactions;
	}
}
