/*
 * Keeps commission records consistent when journal batches or lines are deleted in the journal
 * entry graph. Deleting a batch clears the GL batch number and line number on every commission
 * that references that batch. Deleting a line clears them only on the first commission in that
 * batch whose line number matches. Cleared records go through the TALMETIACommissions view, so the
 * change is persisted when the graph saves.
 */
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.GL;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.GL.GraphExtensions
{
	public class TALMETIAJournalEntryExt : PXGraphExtension<JournalEntry>
	{
		public SelectFrom<TALMETIACommission>.View TALMETIACommissions;

		public static bool IsActive()
		{
			return true;
		}

		#region Events

		protected virtual void _(Events.RowDeleted<Batch> args)
		{
			foreach (TALMETIACommission commission in GetRelatedCommissions(args.Row.BatchNbr))
			{
				ClearReferencesAndUpdateCache(commission);
			}
		}

		protected virtual void _(Events.RowDeleted<GLTran> args)
		{

			TALMETIACommission commission = GetRelatedCommissions(args.Row.BatchNbr)?.FirstOrDefault(row => row.GLTranLineNbr== args.Row.LineNbr);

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
				.Where<TALMETIACommission.glBatchNbr.IsEqual<P.AsString>>
				.View
				.Select(this.Base, batchNbr)
				.RowCast<TALMETIACommission>()
				.ToList();
		}

		private void ClearReferencesAndUpdateCache(TALMETIACommission commission)
		{
			// Records that are already cleared are skipped, so they are not needlessly marked as
			// modified in the cache.
			if (commission.GLBatchNbr != null || commission.GLTranLineNbr != null)
			{
				commission.GLBatchNbr = null;
				commission.GLTranLineNbr = null;
				TALMETIACommissions.Update(commission);
			}
		}

		#endregion

		#endregion
	}
}
