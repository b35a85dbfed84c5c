/*
 * Adds an unbound integer commission ID to payroll earning detail rows, so it is never stored in
 * the database; the extension is always active.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.PR;

namespace AdvancedCommission.PR.CacheExtensions
{
	public sealed class CWACPREarningDetailExt : PXCacheExtension<PREarningDetail>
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
