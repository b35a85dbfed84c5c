/*
 * Keeps commission records consistent when payroll batches or earning details are deleted in the
 * pay batch graph. Deleting a batch clears the payroll batch number and earning detail ID on every
 * commission that references that batch. Deleting an earning detail clears them only on the first
 * commission in its batch whose earning detail ID equals the detail's RecordID. Changes go through
 * the TALMETIACommissions view and are persisted when the graph saves.
 */
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.PR;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.PR.GraphExtensions
{
	public class CWACPRPayBatchEntryExt : PXGraphExtension<PRPayBatchEntry>
	{
		public SelectFrom<TALMETIACommission>.View TALMETIACommissions;

		public static bool IsActive()
		{
			return true;
		}

		#region Events

		protected virtual void _(Events.RowDeleted<PRBatch> args)
		{
			foreach (TALMETIACommission commission in GetRelatedCommissions(args.Row.BatchNbr))
			{
				ClearReferencesAndUpdateCache(commission);
			}
		}

		protected virtual void _(Events.RowDeleted<PREarningDetail> args)
		{

			TALMETIACommission commission = GetRelatedCommissions(args.Row.BatchNbr)?.FirstOrDefault(row => row.PayrollEarningDetailID == args.Row.RecordID);

			if (commission != null)
			{
				ClearReferencesAndUpdateCache(commission);
			}
		}
		#endregion

		#region Methods
		#region MethodHelpers

		private List<TALMETIACommission> GetRelatedCommissions(string batchNbr)
		{
			return SelectFrom<TALMETIACommission>
				.Where<TALMETIACommission.payrollBatchNbr.IsEqual<P.AsString>>
				.View
				.Select(this.Base, batchNbr)
				.RowCast<TALMETIACommission>()
				.ToList();
		}

		private void ClearReferencesAndUpdateCache(TALMETIACommission commission)
		{
			// Records that are already cleared are left alone, so they are not marked as modified.
			if (commission.PayrollBatchNbr != null || commission.PayrollEarningDetailID != null)
			{
				commission.PayrollBatchNbr = null;
				commission.PayrollEarningDetailID = null;
				TALMETIACommissions.Update(commission);
			}
		}

		#endregion

		#endregion
	}
}
