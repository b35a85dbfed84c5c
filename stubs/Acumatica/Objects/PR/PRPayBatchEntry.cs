// Stand-in for Acumatica: the Payroll Batches screen (PRPayBatchEntry).
using PX.Data;

namespace PX.Objects.PR
{
	public class PRPayBatchEntry : PXGraph<PRPayBatchEntry, PRBatch>
	{
		public PXSelect<PRBatch> Document;

		public PXSelect<PRBatchEmployeeExt,
			Where<PRBatchEmployeeExt.batchNbr, Equal<Current<PRBatch.batchNbr>>>> Transactions;

		public PXSelect<PREarningDetail,
			Where<PREarningDetail.batchNbr, Equal<Current<PRBatch.batchNbr>>>> EarningDetails;
	}
}
