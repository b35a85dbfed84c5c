/*
 * Adds salesperson commission splits to project tasks. A new task takes the commissionable flag
 * from its project and, when the flag is set, gets the customer's splits for the project's
 * location. The split grid is hidden while the task is not commissionable. On save, splits are
 * checked against setup rules and the base save runs only if the checks pass. New split
 * percentages default to what is left of 100 for the same location.
 */
using AdvancedCommission.Common.Extensions;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.Common;
using PX.Objects.PM;
using PX.Objects.SO;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.SO.CacheExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.PM.CacheExtensions;
using AdvancedCommission.CW.Validators;

namespace AdvancedCommission.PM.GraphExtensions
{
    public class TALMETIAProjectTaskEntryExt : PXGraphExtension<ProjectTaskEntry>
    {
        #region IsActive
        public static bool IsActive()
        {
            return TALMETIAProjectModuleHelper.CanActivateExtension();
        }
        #endregion IsActive

        #region Cache Attached

        #region Selects
        /// <summary>
        /// Customer of the current task's project; its NoteID is the key customer-level splits are
        /// stored under.
        /// </summary>
        public PXSetup<PX.Objects.AR.Customer, InnerJoin<PMProject, On<PMProject.customerID, Equal<PX.Objects.AR.Customer.bAccountID>>>,
            Where<PMProject.contractID, Equal<Current<PMTask.projectID>>>> TALMETIACurrentCustomer;
        /// <summary>
        /// Splits stored under the current task's NoteID, inner-joined to SalesPerson so only
        /// splits whose salesperson exists are returned.
        /// </summary>
        public PXSelectJoin<TALMETIACommissionSplit,
            InnerJoin<SalesPerson, On<SalesPerson.salesPersonID, Equal<TALMETIACommissionSplit.salesPersonId>>>,
            Where<TALMETIACommissionSplit.refNoteId, Equal<Current<PMTask.noteID>>>> TALMETIACommissionSplits;
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
        [InjectDependency]
        public ICommissionSplitValidator CommissionSplitValidator { private get; set; }
        #endregion Selects

        #region Events

        #region Persist

        [PXOverride]
        public virtual void Persist(Action baseHandler)
        {
            // A task with no splits is saved without any validation.
            if (TALMETIACommissionSplits.Any())
            {
                var commissionSplits = TALMETIACommissionSplits.SelectMain();

                // The 100 percent total check runs only when the setup flag is true; null counts
                // as false.
                if (TALMETIASetup.Current.RequireSplitTotal100.GetValueOrDefault())
                {
                    CommissionSplitValidator.ValidateDetailLineCommissionSplit(commissionSplits, TALMETIACommissionSplits.Cache);
                }

                // When this returns false the base Persist is skipped and nothing is saved.
                if (CommissionSplitValidator.ValidateSelectedDefaultValue(commissionSplits, TALMETIACommissionSplits.Cache))
                {
                    baseHandler();
                }
            }
            else
            {
                baseHandler();
            }
        }

        #endregion

        #region PMLine Events

        /// <summary>
        /// Makes the Salesperson Commission Split disabled when the related transaction is not commissionable with Project transactions.
        /// </summary> 
        protected virtual void _(Events.RowSelected<PMTask> args)
        {
            var usrTALMETIACommissionable = args.Row?.GetExtension<TALMETIAPmTaskExt>()?.UsrTALMETIACommissionable ?? false;
            // A missing row, missing extension or null flag all count as not commissionable.
            TALMETIACommissionSplits.Cache.AllowSelect = usrTALMETIACommissionable;
        }

        #endregion PMLine Events

        #region PMTask Events   
        protected virtual void _(Events.RowInserted<PMTask> args)
        {
            var row = args.Row;

            if (row != null)
            {
                // Making the new row current lets Current<PMTask.projectID> in
                // TALMETIACurrentCustomer and cache.Current in SetCommissionableValue resolve to
                // this task.
                Base.Task.Current = row;
                var project = GetProject(row);
                if (SetCommissionableValue(args.Cache, project))
                {
                    var customerNoteId = TALMETIACurrentCustomer.Current?.NoteID;

                    // Splits are matched in memory to the customer's NoteID and the project's
                    // location, then have their identity fields cleared so InsertAll adds new
                    // records.
                    var copy = Base.Select<TALMETIACommissionSplit>().Where(split =>
                  split.RefNoteId == customerNoteId && split.LocationID == project.LocationID
                  ).ToList();
                    foreach (var split in copy)
                    {
                        split.Tstamp = null;
                        split.NoteId = null;
                        split.CommissionSplitId = null;
                    }
                    TALMETIACommissionSplits.Cache.InsertAll(copy);
                }
            }
        }
        #endregion  PMTask Events

        #region TALMETIAPmTaskExt Events
        protected virtual void _(Events.FieldUpdated<PMTask, TALMETIAPmTaskExt.usrTALMETIACommissionable> args)
        {
            // Drops stored query results so the split view is read again after the commissionable
            // flag changes.
            TALMETIACommissionSplits.Cache.ClearQueryCache(); // Clear() dropped the deletions TALMETIACleanCommissionSplitOnTask had just made
        }

        #endregion     

        /// <summary>
        /// A missing project or extension yields false. SetValueExt raises field events, including
        /// the FieldUpdated handler above, and the returned flag tells RowInserted whether to copy
        /// splits.
        /// </summary>
        static bool SetCommissionableValue(PXCache cache, IBqlTable project)
        {
            bool commissionable = project?.GetExtension<TALMETIAPmProjectExt>()?.UsrTALMETIACommissionable ?? false;
            cache.SetValueExt<TALMETIAPmTaskExt.usrTALMETIACommissionable>(cache.Current,
                  commissionable);
            return commissionable;
        }

        public virtual void _(Events.FieldDefaulting<TALMETIACommissionSplit.splitPercentage> args)
        {
            // Fills in the percentage still free at the new split's location, but only when setup
            // requires splits to total 100.
            const int total = 100;

            var requireSplitTotal = TALMETIASetup.Current.RequireSplitTotal100;
            if (requireSplitTotal != true)
            {
                return;
            }

            var row = args.Row as TALMETIACommissionSplit;

            if (row == null)
            {
                return;
            }

            // Example: splits at the same location of 60 and 25 leave 15; if they already total
            // 110, the negative remainder is clamped to 0.
            var remaining = total - TALMETIACommissionSplits.SelectMain().Where(x => x.LocationID == row.LocationID).Sum(s => s.SplitPercentage);
            remaining = remaining > 0 ? remaining : 0;
            args.NewValue = remaining;
        }
        #endregion Events        

        #endregion Cache Attached
        #region Helpers

        PMProject GetProject(PMTask task)
        {
            // The project is looked up by contract ID, which holds the task's ProjectID.
            return
            new PXSelect<PMProject, Where<PMProject.contractID,
            Equal<Required<PMProject.contractID>>>>(Base)
            .Select(task.ProjectID);
        }

        PX.Objects.AR.Customer GetCustomer(PMTask task)
        {
            return
            new PXSelect<PX.Objects.AR.Customer, Where<PX.Objects.AR.Customer.bAccountID,
            Equal<Required<PX.Objects.AR.Customer.bAccountID>>>>(Base)
            .Select(task.CustomerID);
        }

        #endregion

    }
}
