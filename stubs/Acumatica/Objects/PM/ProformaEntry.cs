// Stand-in for Acumatica: the Pro Forma Invoices screen (ProformaEntry).
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.PM
{
	public partial class ProformaEntry : PXGraph<ProformaEntry, PMProforma>
	{
		public PXSelect<PMProforma> Document;

		public PXSelect<PMProformaProgressLine,
			Where<PMProformaProgressLine.refNbr, Equal<Current<PMProforma.refNbr>>,
				And<PMProformaLine.type, Equal<PMProformaLineType.progressive>>>> ProgressiveLines;

		public PXSelect<PMProformaTransactLine,
			Where<PMProformaTransactLine.refNbr, Equal<Current<PMProforma.refNbr>>,
				And<PMProformaLine.type, Equal<PMProformaLineType.transaction>>>> TransactionLines;

		public virtual ARTran InsertTransaction(ARInvoiceEntry invoiceEntry, PMProformaLine line, int mult)
		{
			return (ARTran)InvokeOverridable(nameof(InsertTransaction),
				a => InsertARTran((ARInvoiceEntry)a[0], (PMProformaLine)a[1], (int)a[2]),
				invoiceEntry, line, mult);
		}

		private ARTran InsertARTran(ARInvoiceEntry invoiceEntry, PMProformaLine line, int mult)
		{
			ARTran tran = new ARTran
			{
				ProjectID = line.ProjectID,
				TaskID = line.TaskID,
				InventoryID = line.InventoryID,
				TranDesc = line.Description,
				Qty = line.Qty * mult,
				UnitPrice = line.UnitPrice,
				ExtPrice = line.LineTotal * mult,
				CuryTranAmt = line.LineTotal * mult,
				TranAmt = line.LineTotal * mult
			};
			tran = invoiceEntry.Transactions.Insert(tran);
			if (tran != null)
			{
				line.ARInvoiceLineNbr = tran.LineNbr;
				PXCache cache = Caches[line.GetType()];
				if (cache.Locate(line) != null)
				{
					cache.Update(line);
				}
			}
			return tran;
		}
	}
}
