/*
 * Serves a maintenance screen for commission adjustments, which are commission records whose type
 * is the adjustment type. The Commissions view gets its rows through GetAppropriateCommissions,
 * which returns every adjustment to super-admin users and passes the rest through
 * GetUserCommissions. The cache attributes are altered so that commissionCd, not the identity
 * field, is the key. Field handlers fill Description from the reason code and Frequency from the
 * plan. A row is locked once its saved status is Paid.
 */
using AdvancedCommission.CW.DAC;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.Objects.PM;
using PX.SM;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Processors;

namespace AdvancedCommission.CW.Graphs
{
    public partial class TALMETIACommissionAdjustmentEntry : PXGraph<TALMETIACommissionAdjustmentEntry, TALMETIACommission>
    {
        #region Views
        [PXHidden, PXCheckCurrent]
        public PXSetup<TALMETIACommissionSetup> Setup;
        /// <summary>
        /// The Where clause is not what supplies the rows, because the commissions() delegate below
        /// replaces it.
        /// </summary>
        public PXSelect<TALMETIACommission,
            Where<TALMETIACommission.commissionType,
                Equal<TALMETIACommissionTypeAttribute.adjustment>>> Commissions;

        #endregion
        #region Constructors
        public TALMETIACommissionAdjustmentEntry()
        {
            // Relabels the shared cache's column headers so that every column uses adjustment
            // wording on this screen.
            ChangeRequiredColumnHeaders();
        }
        #endregion

        #region Data View Delegates

        [PXCustomizeBaseAttribute(typeof(PXUIFieldAttribute), nameof(PXUIFieldAttribute.DisplayName), "Adjustment Amount")]
        public virtual void _(Events.CacheAttached<TALMETIACommission.amountToPay> e)
        {
        }

        /// <summary>
        /// Together with the next handler, this moves the key from the identity commissionId to the
        /// commissionCd string, so records are found by their Adjustment ID.
        /// </summary>
        [PXCustomizeBaseAttribute(typeof(PXDBIdentityAttribute), nameof(PXDBIdentityAttribute.IsKey), false)]
        public virtual void _(Events.CacheAttached<TALMETIACommission.commissionId> e)
        {
        }

        [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute), nameof(PXDBStringAttribute.IsKey), true)]
        public virtual void _(Events.CacheAttached<TALMETIACommission.commissionCd> e)
        {
        }

        /// <summary>
        /// Its name matches the Commissions view, so the platform calls this delegate for that
        /// view's rows.
        /// </summary>
        public virtual IEnumerable commissions()
        {
            return GetAppropriateCommissions();
        }


        #endregion
        #region Selectors
        /// <summary>
        /// Method return adjustments in Selector. Method is used to hide default screen ID.
        /// </summary>
        public IEnumerable GetCommissionPlansForSelector()
        {
            var commissions = GetAppropriateCommissions().Cast<PXResult<TALMETIACommission>>();
            // This is the placeholder code that auto-numbering gives an unsaved record. Filtering
            // on it keeps a new, unsaved adjustment out of the lookup.
            string newNumberSymbol = AutoNumberAttribute.GetNewNumberSymbol<TALMETIACommission.commissionCd>(Commissions.Cache, null);

            return commissions.Where(x => x.GetItem<TALMETIACommission>().CommissionCd != newNumberSymbol);
        }

        #endregion
        #region Event Handlers
        protected virtual void _(Events.FieldUpdated<TALMETIACommission.status> args)
        {
            if (args.Row is TALMETIACommission comm)
            {
                if (comm.Status == TALMETIACommissionCalculationStatusAttribute.Paid)
                {
                    // Only a warning is raised, so the Paid value stays in place and the row can
                    // still be saved.
                    Commissions.Cache.RaiseExceptionHandling<TALMETIACommission.status>(args.Row, comm.Status, new PXSetPropertyException(comm, "Commission Adjustment will not be editable after it changes status to Paid. This action cannot be reversed.", PXErrorLevel.Warning));
                }
            }
        }


        protected virtual void _(Events.RowSelected<TALMETIACommission> args)
        {
            if (args.Row != null)
            {
                // This reads the saved copy from GetOriginal, not the edited row. Choosing Paid
                // therefore locks nothing until the record is saved. A new row has no original, so
                // null != Paid and it stays editable.
                var isEditable = (Commissions.Cache.GetOriginal(args.Row) as TALMETIACommission)?.Status != TALMETIACommissionCalculationStatusAttribute.Paid;
                Commissions.AllowDelete = Commissions.AllowUpdate = isEditable;
                Delete.SetEnabled(isEditable);
            }
        }

        protected virtual void _(Events.FieldUpdated<TALMETIACommission.reasonCode> args)
        {
            if (args.Row is TALMETIACommission commission)
            {
                var reasonCode = GetReasonCode(this, commission.ReasonCode);
                // An unknown or cleared reason code sets Description to null.
                commission.Description = reasonCode?.Descr;
            }
        }

        protected virtual void _(Events.FieldUpdated<TALMETIACommission.commissionPlanId> args)
        {
            if (args.Row is TALMETIACommission commission)
            {
                // This loads plans through Select and matches them in memory. When no plan
                // matches, Frequency becomes null.
                commission.Frequency = Select<TALMETIACommissionPlan>()
                    .FirstOrDefault(x => x.CommissionPlanId == commission.CommissionPlanId)?.Frequency;
            }
        }


        protected virtual void _(Events.FieldDefaulting<TALMETIACommission.commissionType> args)
        {
            if (args.Row != null)
            {
                // The type is forced to adjustment for every new row.
                args.NewValue = TALMETIACommissionTypeAttribute.Adjustment;
                args.Cancel = true; // else the field's PXDefault("C") overwrites the adjustment type
            }
        }

        #endregion

        #region Methods
        protected virtual ReasonCode GetReasonCode(PXGraph graph, string reasonCode)
        {
            // Returns the first matching reason code, or null when there is none. The graph is
            // passed in so the query runs in the caller's context.
            return SelectFrom<ReasonCode>.Where<ReasonCode.reasonCodeID.IsEqual<@P.AsString>>.View.Select(graph, reasonCode);
        }

        private IEnumerable GetAppropriateCommissions()
        {
            PXResultset<TALMETIACommission> results = SelectFrom<TALMETIACommission>.Where<TALMETIACommission.commissionType.IsEqual<TALMETIACommissionTypeAttribute.adjustment>>.View.Select(this);
            // The current user's roles decide whether all adjustments are shown or only the user's
            // own.
            IEnumerable<UsersInRoles> usersInRoles = AdministrationSecurity.GetUsersInRoles(this, this.Accessinfo.UserName);
            if (!AdministrationSecurity.UserHasSuperAdminRights(this, usersInRoles))
            {
                return GetUserCommissions(results);
            }
            else
            {
                return results;
            }
        }

        private PXResultset<TALMETIACommission> GetSalesPersonCommissions(int? salesPersonId)
        {
            // Returns adjustments for one sales person. The type and the id are passed as query
            // parameters.
            return SelectFrom<TALMETIACommission>.Where<TALMETIACommission.commissionType.IsEqual<@P.AsString>
            .And<TALMETIACommission.salesPersonId.IsEqual<@P.AsInt>>>.View.Select(this, TALMETIACommissionTypeAttribute.Adjustment, salesPersonId);
        }
        private PXResultset<TALMETIACommission> GetUserCommissions()
        {
            // Returns the adjustments that the current user created, matched by Accessinfo.UserID.
            return SelectFrom<TALMETIACommission>.Where<TALMETIACommission.commissionType.IsEqual<@P.AsString>
            .And<TALMETIACommission.createdById.IsEqual<@P.AsGuid>>>.View.Select(this, TALMETIACommissionTypeAttribute.Adjustment, this.Accessinfo.UserID);
        }

        private void ChangeRequiredColumnHeaders()
        {
            // Display names are set on the cache, so they apply to this graph only and not to
            // other screens that use TALMETIACommission.
            PXUIFieldAttribute.SetDisplayName<TALMETIACommission.commissionCd>(Commissions.Cache, "Adjustment ID");
            PXUIFieldAttribute.SetDisplayName<TALMETIACommission.status>(Commissions.Cache, "Status");
            PXUIFieldAttribute.SetDisplayName<TALMETIACommission.commissionDate>(Commissions.Cache, "Adjustment Date");
            PXUIFieldAttribute.SetDisplayName<TALMETIACommission.description>(Commissions.Cache, "Reason Code Description");
        }
        #endregion
    }
}
