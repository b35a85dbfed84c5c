/*
 * Copies default salesperson commission splits from a customer, keyed by the customer's NoteID,
 * onto a document or detail line, keyed by that record's NoteID, and lets the user reset or revert
 * them. InitCommissionSplitInitializer must run first, because every other member reads the graph,
 * view names, callback and location field name it stores. The Init...Handler methods attach one
 * shared FieldUpdated handler to the primary view; when any detail line already has splits, it
 * asks the user and calls the stored callback on Yes. InitCommissionSplits filters the source
 * splits by location, deletes the target's splits and inserts fresh copies. RevertCommissionSplits
 * drops the current line's cached splits and either re-runs insert logic for a new line or
 * restores each saved row's original.
 */
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.SO.CacheExtensions;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.PM;
using PX.Objects.SO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Validators
{
    public class CommissionSplitInitializer : ICommissionSplitInitializer
    {
        private PXGraph Graph { get; set; }
        private string PrimaryViewName { get; set; }
        private string DetailsLineViewName { get; set; }
        /// <summary>
        /// Called with no arguments once the user agrees to a reset; the splits are rebuilt by
        /// whatever the caller supplied, not by the handler.
        /// </summary>
        private Action UpdateCommissionSplit { get; set; } // Callback function
        /// <summary>
        /// Lets the same code read whichever field the primary row uses for the customer location,
        /// both when copying splits and when reverting them.
        /// </summary>
        private string CustomerLocationFieldName { get; set; }
        public void InitCommissionSplitInitializer(PXGraph graph, string primaryViewName, string detailsLineViewName, Action updateSplitAction, string customerLocationFieldName)
        {
            this.Graph = graph;
            this.PrimaryViewName = primaryViewName;
            this.DetailsLineViewName = detailsLineViewName;
            this.UpdateCommissionSplit = updateSplitAction;
            this.CustomerLocationFieldName = customerLocationFieldName;
        }

        public void InitCustomerIdFieldUpdatedHandler()
        {
            // All three Init...Handler methods register the same handler, so a change to the
            // customer, customer location or location field runs the same check.
            Graph.FieldUpdated.AddHandler(PrimaryViewName, "customerID", CustomerIdFieldUpdatedHandler);
        }
        public void InitCustomerLocationIdFieldUpdatedHandler()
        {
            Graph.FieldUpdated.AddHandler(PrimaryViewName, "customerLocationID", CustomerIdFieldUpdatedHandler);
        }
        public void InitLocationIdFieldUpdatedHandler()
        {
            Graph.FieldUpdated.AddHandler(PrimaryViewName, "locationID", CustomerIdFieldUpdatedHandler);
        }

        public void InitCustomerCommissionSplits(Guid? refNoteId = default, List<TALMETIACommissionSplit> customerSplits = null)
        {
            var customerId = Graph.Views[PrimaryViewName].Cache.Current.GetPropertyValue<int>("CustomerID");
            // The location goes to InitCommissionSplits, where a value of 0 or less means no
            // location filter.
            var customerLocationId = Graph.Views[PrimaryViewName].Cache.Current.GetPropertyValue<int>(CustomerLocationFieldName);
            InitCommissionSplits(customerId, customerLocationId, refNoteId, customerSplits);
        }

        private void CustomerIdFieldUpdatedHandler(PXCache cache, PXFieldUpdatedEventArgs args)
        {
            // CustomerID is read even when a location field fired the event, so the check runs
            // only while a customer is set.
            var customerId = args.Row.GetPropertyValue<int?>("CustomerID");

            if (customerId != null)
            {
                // NoteID of each detail line is the key that line's splits are stored under.
                var refNoteIds = Graph.Views[DetailsLineViewName].SelectMulti()
                                    .Select(
                                        transaction => (transaction.GetPropertyValue<Guid?>("NoteID")));

                // The prompt appears only when at least one line already has splits, since
                // otherwise there is nothing to overwrite.
                if (DoesAnyCommissionSplitExist(refNoteIds))
                {
                    var customer = GetCustomer(customerId);

                    if (this.ShowConfirmationDialog(cache.GetFriendlyName(), customer.AcctName) == WebDialogResult.Yes)
                    {
                        UpdateCommissionSplit();
                    }
                }
            }
        }
        private WebDialogResult ShowConfirmationDialog(string entityType, string customerName)
        {
            var message = string.Format("Salespersons commission split has been modified in the {0}. Do you want to change it to the default Salespersons commission split for {1}?", entityType, customerName);
            return Graph.Views[PrimaryViewName].Ask(null, "Warning", message, MessageButtons.YesNo, MessageIcon.Warning);
        }
        private bool DoesAnyCommissionSplitExist(IEnumerable<Guid?> refNoteId)
        {
            var refNoteIds = refNoteId.ToArray();

            // The whole array is bound to one IsIn parameter, so this matches splits whose
            // RefNoteId equals any line's NoteID.
            return SelectFrom<TALMETIACommissionSplit>
           .Where<TALMETIACommissionSplit.refNoteId
             .IsIn<P.AsGuid>>.View.ReadOnly.Select(Graph, refNoteIds).Count > 0;
        }

        /// <summary>
        /// Source rows are the given customerSplits or, when none are passed, those stored under
        /// the customer's NoteID. Example: sources for locations 5, 5 and 7 with locationID 5 leave
        /// two rows; locationID 0 keeps all three.
        /// </summary>
        public void InitCommissionSplits(int customerId, int locationID, Guid? refNoteId, List<TALMETIACommissionSplit> customerSplits = null)
        {
            List<TALMETIACommissionSplit> splits;
            if (customerSplits == null)
            {
                var customerNoteId = GetCustomer(customerId)?.NoteID;
                splits = GetCommissionSplits(customerNoteId).ToList();
            }
            else
            {

                splits = customerSplits;
            }

            if (locationID > 0)
            {
                splits = splits.Where(x => x.LocationID == locationID).ToList();
            }

            // Existing target splits are deleted only when there is a replacement, so a filter
            // that leaves nothing keeps the target's current splits.
            if (splits.Any())
            {
                DeleteExistingCommissionSplits(refNoteId);

                foreach (var split in splits)
                {
                    // CreateCopy leaves the source row untouched; clearing the timestamp, NoteId
                    // and CommissionSplitId makes Insert add a new record, and RefNoteId ties it
                    // to the target.
                    var copy = (TALMETIACommissionSplit)Graph.Caches[typeof(TALMETIACommissionSplit)].CreateCopy(split);
                    copy.Tstamp = null;
                    copy.NoteId = null;
                    copy.CommissionSplitId = null;
                    copy.RefNoteId = refNoteId;
                    Graph.Caches[typeof(TALMETIACommissionSplit)].Insert(copy);
                }
            }
        }
        public void DeleteExistingCommissionSplits(Guid? refNoteId)
        {
            var commissionSplits = GetCommissionSplits(refNoteId);
            // Rows are only marked deleted in the cache; they leave the database when the graph is
            // saved.
            Graph.Caches[typeof(TALMETIACommissionSplit)].DeleteAll(commissionSplits);
        }
        public IEnumerable<TALMETIACommissionSplit> GetCommissionSplits(Guid? refNoteId)
        {
            return (new PXSelect<TALMETIACommissionSplit,
               Where<TALMETIACommissionSplit.refNoteId,
                 Equal<Required<TALMETIACommissionSplit.refNoteId>>>>(Graph)).
                 Select(refNoteId).RowCast<TALMETIACommissionSplit>();
        }
        /// <summary>
        /// Takes object so both nullable and plain customer ids can be passed as the query
        /// parameter.
        /// </summary>
        public Customer GetCustomer(object customerId)
        {
            return
            new PXSelect<Customer, Where<Customer.bAccountID,
            Equal<Required<Customer.bAccountID>>>>(Graph)
            .Select(customerId);
        }

        public void RevertCommissionSplits()
        {
            // The status is read before anything is deleted because it decides which revert path
            // runs.
            var primaryViewTranStatus = Graph.Views[DetailsLineViewName].Cache.GetStatus(Graph.Views[DetailsLineViewName].Cache.Current);
            var refNoteId = Graph.Views[DetailsLineViewName].Cache.Current.GetPropertyValue<Guid>("NoteID");
            // Only rows already in the split cache are considered, not a fresh database read.
            var splits = Graph.Caches[typeof(TALMETIACommissionSplit)].Cached.Cast<TALMETIACommissionSplit>()
                .Where(split => split.RefNoteId == refNoteId).ToList();

            Graph.Caches[typeof(TALMETIACommissionSplit)].DeleteAll(splits);

            ProcessRevertingCommissionSplits(primaryViewTranStatus, splits);
        }
        private void ProcessRevertingCommissionSplits(PXEntryStatus tranStatus, List<TALMETIACommissionSplit> splits)
        {
            // A newly inserted line has no saved originals, so its defaulting logic is re-run
            // instead. The finally block clears the SOLine flag without raising events, so it is
            // reset even if the handlers throw.
            if (tranStatus == PXEntryStatus.Inserted)
            {
                PXCache currentCache = Graph.Views[DetailsLineViewName].Cache;
                try
                {
                    if (currentCache is PXCache<SOLine> soLineCache)
                    {
                        UpdateSOLineExtExCommSplitInitField(soLineCache, true, true);
                    }
                    else
                    {
                        // Other detail caches re-raise RowInserted for the current row so their
                        // insert handlers rebuild the splits.
                        Graph.Views[DetailsLineViewName].Cache.RaiseRowInserted(Graph.Views[DetailsLineViewName].Cache.Current);
                    }
                }
                finally
                {
                    if (currentCache is PXCache<SOLine> soLineCache)
                    {
                        UpdateSOLineExtExCommSplitInitField(soLineCache, false, false);
                    }
                }
            }
            else
            {
                // For a line that was already saved, each split just deleted is restored from its
                // original or stays deleted.
                splits.ForEach(RevertSplitToOriginal);
            }
        }

        private void UpdateSOLineExtExCommSplitInitField(PXCache<SOLine> cache, bool newValue, bool raiseSOLineFieldUpdated)
        {
            var soLineExt = cache.GetExtension<CWACSOLineExt>(cache.Current);

            if (soLineExt != null)
            {
                soLineExt.UsrTALMETIAExecuteCommissionSplitInit = newValue;

                if (raiseSOLineFieldUpdated)
                {
                    // !newValue is passed as the old value, so handlers see a change from the
                    // opposite value.
                    cache.RaiseFieldUpdated<CWACSOLineExt.usrTALMETIAExecuteCommissionSplitInit>(cache.Current, !newValue);
                }
            }
        }

        private void RevertSplitToOriginal(TALMETIACommissionSplit split)
        {
            // A null original means the split was created in this session and has no stored
            // version to return to.
            var original = (TALMETIACommissionSplit)Graph.Caches[typeof(TALMETIACommissionSplit)].GetOriginal(split);
            if (original != null)
            {
                var customerLocationId = Graph.Views[PrimaryViewName].Cache.Current.GetPropertyValue<int>(CustomerLocationFieldName);
                // Example: primary location 12 gives the restored row LocationID 12; a location of
                // 0 keeps the original's own LocationID.
                original.LocationID = customerLocationId == default(int) ? original.LocationID : customerLocationId;
                Graph.Caches[typeof(TALMETIACommissionSplit)].Insert(original);
            }
            else
            {
                Graph.Caches[typeof(TALMETIACommissionSplit)].Delete(split);
            }
        }
    }
}
