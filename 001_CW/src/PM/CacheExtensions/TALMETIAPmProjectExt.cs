/*
 * Adds a stored Commissionable flag to projects that defaults to true; it is active only when the
 * project module helper allows it.
 */
using PX.Data;
using PX.Data.BQL;
using PX.Objects.PM;
using AdvancedCommission.Common.Utils;

namespace AdvancedCommission.PM.CacheExtensions
{
	public sealed class TALMETIAPmProjectExt : PXCacheExtension<PMProject>
	{
		public static bool IsActive()
		{
			return TALMETIAProjectModuleHelper.CanActivateExtension();
		}

		#region UsrTALMETIACommissionable

		/// <summary>
		/// Project tasks take their own Commissionable default from this field.
		/// </summary>
		[PXDBBool()]
		[PXDefault(true, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Commissionable")]
		public bool? UsrTALMETIACommissionable { get; set; }
		public abstract class usrTALMETIACommissionable : BqlType<IBqlBool, bool>.Field<usrTALMETIACommissionable>
		{
		}
		#endregion
	}
}
