// Stand-in for Acumatica: SO screens SOOrderEntry and SOInvoiceEntry, and InvoiceOrderArgs.

using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.SO
{
	/// <summary>Sales Orders (SO301000).</summary>
	public class SOOrderEntry : PXGraph<SOOrderEntry, SOOrder>
	{
		public PXSelect<SOOrder,
			Where<SOOrder.orderType, Equal<Optional<SOOrder.orderType>>>> Document;

		public PXSelect<SOLine,
			Where<SOLine.orderType, Equal<Current<SOOrder.orderType>>,
				And<SOLine.orderNbr, Equal<Current<SOOrder.orderNbr>>>>> Transactions;

		/// <summary>True while the Copy Order action is creating the new order.</summary>
		public bool IsCopyOrder { get; set; }

		/// <summary>Copies <paramref name="sourceOrder"/> into a new order of the type given in <paramref name="copyFilter"/>.</summary>
		public virtual void CopyOrderProc(SOOrder sourceOrder, CopyParamFilter copyFilter)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>The arguments of invoicing one sales order.</summary>
	public class InvoiceOrderArgs
	{
		public InvoiceOrderArgs(SOOrder order)
		{
			SOOrder = order;
		}

		public SOOrder SOOrder { get; }
	}

	/// <summary>Invoices (SO303000): the AR invoice screen for invoices of sales orders.</summary>
	public class SOInvoiceEntry : ARInvoiceEntry
	{
		/// <summary>Hook called after an invoice has been created for the order in <paramref name="args"/>.</summary>
		public virtual void InvoiceCreated(ARInvoice invoice, InvoiceOrderArgs args)
		{
		}
	}
}
