// Stand-in for Acumatica: a project billing run (PMBillEngine.Bill: a pro forma line or an AR line per recurring item)
// and the pro forma release (ProformaEntry.ReleaseDocument: an AR invoice line per pro forma line).
using System;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.Common;

namespace PX.Objects.PM
{
	public partial class PMBillEngine
	{
		public virtual void Bill(int? projectID, DateTime? invoiceDate)
		{
			PMProject project = PXSelect<PMProject, Where<PMProject.contractID, Equal<Required<PMProject.contractID>>>>.Select(this, projectID);
			var items = PXSelect<PMRecurringItem, Where<PMRecurringItem.projectID, Equal<Required<PMRecurringItem.projectID>>>>.Select(this, projectID).RowCast<PMRecurringItem>().ToList();
			if (project.CreateProforma == true)
			{
				ProformaEntry.Document.Insert(new PMProforma { RefNbr = ProjectBilling.NextNumber<PMProforma>(this, "PF"), ProjectID = projectID });
				foreach (PMRecurringItem item in items)
					InsertTransaction(project, new PMProformaTransactLine { TaskID = item.TaskID, InventoryID = item.InventoryID, Description = item.Description, Qty = 1m, UnitPrice = item.Amount, LineTotal = item.Amount }, null, null, null);
				ProformaEntry.Save.Press();
				return;
			}
			InvoiceEntry.Document.Insert(ProjectBilling.NewInvoice(this, project, invoiceDate));
			foreach (PMRecurringItem item in items)
				InsertTransaction(new ARTran { ProjectID = projectID, TaskID = item.TaskID, InventoryID = item.InventoryID, TranDesc = item.Description, Qty = 1m, UnitPrice = item.Amount, CuryTranAmt = item.Amount, TranAmt = item.Amount }, null, null, null);
			InvoiceEntry.Save.Press();
		}
	}

	public static class PMProformaLineType
	{
		public class progressive : PX.Data.BQL.BqlString.Constant<progressive> { public progressive() : base("P") { } }
		public class transaction : PX.Data.BQL.BqlString.Constant<transaction> { public transaction() : base("T") { } }
	}

	public partial class ProformaEntry
	{
		protected virtual void PMProformaProgressLine_RowInserting(PXCache sender, PXRowInsertingEventArgs e) => NumberLine((PMProformaLine)e.Row, "P");
		protected virtual void PMProformaTransactLine_RowInserting(PXCache sender, PXRowInsertingEventArgs e) => NumberLine((PMProformaLine)e.Row, "T");

		private void NumberLine(PMProformaLine line, string type)
		{
			line.Type = type;
			line.RefNbr = line.RefNbr ?? Document.Current?.RefNbr;
			if (line.LineNbr == null)
				line.LineNbr = DocumentLines.NextLineNbr(ProgressiveLines.Select().RowCast<PMProformaLine>().Concat(TransactionLines.Select().RowCast<PMProformaLine>()), l => l.LineNbr);
		}

		public virtual void ReleaseDocument(PMProforma doc)
		{
			Document.Current = doc;
			PMProject project = PXSelect<PMProject, Where<PMProject.contractID, Equal<Required<PMProject.contractID>>>>.Select(this, doc.ProjectID);
			ARInvoiceEntry invoiceEntry = PXGraph.CreateInstance<ARInvoiceEntry>();
			invoiceEntry.Document.Insert(ProjectBilling.NewInvoice(this, project, Accessinfo?.BusinessDate));
			foreach (PMProformaLine line in ProgressiveLines.Select().RowCast<PMProformaLine>().Concat(TransactionLines.Select().RowCast<PMProformaLine>()).ToList())
				InsertTransaction(invoiceEntry, line, 1);
			invoiceEntry.Save.Press();
			Save.Press();
		}
	}

	internal static class ProjectBilling
	{
		internal static ARInvoice NewInvoice(PXGraph graph, PMProject project, DateTime? date) => new ARInvoice
		{
			DocType = ARDocType.Invoice, RefNbr = NextNumber<ARInvoice>(graph, "AR"), DocDate = date,
			CustomerID = project.CustomerID, CustomerLocationID = project.LocationID, ProjectID = project.ContractID
		};

		internal static string NextNumber<T>(PXGraph graph, string prefix) where T : class, IBqlTable, new() =>
			prefix + (new PXSelect<T>(graph).Select().Count + 1).ToString("D6");
	}
}
