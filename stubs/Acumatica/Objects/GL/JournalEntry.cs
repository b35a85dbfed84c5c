// Stand-in for Acumatica: GL screen JournalEntry (Journal Transactions): batches with numbered lines.

using PX.Data;
using PX.Objects.Common;

namespace PX.Objects.GL
{
	public class JournalEntry : PXGraph<JournalEntry, Batch>
	{
		public PXSelect<Batch,
			Where<Batch.module, Equal<Optional<Batch.module>>>> BatchModule;

		public PXSelect<GLTran,
			Where<GLTran.module, Equal<Current<Batch.module>>,
				And<GLTran.batchNbr, Equal<Current<Batch.batchNbr>>>>> GLTranModuleBatNbr;

		protected virtual void GLTran_LineNbr_FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			e.NewValue = DocumentLines.NextLineNbr(GLTranModuleBatNbr.Select().RowCast<GLTran>(), t => t.LineNbr);
		}
	}
}
