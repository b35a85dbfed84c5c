/*
 * Extends invoice creation from sales orders in two ways. Each invoice line, as it is inserted,
 * copies the actual cost of the sales order line it came from. After the base logic creates an
 * invoice, the order's default commission splits are copied onto it, skipping salespeople the
 * invoice already has. The extension is active only when the module helper allows it.
 */
using AdvancedCommission.CW.DAC;
using AdvancedCommission.Common.Utils;
using System.Linq;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.SO;
using AdvancedCommission.SO.CacheExtensions;
using AdvancedCommission.AR.CacheExtensions;

namespace AdvancedCommission.SO.GraphExtensions
{
    public class CWACSOInvoiceEntryExt : PXGraphExtension<SOInvoiceEntry>
    {
        public static bool IsActive() => TALMETIASalesOrderModuleHelper.CanActivateExtension();

        protected virtual void _(Events.RowInserting<ARTran> args)
        {
            var row = args.Row;

            if (row != null)
            {
                var rowExt = row.GetExtension<TALMETIAArTranExt>();
                // Falls back to 0 when no order line matches the line's order type, number and
                // line number, or when that line has no actual cost.
                rowExt.UsrTALMETIAActualCost = GetOrderLine(row)?.GetExtension<CWACSOLineExt>()?.UsrTALMETIAActualCost ?? 0;
            }
        }

        private SOLine GetOrderLine(ARTran tran)
            => new PXViewOf<SOLine>.BasedOn<SelectFromBase<SOLine, TypeArrayOf<IFbqlJoin>.Empty>
                    .Where<SOLine.orderNbr.IsEqual<@P.AsString>
                        .And<SOLine.orderType.IsEqual<@P.AsString>>
                        .And<SOLine.lineNbr.IsEqual<@P.AsInt>>>>.Config
                .Select(Base, tran.SOOrderNbr, tran.SOOrderType, tran.SOOrderLineNbr);

        public delegate void InvoiceCreatedDelegate(ARInvoice invoice, InvoiceOrderArgs args);
        [PXOverride]
        public void InvoiceCreated(ARInvoice invoice, InvoiceOrderArgs args, InvoiceCreatedDelegate baseMethod)
        {
            // Base creation runs before the splits are copied, so they are attached to the invoice
            // as the base logic built it.
            baseMethod(invoice, args);

            foreach (TALMETIADefaultDocumentCommissionSplit split in SelectFrom<TALMETIADefaultDocumentCommissionSplit>.Where<TALMETIADefaultDocumentCommissionSplit.refNoteId.IsEqual<P.AsGuid>>.View.Select(Base, args.SOOrder.NoteID))
            {
                // Re-read on every pass, so the duplicate and default checks use the splits the
                // view returns at that moment.
                var existingSplits = Base.Views["TALMETIAInvoiceCommissionSplits"].SelectMulti().RowCast<TALMETIADefaultDocumentCommissionSplit>();
                // Skips a salesperson who already has a split on the invoice, so the same
                // salesperson is not added twice.
                if (existingSplits.Where(x => x.SalesPersonId == split.SalesPersonId).Count() <= 0)
                {
                    // A copied split keeps its default flag only when none of the invoice's
                    // existing splits is already marked default.
                    var defaultSplits = existingSplits.Where(x => x.IsDefault == true);
                    TALMETIADefaultDocumentCommissionSplit newSplit = new TALMETIADefaultDocumentCommissionSplit
                    {
                        SalesPersonId = split.SalesPersonId,
                        SplitPercentage = split.SplitPercentage,
                        IsDefault = defaultSplits.Count() == 0 ? split.IsDefault : false,
                        DollarAmt = split.DollarAmt,
                        RefNoteId = invoice.NoteID
                    };
                    Base.Caches<TALMETIADefaultDocumentCommissionSplit>().Insert(newSplit);
                }
            }
        }
    }
}
