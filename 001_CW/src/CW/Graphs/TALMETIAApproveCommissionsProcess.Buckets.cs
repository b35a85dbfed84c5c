using PX.Data;
using PX.Objects.AR;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Graphs
{
	public partial class TALMETIAApproveCommissionsProcess
	{
		/// <summary>
		/// A commission of a quota bucket (no invoice of its own) is accrued when every invoice of the salesperson's plan buckets is closed, approved otherwise.
		/// </summary>
		private TALMETIACommission UpdateBucketCommission(TALMETIACommission commission)
		{
			PXResultset<TALMETIACommissionPlanBucket> buckets = GetBuckets(commission);
			bool areAllInvoicesClosed = buckets.Count > 0;

			foreach (PXResult<TALMETIACommissionPlanBucket> bucket in buckets)
			{
				if (bucket.GetItem<ARInvoice>()?.Status != ARDocStatus.Closed)
				{
					areAllInvoicesClosed = false;
				}
			}

			return areAllInvoicesClosed ? SetAccruedCommissionStatus(commission) : SetApprovedCommissionStatus(commission);
		}
	}
}
