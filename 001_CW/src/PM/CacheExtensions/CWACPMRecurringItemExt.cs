/*
 * Gives project recurring billing items the same stored Actual Cost field and IActualCost contract
 * as pro forma lines, enabled under the same project-module check.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.PM;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.Common.DAC.Interfaces;
using AdvancedCommission.SO.CacheExtensions;

namespace AdvancedCommission.PM.CacheExtensions
{
	public sealed class CWACPMRecurringItemExt : PXCacheExtension<PMRecurringItem>, IActualCost
	{
		public static bool IsActive()
		{
			return TALMETIAProjectModuleHelper.CanActivateExtension();
		}

		#region UsrTALMETIAActualCost
		/// <summary>
		/// Zero by default and not required on save, so rows that lack a value still persist.
		/// </summary>
		[PXDBDecimal()]
		[PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Actual Cost", Visibility = PXUIVisibility.Visible)]
		public decimal? UsrTALMETIAActualCost { get; set; }
		public abstract class usrTALMETIAActualCost : BqlType<IBqlDecimal, decimal>.Field<usrTALMETIAActualCost> { }
		#endregion

	}
}
