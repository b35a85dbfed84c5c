// Stand-in for Acumatica: GL screen JournalEntry (Journal Transactions).

using PX.Data;

namespace PX.Objects.GL
{
	public class JournalEntry : PXGraph<JournalEntry, Batch>
	{
		public PXSelect<Batch,
			Where<Batch.module, Equal<Optional<Batch.module>>>> BatchModule;

		public PXSelect<GLTran,
			Where<GLTran.module, Equal<Current<Batch.module>>,
				And<GLTran.batchNbr, Equal<Current<Batch.batchNbr>>>>> GLTranModuleBatNbr;
	}
}
