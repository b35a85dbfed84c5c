/*
 * Adds a stored Superadmin flag to security roles that defaults to false and has no required-value
 * check on save; the extension is always active.
 */
using PX.Data;
using PX.Data.BQL;
using PX.SM;

namespace AdvancedCommission.GL.CacheExtensions
{
	public sealed class TALMETIARolesExt : PXCacheExtension<Roles>
	{
		public static bool IsActive()
		{
			return true;
		}

		#region UsrTALMETIACommissionAdmin
		/// <summary>
		/// PXDBBool makes this a database column, so the roles table must carry a matching field.
		/// </summary>
		[PXDBBool()]
		[PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
		[PXUIField(DisplayName = "Superadmin")]
		public bool? UsrTALMETIACommissionAdmin { get; set; }
		public abstract class usrTALMETIACommissionAdmin : BqlType<IBqlBool, bool>.Field<usrTALMETIACommissionAdmin> { }
		#endregion


	}
}
