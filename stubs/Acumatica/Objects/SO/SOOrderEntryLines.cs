// Stand-in for Acumatica: order line numbers, projects and detail total, the customer's location and salesperson, Copy Order, and invoicing an order (SOInvoiceEntry.InvoiceOrder).
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.Common;

namespace PX.Objects.SO
{
	public partial class SOOrderEntry
	{
		protected virtual void SOLine_LineNbr_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			e.NewValue = DocumentLines.NextLineNbr(Transactions.Select().RowCast<SOLine>(), t => t.LineNbr);
		}

		// a line not tied to a project gets the order's project or else the non-project
		protected virtual void SOLine_ProjectID_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e) => e.NewValue = Document.Current?.ProjectID ?? 0;

		// choosing the customer takes the customer's default location and salesperson
		protected virtual void SOOrder_CustomerID_FieldUpdated(PXCache sender, PXFieldUpdatedEventArgs e)
		{
			sender.SetDefaultExt<SOOrder.customerLocationID>(e.Row);
			sender.SetDefaultExt<SOOrder.salesPersonID>(e.Row);
		}

		protected virtual void SOLine_RowInserted(PXCache sender, PXRowInsertedEventArgs e) => SumLines();
		protected virtual void SOLine_RowUpdated(PXCache sender, PXRowUpdatedEventArgs e) => SumLines();
		protected virtual void SOLine_RowDeleted(PXCache sender, PXRowDeletedEventArgs e) => SumLines();

		private void SumLines() => DocumentLines.SumLines(Document, Transactions, t => t.CuryLineAmt, (order, total) => order.CuryLineTotal == total, (order, total) => order.CuryLineTotal = total);

		private void CopyOrder(SOOrder source, CopyParamFilter filter)
		{
			List<SOLine> lines = PXSelect<SOLine, Where<SOLine.orderType, Equal<Required<SOLine.orderType>>, And<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>>
				.Select(this, source.OrderType, source.OrderNbr).RowCast<SOLine>().Select(l => (SOLine)Transactions.Cache.CreateCopy(l)).ToList();
			SOOrder order = (SOOrder)Document.Cache.CreateCopy(source);
			Clear();
			IsCopyOrder = true;
			try
			{
				order.OrderType = filter.OrderType ?? source.OrderType;
				order.OrderNbr = filter.OrderNbr;
				order.Behavior = null;
				order.NoteID = null;
				order.CuryLineTotal = 0m;
				Document.Current = Document.Insert(order);
				foreach (SOLine line in lines)
				{
					line.OrigOrderType = line.OrderType;
					line.OrigOrderNbr = line.OrderNbr;
					line.OrigLineNbr = line.LineNbr;
					line.OrderType = null;
					line.OrderNbr = null;
					line.Behavior = null;
					line.NoteID = null;
					Transactions.Insert(line);
				}
			}
			finally
			{
				IsCopyOrder = false;
			}
		}
	}

	public partial class SOInvoiceEntry
	{
		public virtual void InvoiceOrder(InvoiceOrderArgs args)
		{
			SOOrder order = args.SOOrder;
			ARInvoice invoice = (ARInvoice)Document.Cache.CreateCopy(Document.Current ?? new ARInvoice { DocType = ARDocType.Invoice });
			invoice.CustomerID = order.CustomerID;
			invoice.CustomerLocationID = order.CustomerLocationID;
			invoice.ProjectID = order.ProjectID;
			invoice = Document.Current = Document.Current == null ? Document.Insert(invoice) : Document.Update(invoice);
			InvoiceCreated(invoice, args);
			foreach (SOLine line in PXSelect<SOLine, Where<SOLine.orderType, Equal<Required<SOLine.orderType>>, And<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>>>>
				.Select(this, order.OrderType, order.OrderNbr).RowCast<SOLine>())
			{
				Transactions.Insert(new ARTran
				{
					SOOrderType = line.OrderType,
					SOOrderNbr = line.OrderNbr,
					SOOrderLineNbr = line.LineNbr,
					InventoryID = line.InventoryID,
					ProjectID = line.ProjectID,
					TaskID = line.TaskID,
					TranDesc = line.TranDesc,
					Qty = line.OrderQty,
					UnitPrice = line.UnitPrice,
					CuryTranAmt = line.CuryLineAmt,
					TranAmt = line.LineAmt
				});
			}
		}
	}
}
