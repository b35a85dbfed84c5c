/*
 * Adds a stored Commissionable flag and an unbound Selected flag to project tasks; both are active
 * only under the project-module check.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.PM;
using AdvancedCommission.PM.Descriptor.Attributes;
using AdvancedCommission.Common.Utils;

namespace AdvancedCommission.PM.CacheExtensions
{
	public sealed class TALMETIAPmTaskExt : PXCacheExtension<PMTask>
	{
		public static bool IsActive()
		{
			return TALMETIAProjectModuleHelper.CanActivateExtension();
		}

		#region UsrTALMETIACommissionable

		/// <summary>
		/// A new task takes the current project's Commissionable value through PXDefault, and
		/// TALMETIACleanCommissionSplitOnTask deletes the task's commission splits whenever this
		/// value changes.
		/// </summary>
		[PXDBBool()]
		[TALMETIACleanCommissionSplitOnTask()]
		[PXUIField(DisplayName = "Commissionable")]
		[PXDefault(typeof(TALMETIAPmProjectExt.usrTALMETIACommissionable), PersistingCheck = PXPersistingCheck.Nothing)]
		public bool? UsrTALMETIACommissionable { get; set; }
		public abstract class usrTALMETIACommissionable : BqlType<IBqlBool, bool>.Field<usrTALMETIACommissionable>
		{
		}
		#endregion

		#region Mass Add Compatibility

		/// <summary>
		/// This is unbound and false on each new row, so selections are never saved.
		/// </summary>
		[PXBool()]
		[PXUnboundDefault(false)]
		[PXUIField(DisplayName = "TALMETIASelected")]
		public bool? Selected { get; set; }
		public abstract class selected : BqlType<IBqlBool, bool>.Field<selected>
		{
		}

		#endregion

	}
}
