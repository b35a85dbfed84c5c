/*
 * Adds commission splits to the customer screen. Splits are linked to the customer through its
 * note ID. Saving runs the injected validator and calls the base save only when validation passes.
 * After the base save, any split still missing a location gets its default location and is written
 * straight to the database. A split's default percentage is what is left of 100 among the other
 * splits on the same location. The default is recalculated whenever a split's location changes.
 */
using System.Collections.Generic;
namespace AdvancedCommission.AR.GraphExtensions
{
    using System.Linq;
    using AdvancedCommission.CW.DAC;
    using AdvancedCommission.CW.Validators.Interfaces;
    using PX.Common;
    using PX.Data;
    using PX.Data.BQL.Fluent;
    using PX.Objects.AR;
    using PX.Objects.Common;
    using PX.Objects.CR;
    using PX.Objects.EP;
    using SO;

    /// <summary>
    /// Amend Customer record to include Commission Split recording.
    /// </summary>
    public class TALMETIACustomerMaintExt : PXGraphExtension<CustomerMaint>
    {
        #region Events

        public delegate void PersistDelegate();

        [InjectDependency]
        public ICommissionSplitValidator CommissionSplitValidator { private get; set; }

        #region Commission Split Selection
        /// <summary>
        /// The inner join means a split is listed only if its salesperson record exists.
        /// </summary>
        public PXSelectJoin<TALMETIACommissionSplit,
           InnerJoin<SalesPerson,
               On<SalesPerson.salesPersonID, Equal<TALMETIACommissionSplit.salesPersonId>>>,
           Where<TALMETIACommissionSplit.refNoteId, Equal<Current<Customer.noteID>>>> TALMETIACommissionSplits;
        #endregion

        #region Setup Selection
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
        #endregion

        #region Is Active
        public static bool IsActive()
        {
            return true;
        }
        #endregion

        #region Persist

        [PXOverride]
        public virtual void Persist(PersistDelegate baseHandler)
        {
            if (TALMETIACommissionSplits.Any())
            {
                TALMETIACommissionSplit[] currentCommissionSplits = this.TALMETIACommissionSplits.SelectMain();

                // The full-total check runs only when setup requires splits to total 100; the
                // default-value check below runs either way.
                if (TALMETIASetup.Current.RequireSplitTotal100.GetValueOrDefault())
                {
                    this.CommissionSplitValidator.ValidateDetailLineCommissionSplit(currentCommissionSplits, this.TALMETIACommissionSplits.Cache);
                }
              // When this returns false, neither the base save nor the location fill runs, so
              // nothing is persisted.
              if (this.CommissionSplitValidator.ValidateSelectedDefaultValue(currentCommissionSplits,this.TALMETIACommissionSplits.Cache))
              {
                    baseHandler();
                    // Filling runs after the base save because location defaulting is cancelled
                    // while the account still has a negative, unsaved ID.
                    this.FillSplitEmptyLocations();
                }
            }
            else
            {
                baseHandler();
                this.FillSplitEmptyLocations();
            }
        }
        #endregion

        #region Location fields events
        /// <summary>
        /// A new account has a negative ID until it is saved. Cancelling the default keeps the
        /// location null, and FillSplitEmptyLocations fills it after the save.
        /// </summary>
        protected void _(Events.FieldDefaulting<TALMETIACommissionSplit.locationID> args)
        {
            if (args.NewValue == null)
            {
                if (Base.BAccount.Current.BAccountID < 0)
                {
                    args.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Example: if other splits on the same location hold 30 and 50, the default is 20. If they
        /// hold 120, the result would be -20, so 0 is used instead. With no other splits, the sum
        /// is 0 and the default is 100.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIACommissionSplit.splitPercentage> args)
        {
            const int common100Percent = 100;
            if (TALMETIASetup.Current.RequireSplitTotal100 != true)
            {
                return;
            }

            if (args.Row is TALMETIACommissionSplit row)
            {
                decimal? availablePercentage = common100Percent;

                // calculate available percentage
                decimal? takenPercentage = this.TALMETIACommissionSplits.SelectMain().Where(x => (x.LocationID == row.LocationID) && (x.CommissionSplitId != row.CommissionSplitId)).Select(s => s.SplitPercentage).Sum();
                availablePercentage -= takenPercentage;
                if (availablePercentage > 0)
                {
                    args.NewValue = availablePercentage;
                }
                else
                {
                    args.NewValue = 0m;
                }
            }
        }

        public virtual void _(Events.FieldUpdated<TALMETIACommissionSplit.locationID> args)
        {
            if (args.Row == null) return;
            // The available percentage depends on the location, so changing the location
            // recalculates it.
            args.Cache.SetDefaultExt<TALMETIACommissionSplit.splitPercentage>(args.Row);
        }
        #endregion
        #endregion

        #region Private methods
        private void FillSplitEmptyLocations()
        {

            // A separate cache on the same graph is used to write each updated row at once with
            // PersistUpdated, outside the graph's own Save.
            PXCache<TALMETIACommissionSplit> talmetiaChangedSplits = new PXCache<TALMETIACommissionSplit>(this.Base);
            foreach (TALMETIACommissionSplit row in this.TALMETIACommissionSplits.Select().RowCast<TALMETIACommissionSplit>().Where(x => !x.LocationID.HasValue))
            {
                decimal? splitPercentage = row.SplitPercentage; // the location's FieldUpdated re-defaults the percentage
                this.TALMETIACommissionSplits.Cache.SetDefaultExt<TALMETIACommissionSplit.locationID>(row);
                row.SplitPercentage = splitPercentage;

                // Update stores a cached copy of the row. Setting the saved percentage on the
                // located copy makes PersistUpdated write the original value.
                talmetiaChangedSplits.Update(row);
                ((TALMETIACommissionSplit)talmetiaChangedSplits.Locate(row)).SplitPercentage = splitPercentage;
                talmetiaChangedSplits.PersistUpdated(row);

            }
        }
        #endregion
    }
}
