// Stand-in for Acumatica: the project billing engine (PMBillEngine).
using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.PM
{
	public partial class PMBillEngine : PXGraph<PMBillEngine>
	{
		private ARInvoiceEntry invoiceEntry;
		private ProformaEntry proformaEntry;

		public ARInvoiceEntry InvoiceEntry
		{
			get
			{
				if (invoiceEntry == null)
				{
					invoiceEntry = PXGraph.CreateInstance<ARInvoiceEntry>();
				}
				return invoiceEntry;
			}
		}

		public ProformaEntry ProformaEntry
		{
			get
			{
				if (proformaEntry == null)
				{
					proformaEntry = PXGraph.CreateInstance<ProformaEntry>();
				}
				return proformaEntry;
			}
		}

		public virtual ARTran InsertTransaction(ARTran tran, string subCD, string note, Guid[] files)
		{
			return (ARTran)InvokeOverridable(nameof(InsertTransaction),
				a => InvoiceEntry.Transactions.Insert((ARTran)a[0]),
				tran, subCD, note, files);
		}

		public virtual PMProformaLine InsertTransaction(PMProject project, PMProformaLine tran, string subCD, string note, Guid[] files)
		{
			return (PMProformaLine)InvokeOverridable(nameof(InsertTransaction),
				a => InsertProformaLine((PMProject)a[0], (PMProformaLine)a[1]),
				project, tran, subCD, note, files);
		}

		private PMProformaLine InsertProformaLine(PMProject project, PMProformaLine tran)
		{
			if (tran.ProjectID == null)
			{
				tran.ProjectID = project?.ContractID;
			}
			if (tran is PMProformaProgressLine progressLine)
			{
				return ProformaEntry.ProgressiveLines.Insert(progressLine);
			}
			if (tran is PMProformaTransactLine transactLine)
			{
				return ProformaEntry.TransactionLines.Insert(transactLine);
			}
			return (PMProformaLine)ProformaEntry.Caches[tran.GetType()].Insert(tran);
		}
	}
}
