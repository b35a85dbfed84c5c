/*
 * Approves commissions whose status is Calculated by moving each selected row to its next status
 * and flagging its commission split as processed. The processing delegate builds a fresh graph,
 * and Perform picks each commission's new status from its type and its plan's payout type.
 * UpdateCommissionSplit then finds the split through the invoice line or, failing that, the sales
 * order line, and both rows are updated in the caches. A single Persist at the end saves
 * everything together. The screen filter narrows the list through the FilterCommission override,
 * which the base graph's view delegate calls.
 */
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.IN;
using PX.Objects.SO;
using PX.Objects.TX;
using SOOrder = PX.Objects.SO.SOOrder;

namespace AdvancedCommission.CW.Graphs
{
    public partial class TALMETIAApproveCommissionsProcess : TALMETIABaseCommissionsProcess
    {
        public TALMETIAApproveCommissionsProcess()
        {
            // The base graph's view delegate passes this list as the parameter of its status IN
            // condition, so only Calculated rows are listed. The list is set here, after the base
            // constructor, and before any select runs.
            this.FilterByThisCommissionStatus = new List<string>(1) { TALMETIACommissionCalculationStatusAttribute.Calculated };
            // The processing framework calls this with the rows the user selected;
            // ProcessCommissions does the work in a new graph instance rather than in this
            // screen's graph.
            this.Commissions.SetProcessDelegate(delegate (List<TALMETIACommission> commissions)
            {
                ProcessCommissions(commissions);
            });
        }

        /// <summary>
        /// Each filter field that has a value adds one AND condition reading that field from the
        /// current filter row, so empty fields impose no restriction. With every field empty, the
        /// query comes back unchanged.
        /// </summary>
        protected override BqlCommand FilterCommission(TALMETIACalculateCommissionFilter filter, BqlCommand bqlCommand)
        {
            var finalQuery = bqlCommand;
            if (filter.CommissionPlanId != null)
            {
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.commissionPlanId.IsEqual<TALMETIACalculateCommissionFilter.commissionPlanId.FromCurrent>>>();
            }

            if (filter.CommissionDateFrom != null)
            {
                // Both date bounds are inclusive: a commission dated exactly on the From or To
                // date passes.
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.commissionDate.IsGreaterEqual<TALMETIACalculateCommissionFilter.commissionDateFrom.FromCurrent>>>();
            }

            if (filter.CommissionDateTo != null)
            {
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.commissionDate.IsLessEqual<TALMETIACalculateCommissionFilter.commissionDateTo.FromCurrent>>>();
            }

            if (filter.Frequency != null)
            {
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.frequency.IsEqual<TALMETIACalculateCommissionFilter.frequency.FromCurrent>>>();
            }

            if (filter.PayoutType != null)
            {
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.payoutType.IsEqual<TALMETIACalculateCommissionFilter.payoutType.FromCurrent>>>();
            }

            if (filter.SalesPersonId != null)
            {
                finalQuery = finalQuery.WhereAnd<Where<TALMETIACommission.salesPersonId.IsEqual<TALMETIACalculateCommissionFilter.salespersonId.FromCurrent>>>();
            }

            return finalQuery;
        }

        private static void ProcessCommissions(List<TALMETIACommission> commissions)
        {
            // A fresh graph keeps the caches of the processing run apart from those of the
            // screen's graph.
            var graph = CreateInstance<TALMETIAApproveCommissionsProcess>();
            graph.CalculateCommissions(commissions);
        }

        private void CalculateCommissions(List<TALMETIACommission> commissions)
        {
            commissions.ForEach(PerformCommissionCalculation);
            // Persist runs once, after every commission has been handled, so status changes and
            // split updates are saved together rather than row by row.
            this.Persist();
        }

        private void PerformCommissionCalculation(TALMETIACommission commission)
        {
            // The status is captured before Perform because Perform changes the same object in
            // place; comparing afterwards is how UpdateCommissionSplit detects a transition.
            var originalCommissionStatus = commission.Status;
            commission = Perform(commission);
            UpdateCommissionSplit(originalCommissionStatus, commission);
            // Pushes the changed row into the Commissions cache so the final Persist writes it,
            // whether or not its status moved.
            Commissions.Update(commission);
        }

        private void UpdateCommissionSplit(string originalCommissionStatus, TALMETIACommission commission)
        {
            // Splits are touched only on a status change. A Draft commission, or one whose plan
            // payout type matches no branch in Perform, keeps its status and leaves its split as
            // it is.
            if (originalCommissionStatus != commission.Status)
            {
                TALMETIACommissionSplit commissionSplit;
                // A commission carrying a split id is matched on that id; otherwise the split is
                // found by salesperson. Either way, the split's refNoteId must point to the ARTran
                // line named by the commission's invoice reference, document type and line number.
                if (commission.CommissionSplitId != null)
                    commissionSplit = SelectFrom<TALMETIACommissionSplit>.
                        InnerJoin<ARTran>.On<ARTran.noteID.IsEqual<TALMETIACommissionSplit.refNoteId>>.
                        Where<TALMETIACommissionSplit.commissionSplitId.IsEqual<@P.AsInt>.
                        And<ARTran.refNbr.IsEqual<@P.AsString>>.
                        And<ARTran.tranType.IsEqual<@P.AsString>>.
                        And<ARTran.lineNbr.IsEqual<@P.AsInt>>>.
                        View.Select(this, commission.CommissionSplitId, commission.InvoiceReferenceNumber,
                                                        commission.InvoiceDocumentType, commission.InvoiceLineNumber);
                else
                    commissionSplit = SelectFrom<TALMETIACommissionSplit>.
                        InnerJoin<ARTran>.On<ARTran.noteID.IsEqual<TALMETIACommissionSplit.refNoteId>>.
                        Where<TALMETIACommissionSplit.salesPersonId.IsEqual<@P.AsInt>.
                        And<ARTran.refNbr.IsEqual<@P.AsString>>.
                        And<ARTran.tranType.IsEqual<@P.AsString>>.
                        And<ARTran.lineNbr.IsEqual<@P.AsInt>>>.
                        View.Select(this, commission.SalesPersonId, commission.InvoiceReferenceNumber,
                                                        commission.InvoiceDocumentType, commission.InvoiceLineNumber);
                // When no invoice-line split is found and the commission's order number equals its
                // line order number, the same two lookups are tried against the SOLine identified
                // by line order type, order number and line number.
                if (commissionSplit == null && commission.SoOrderNbr == commission.LineOrderNbr)
                {
                    if (commission.CommissionSplitId != null)
                        commissionSplit = SelectFrom<TALMETIACommissionSplit>.
                            InnerJoin<SOLine>.On<SOLine.noteID.IsEqual<TALMETIACommissionSplit.refNoteId>>.
                            Where<TALMETIACommissionSplit.commissionSplitId.IsEqual<@P.AsInt>.
                            And<SOLine.orderNbr.IsEqual<@P.AsString>>.
                            And<SOLine.orderType.IsEqual<@P.AsString>>.
                            And<SOLine.lineNbr.IsEqual<@P.AsInt>>>.
                            View.Select(this, commission.CommissionSplitId, commission.LineOrderNbr,
                                                            commission.LineOrderType, commission.LineNbr);
                    else
                        commissionSplit = SelectFrom<TALMETIACommissionSplit>.
                            InnerJoin<SOLine>.On<SOLine.noteID.IsEqual<TALMETIACommissionSplit.refNoteId>>.
                            Where<TALMETIACommissionSplit.salesPersonId.IsEqual<@P.AsInt>.
                            And<SOLine.orderNbr.IsEqual<@P.AsString>>.
                            And<SOLine.orderType.IsEqual<@P.AsString>>.
                            And<SOLine.lineNbr.IsEqual<@P.AsInt>>>.
                            View.Select(this, commission.SalesPersonId, commission.LineOrderNbr,
                                                            commission.LineOrderType, commission.LineNbr);
                }

                // If neither lookup finds a split, the status change is still saved but no split
                // is flagged.
                if (commissionSplit != null)
                {
                    commissionSplit.Processed = true;
                    Splits.Update(commissionSplit);
                }
            }
        }

        private TALMETIACommission Perform(TALMETIACommission commission)
        {
            // The plan is found by filtering the TALMETIACommissionPlan rows in memory. If no plan
            // matches, payoutType is null and neither Commission-type branch below applies.
            var payoutType = this.Select<TALMETIACommissionPlan>().Where(x => x.CommissionPlanId == commission.CommissionPlanId)?.FirstOrDefault()?.PayoutType;
            // No branch ever moves a Draft commission. With an Immediate plan a Commission becomes
            // Accrued. With an EndOfQtr plan the referenced invoice decides the status, or
            // UpdateBucketCommission decides when no invoice is referenced.
            if (commission.CommissionType == TALMETIACommissionTypeAttribute.Commission)
            {
                if (payoutType == TALMETIACommissionPlanPayoutTypeAttribute.Immediate)
                {
                    if (commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
                    {
                        commission.Status = TALMETIACommissionCalculationStatusAttribute.Accrued;
                    }
                }
                if (payoutType == TALMETIACommissionPlanPayoutTypeAttribute.EndOfQtr)
                    commission = commission.InvoiceReferenceNumber != null ? UpdateCommissionStatus(commission) : UpdateBucketCommission(commission);
            }

            // Adjustments ignore the plan: any non-Draft adjustment becomes Approved whatever the
            // payout type.
            if (commission.CommissionType == TALMETIACommissionTypeAttribute.Adjustment && commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
            {
                commission.Status = TALMETIACommissionCalculationStatusAttribute.Approved;
            }
            return commission;
        }

        private TALMETIACommission UpdateCommissionStatus(TALMETIACommission commission)
        {
            PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<TALMETIACommission.invoiceReferenceNumber>>, And<ARInvoice.docType, Equal<Required<TALMETIACommission.invoiceDocumentType>>>>> invoiceSelect = new PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<TALMETIACommission.invoiceReferenceNumber>>, And<ARInvoice.docType, Equal<Required<TALMETIACommission.invoiceDocumentType>>>>>(this);
            // The invoice is matched on reference number and document type together, the pair that
            // identifies an AR document.
            ARInvoice document = invoiceSelect.Select(commission.InvoiceReferenceNumber, commission.InvoiceDocumentType);

            // Only a Closed invoice accrues the commission; an open invoice, or no invoice found
            // (document is null), gives Approved. Example: an invoice with status Open yields
            // Approved, a Closed one yields Accrued, and a Draft commission stays Draft either
            // way.
            return document?.Status == ARDocStatus.Closed ? SetAccruedCommissionStatus(commission) : SetApprovedCommissionStatus(commission);
        }

        /// <summary>
        /// Returns each bucket of the commission's plan and salesperson together with its details
        /// and the invoice each detail names. The left joins keep buckets that have no details,
        /// leaving the detail and invoice parts empty. The invoice join uses the reference number
        /// only.
        /// </summary>
        private PXResultset<TALMETIACommissionPlanBucket> GetBuckets(TALMETIACommission commission)
        {
            return new PXSelectJoin<TALMETIACommissionPlanBucket,
                LeftJoin<TALMETIACommissionPlanBucketDetail, On<TALMETIACommissionPlanBucket.commissionPlanBucketId, Equal<TALMETIACommissionPlanBucketDetail.commissionPlanBucketId>>,
                LeftJoin<ARInvoice, On<ARInvoice.refNbr, Equal<TALMETIACommissionPlanBucketDetail.invoiceReferenceNumber>>>>,
                Where<TALMETIACommissionPlanBucket.commissionPlanId, Equal<Required<TALMETIACommissionPlanBucket.commissionPlanId>>,
                    And<TALMETIACommissionPlanBucket.salesPersonId, Equal<Required<TALMETIACommissionPlanBucket.salesPersonId>>>>>(this).Select(commission.CommissionPlanId, commission.SalesPersonId);
        }

        /// <summary>
        /// Changes the passed object in place and returns the same reference; a Draft row is left
        /// unchanged.
        /// </summary>
        private static TALMETIACommission SetAccruedCommissionStatus(TALMETIACommission commission)
        {

            if (commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
            {
                commission.Status = TALMETIACommissionCalculationStatusAttribute.Accrued;
            }

            return commission;
        }

        /// <summary>
        /// Follows the same rule as SetAccruedCommissionStatus but targets Approved.
        /// </summary>
        private static TALMETIACommission SetApprovedCommissionStatus(TALMETIACommission commission)
        {
            if (commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
            {
                commission.Status = TALMETIACommissionCalculationStatusAttribute.Approved;
            }

            return commission;
        }
    }
}
