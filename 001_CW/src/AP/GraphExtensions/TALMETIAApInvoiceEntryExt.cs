/*
 * Keeps each commission's bill reference number matched to the AP line that links to it. When a
 * line is saved, the reference is cleared on the commission the stored line pointed to and then
 * written on the commission it points to now. When a line is deleted, the old commission's
 * reference is cleared and the line's link is set to null. The commission records are changed
 * through the TALMETIACommissions view of the same APInvoiceEntry graph.
 */
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;

using ContactMaint = PX.Objects.CR.ContactMaint;

using PX.Objects;
using PX.Objects.AP;
using PX.Objects.CR;
using PX.Objects.GL;
using PX.Objects.PO;
using PX.Objects.CS;
using PX.Objects.TX;
using PX.Objects.IN;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.AP.CacheExtensions;

namespace AdvancedCommission.AP.GraphExtensions
{
    public class TALMETIAApInvoiceEntryExt : PXGraphExtension<APInvoiceEntry>
    {
        #region Selects
        /// <summary>
        /// Bound to the current line's commission; SetBillReference updates commission rows through
        /// this view's cache.
        /// </summary>
        public SelectFrom<TALMETIACommission>
            .Where<TALMETIACommission.commissionId
                .IsEqual<TALMETIAApTranExt.usrTALMETIACommissionId.FromCurrent>>
            .View TALMETIACommissions;
        #endregion

        public static bool IsActive()
        {
            return true;
        }

        #region Event Handlers
        #region APTran Events
        /// <summary>
        /// The Open status means the line has just been written inside the still-open transaction,
        /// so RefNbr already holds its final value.
        /// </summary>
        public virtual void _(PX.Data.Events.RowPersisted<APTran> args)
        {
            if (args.Row != null && args.TranStatus == PXTranStatus.Open)
            {
                // Lines saved from this screen are left alone: no reference is cleared or written.
                if (args.Cache.Graph.Accessinfo.ScreenID == "CW.AC.50.30")
                    return;

                TALMETIAApTranExt apTranExt = args.Row.GetExtension<TALMETIAApTranExt>();

                // The clear must come first. If the commission is unchanged (5 before, 5 now), it
                // is cleared and then set back to RefNbr. If it moved from 5 to 7, commission 5
                // ends with null and commission 7 with RefNbr.
                RevertExistingBillReference(args.Cache, args.Row);
                SetBillReference(apTranExt, args.Row.RefNbr);
            }
        }

        public virtual void _(PX.Data.Events.RowDeleted<APTran> args)
        {
            if (args.Row != null)
            {
                // For a line that was never saved there is no original, so no commission is
                // touched.
                RevertExistingBillReference(args.Cache, args.Row);

                //Always Set to Null
                APTran current = args.Row;

                TALMETIAApTranExt currentExt = PXCache<APTran>.GetExtension<TALMETIAApTranExt>(current);

                currentExt.UsrTALMETIACommissionId = null;
            }
        }
        #endregion
        #endregion

        #region Helper Methods
        /// <summary>
        /// GetOriginal gives the row as last read from the database, so this clears the reference
        /// on the commission the stored line pointed to. New rows have no original.
        /// </summary>
        private void RevertExistingBillReference(PXCache cache, APTran row)
        {
            //get original
            APTran original = cache.GetOriginal(row) as APTran;

            //If in db we have the same record we will set current bill ref number to null
            if (original != null)
            {
                TALMETIAApTranExt existingExt = PXCache<APTran>.GetExtension<TALMETIAApTranExt>(original);

                if (existingExt.UsrTALMETIACommissionId.HasValue)
                {
                    SetBillReference(existingExt, null);
                }
            }
        }

        /// <summary>
        /// Does nothing when the line has no commission. A null billRefNbr clears the commission's
        /// reference.
        /// </summary>
        private void SetBillReference(TALMETIAApTranExt apTranExt, string billRefNbr)
        {
            if (apTranExt.UsrTALMETIACommissionId.HasValue)
            {
                TALMETIACommission comm = GetCommission(apTranExt);
                comm.BillReferenceNumber = billRefNbr;

                TALMETIACommissions.Update(comm);
            }
        }
        /// <summary>
        /// Reads the commission by ID through the base graph and returns the first matching row.
        /// </summary>
        private TALMETIACommission GetCommission(TALMETIAApTranExt apTranExt)
        {
            return SelectFrom<TALMETIACommission>
                .Where<TALMETIACommission.commissionId.IsEqual<P.AsInt>>
                .View.Select(this.Base, apTranExt.UsrTALMETIACommissionId);
        }
        #endregion Helper Methods
    }
}
