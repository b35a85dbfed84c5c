/*
 * Maintains the commission setup record, its per-status GL settings and a roles list. When GL
 * integration is on, the default GL account and subaccount become required, and at least one
 * status must be allowed before saving. After each save, cached data is reset so other screens
 * read the new setup.
 */
using PX.Caching;
using PX.Data;
using PX.Data.EP;
using PX.SM;
using System.Linq;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Graphs
{
	public class TALMETIACommissionSetupMaint : PXGraph<TALMETIACommissionSetupMaint>
	{
		public PXSelect<TALMETIACommissionSetup> Setup;

		public PXSave<TALMETIACommissionSetup> Save;
		public PXCancel<TALMETIACommissionSetup> Cancel;

		public PXSelect<TALMETIACommissionStatusGLSetup> GLCommissionStatusSetup;

		public PXSelect<Roles> AccessRights;

		/// <summary>
		/// Only relabels the role name column on this screen.
		/// </summary>
		[PXCustomizeBaseAttribute(typeof(PXUIFieldAttribute), nameof(PXUIFieldAttribute.DisplayName), "Roles")]
		public virtual void _(Events.CacheAttached<Roles.rolename> e) { }

		protected virtual void _(Events.RowSelected<TALMETIACommissionSetup> args)
		{
			if (args.Row == null)
				return;

			bool enableGLIntegration = args.Row.EnableGLIntegration ?? false;

			// Hides the status grid while GL integration is off. A null flag counts as off.
			GLCommissionStatusSetup.AllowSelect = enableGLIntegration;

			// The persisting check, not just the required mark in the UI, is what makes a blank
			// account or subaccount fail on save.
			PXPersistingCheck persistingCheck = enableGLIntegration ? PXPersistingCheck.NullOrBlank : PXPersistingCheck.Nothing;
			PXUIFieldAttribute.SetRequired<TALMETIACommissionSetup.defaultGLAccount>(args.Cache, enableGLIntegration);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionSetup.defaultGLAccount>(args.Cache, args.Row, persistingCheck);
			PXUIFieldAttribute.SetRequired<TALMETIACommissionSetup.defaultGLSubID>(args.Cache, enableGLIntegration);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionSetup.defaultGLSubID>(args.Cache, args.Row, persistingCheck);
		}

		protected virtual void _(Events.RowPersisting<TALMETIACommissionSetup> args)
		{
			if (args.Row == null)
				return;

			bool? enableGLIntegration = args.Row.EnableGLIntegration;
			if (enableGLIntegration == true)
			{
				var commissionStatuses = GLCommissionStatusSetup.Select()
					.RowCast<TALMETIACommissionStatusGLSetup>();
				// Only the Allowed flag is checked, so the save also fails when there are no
				// status rows at all.
				TALMETIACommissionStatusGLSetup allowedStatus = commissionStatuses.FirstOrDefault(row => row.Allowed == true);
				if (allowedStatus == null)
					throw new PXException("You need allow at least onen commission status for the GL Integration.");
			}
		}

		protected virtual void _(Events.RowPersisted<TALMETIACommissionSetup> args)
		{
			// Drops cached slot data and page caches so that graphs and pages that loaded the old
			// setup reload it.
			PXDatabase.ResetSlots();
			PageCacheControl.InvalidateCache();
		}

		[InjectDependency]
		protected ICacheControl<PageCache> PageCacheControl { get; set; }
	}
}
