// Stand-in for Acumatica: SO screens SOOrderEntry and SOInvoiceEntry, and InvoiceOrderArgs.

using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.SO
{
	public partial class SOOrderEntry : PXGraph<SOOrderEntry, SOOrder>
	{
		public PXSelect<SOOrder,
			Where<SOOrder.orderType, Equal<Optional<SOOrder.orderType>>>> Document;

		public PXSelect<SOLine,
			Where<SOLine.orderType, Equal<Current<SOOrder.orderType>>,
				And<SOLine.orderNbr, Equal<Current<SOOrder.orderNbr>>>>> Transactions;

		public bool IsCopyOrder { get; set; }

		public virtual void CopyOrderProc(SOOrder sourceOrder, CopyParamFilter copyFilter)
		{
			InvokeOverridable(nameof(CopyOrderProc), a => { CopyOrder((SOOrder)a[0], (CopyParamFilter)a[1]); return null; }, sourceOrder, copyFilter);
		}
	}

	public class InvoiceOrderArgs
	{
		public InvoiceOrderArgs(SOOrder order)
		{
			SOOrder = order;
		}

		public SOOrder SOOrder { get; }
	}

	public partial class SOInvoiceEntry : ARInvoiceEntry
	{
		public virtual void InvoiceCreated(ARInvoice invoice, InvoiceOrderArgs args)
		{
			InvokeOverridable(nameof(InvoiceCreated), a => null, invoice, args);
		}
	}
}
