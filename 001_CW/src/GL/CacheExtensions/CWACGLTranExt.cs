/*
 * Adds an unbound integer commission ID to general ledger transaction rows, so it is never stored
 * in the database; the extension is always active.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.GL;

namespace AdvancedCommission.GL.CacheExtensions
{
	public sealed class CWACGLTranExt : PXCacheExtension<GLTran>
	{
		public static bool IsActive()
		{
			return true;
		}

		#region CommissionID

		[PXInt()]
		public int? UsrTALMETIACommissionID { get; set; }

		public abstract class usrTALMETIACommissionID : BqlType<IBqlInt, int>.Field<usrTALMETIACommissionID>
		{
		}
		#endregion
	}
}
