/*
 * Stamps lines created during project billing with the actual cost of their matching recurring
 * billing item. Both overrides let the base insert run first. They then look up the recurring item
 * by project, task and inventory item, copy its actual cost (zero when there is none) into the
 * line's extension field, and push the row back through the owning graph's view so the cache holds
 * the new value. The invoice override also registers a field-verifying handler on the invoice
 * graph that cancels verification of the commission split location.
 */
using System;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.PM;
using AdvancedCommission.PM.CacheExtensions;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using PX.Objects.PM;

namespace AdvancedCommission.PM.GraphExtensions {
    public class CWACPMBillEngineExt : PXGraphExtension<PMBillEngine> {
        /// <summary>
        /// The extension is loaded only when the helper allows it, so neither override applies
        /// otherwise.
        /// </summary>
        public static bool IsActive() {
            return TALMETIAProjectModuleHelper.CanActivateExtension();
        }

        public delegate ARTran InsertTransactionDelegate(ARTran tran, string subCD, string note, Guid[] files);

        [PXOverride]
        public ARTran InsertTransaction(ARTran tran, string subCD, string note, Guid[] files, InsertTransactionDelegate baseMethod) {
            // Registered before the base call runs, so it is already in place for any rows the
            // base insert adds.
            Base.InvoiceEntry.FieldVerifying.AddHandler<TALMETIACommissionSplit.locationID>((sender, e) => {
                // VAT LocationID field is set to Read Only. However when Commission splits are generated
                // VAT LocationID is set from the Sales Line, causing error
                if (e.Row != null) e.Cancel = true;
            });

            // The base insert can return null; the null-conditional access below then skips the
            // cost step.
            ARTran artran = baseMethod(tran, subCD, note, files);

            TALMETIAArTranExt artranExt = artran?.GetExtension<TALMETIAArTranExt>();
            if(artranExt != null)
            {
                // Finds the recurring item for the same project, task and inventory item as the
                // new invoice line.
                CWACPMRecurringItemExt recurringItemExt = GetRecurringItem(artran.ProjectID, artran.TaskID, artran.InventoryID)?.GetExtension<CWACPMRecurringItemExt>();

                // With no matching item or no extension on it, the cost becomes 0 rather than
                // null.
                artranExt.UsrTALMETIAActualCost = recurringItemExt?.UsrTALMETIAActualCost ?? 0;
                // Updating through the view records the changed field in the invoice graph's cache
                // instead of only on the object.
                Base.InvoiceEntry.Transactions.Update(artran);
            }

            return artran;
        }

        public delegate PMProformaLine InsertTransactionLineDelegate(PMProject project, PMProformaLine tran, string subCD, string note, Guid[] files);

        [PXOverride]
        public PMProformaLine InsertTransaction(PMProject project, PMProformaLine tran, string subCD, string note, Guid[] files, InsertTransactionLineDelegate baseMethod) {
            PMProformaLine pmProformaLine = baseMethod(project, tran, subCD, note, files);
            CWACPMProformaLineExt pmProformaLineExt = pmProformaLine.GetExtension<CWACPMProformaLineExt>();

            if (pmProformaLineExt != null)
            {
                // Same lookup as for invoice lines, keyed on the pro forma line's project, task
                // and inventory item.
                CWACPMRecurringItemExt recurringItemExt = GetRecurringItem(pmProformaLine.ProjectID, pmProformaLine.TaskID, pmProformaLine.InventoryID)?.GetExtension<CWACPMRecurringItemExt>();
                pmProformaLineExt.UsrTALMETIAActualCost = recurringItemExt?.UsrTALMETIAActualCost ?? 0;

                // Checks the exact runtime type of the incoming line; a subclass of either type
                // matches neither branch, so only the field on the object is set.
                if (tran.GetType() == typeof(PMProformaProgressLine))
                {
                    Base.ProformaEntry.ProgressiveLines.Update((PMProformaProgressLine)pmProformaLine);
                }
                else if (tran.GetType() == typeof(PMProformaTransactLine))
                {
                    Base.ProformaEntry.TransactionLines.Update((PMProformaTransactLine)pmProformaLine);
                }
            }
            return pmProformaLine;
        }

        /// <summary>
        /// Returns the first recurring item matching all three keys, or null when none matches; the
        /// parameters fill the Required slots in order.
        /// </summary>
        private PMRecurringItem GetRecurringItem(int? projectId, int? taskId, int? inventoryId)
        {
            return PXSelect<PMRecurringItem,
                Where<
                    PMRecurringItem.projectID, Equal<Required<PMProformaLine.projectID>>,
                    And<PMRecurringItem.taskID, Equal<Required<PMProformaLine.taskID>>,
                    And<PMRecurringItem.inventoryID, Equal<Required<PMProformaLine.inventoryID>>>>>>
                    .Select(Base, projectId, taskId, inventoryId);
        }

    }
}
