/*
 * Keeps default document commission splits in step with the document header by registering graph
 * event handlers under the view and field names given at setup. New split rows take their type
 * from the document type's name and their location from the header's current customer location. A
 * later change to that header location is copied to every existing split, and rows saved without a
 * percentage are stored with zero. InitDefaultDocumentSplitInitializer must be called first,
 * because every other Init method and handler reads the graph and names it stores. Each handler
 * takes effect only after its own Init method is called.
 */
using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.Common.Extensions;
using PX.Data;

namespace AdvancedCommission.CW.Validators
{
    public class DefaultDocumentSplitInitializer: IDefaultDocumentSplitInitializer
    {
        private PXGraph Graph { get; set; }
        private Type PrimaryViewType { get; set; }
        private string PrimaryViewName { get; set; }
        private string DefaultDocumentSplitViewName { get; set; }
        private string CustomerLocationFieldName { get; set; }

        public void InitDefaultDocumentSplitInitializer(PXGraph graph, Type primaryViewType, string primaryViewName, string defaultDocumentSplitsViewName, string customerLocationFieldName)
        {
            Graph = graph;
            PrimaryViewType = primaryViewType;
            PrimaryViewName = primaryViewName;
            DefaultDocumentSplitViewName = defaultDocumentSplitsViewName;
            CustomerLocationFieldName = customerLocationFieldName;
        }

        public void InitCustomerLocationFieldUpdatedHandler()
        {
            // This updates the LocationID for CommissionSplits when the LocationID field changes at the Document header level
            Graph.FieldUpdated.AddHandler(PrimaryViewName, CustomerLocationFieldName, CustomerLocationFieldUpdatedHandler);
        }

        public void InitSplitTypeFieldDefaultingHandler()
        {
            Graph.FieldDefaulting.AddHandler(DefaultDocumentSplitViewName, "type", SplitTypeFieldDefaultingHandler);
        }

        public void InitSplitLocationIDFieldDefaultingHandler()
        {
            Graph.FieldDefaulting.AddHandler(DefaultDocumentSplitViewName, "locationID", SplitLocationIDFieldDefaultingHandler);
        }

        public void InitSplitRowPersistingHandler()
        {
            Graph.RowPersisting.AddHandler(DefaultDocumentSplitViewName, SplitRowPersistingHandler);
        }

        /// <summary>
        /// On insert or update, a null SplitPercentage becomes 0 so the row is saved with a number.
        /// Deletes and null rows pass through unchanged.
        /// </summary>
        private void SplitRowPersistingHandler(PXCache sender, PXRowPersistingEventArgs e)
        {
            if (e.Row == null)
            {
                return;
            }

            if (e.Operation == PXDBOperation.Insert ||
                e.Operation == PXDBOperation.Update)
            {
                var row = (TALMETIADefaultDocumentCommissionSplit)e.Row;

                if (row.SplitPercentage == null)
                {
                    row.SplitPercentage = 0.0m;
                }
            }
        }

        private void SplitLocationIDFieldDefaultingHandler(PXCache sender, PXFieldDefaultingEventArgs args)
        {
            // Every step is null-conditional, so a missing view, cache or current header row
            // leaves the new location null instead of throwing.
            args.NewValue = Graph.Views[PrimaryViewName]?.Cache?.Current?.GetPropertyValue<int?>(CustomerLocationFieldName);
        }

        private void SplitTypeFieldDefaultingHandler(PXCache sender, PXFieldDefaultingEventArgs args)
        {
            // The split records which document type it belongs to. When the primary type is
            // ARInvoice, for example, the stored value is PX.Objects.AR.ARInvoice.
            args.NewValue = PrimaryViewType.FullName;
        }

        private void CustomerLocationFieldUpdatedHandler(PXCache sender, PXFieldUpdatedEventArgs args)
        {
            if (args.Row == null)
            {
                return;
            }

            int? locationId = args.Row.GetPropertyValue<int?>(CustomerLocationFieldName);

            // Clearing the header location leaves the splits untouched. The rows are copied into a
            // list before the loop, and each changed row goes through the cache's Update so it is
            // marked modified and its cache events run.
            if (locationId != null)
            {
                foreach (var defaultDocumentCommissionSplit in Graph.Views[DefaultDocumentSplitViewName]
                                                                     .SelectMulti()
                                                                     .RowCast<TALMETIADefaultDocumentCommissionSplit>()
                                                                     .ToList())
                {
                    defaultDocumentCommissionSplit.LocationID = locationId;
                    Graph.Caches[typeof(TALMETIADefaultDocumentCommissionSplit)].Update(defaultDocumentCommissionSplit);
                }
            }
        }
    }
}
