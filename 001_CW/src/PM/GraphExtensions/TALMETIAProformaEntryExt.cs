/*
 * Carries a pro forma line's actual cost onto the invoice line that ProformaEntry creates from it.
 * After the base insert, the value in the pro forma line's extension is copied into the invoice
 * line's extension and saved through the invoice graph's Transactions view. The pro forma cost
 * itself is the value the billing engine extension copies from the recurring item.
 */
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.PM.CacheExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.PM;

namespace AdvancedCommission.PM.GraphExtensions {
    public class TALMETIAProformaEntryExt : PXGraphExtension<ProformaEntry> {
        public static bool IsActive() {
            return TALMETIAProjectModuleHelper.CanActivateExtension();
        }

        public delegate ARTran InsertTransactionDelegate(ARInvoiceEntry invoiceEntry, PMProformaLine line, int mult);

        [PXOverride]
        public ARTran InsertTransaction(
          ARInvoiceEntry invoiceEntry,
          PMProformaLine line,
          int mult,
          InsertTransactionDelegate baseMethod)
        {
            ARTran arTran = baseMethod(invoiceEntry, line, mult);
            TALMETIAArTranExt artranExt = arTran?.GetExtension<TALMETIAArTranExt>();

            // Skipped when the base returns null or the invoice line lacks the extension.
            if (artranExt != null)
            {
                CWACPMProformaLineExt pmProformaExt = line.GetExtension<CWACPMProformaLineExt>();
                // A pro forma line without the extension gives a cost of 0.
                artranExt.UsrTALMETIAActualCost = pmProformaExt?.UsrTALMETIAActualCost ?? 0;
                // Uses the invoice graph passed in, not this graph, because the line lives in that
                // graph's cache.
                invoiceEntry.Transactions.Update(arTran);
            }
            

            return arTran;
        }
    }
}
