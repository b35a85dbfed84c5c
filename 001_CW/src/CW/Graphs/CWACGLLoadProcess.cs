/*
 * Loads selected commission records into a General Ledger batch from a processing screen. The
 * constructor checks the license and registers a process delegate that validates the filter's
 * batch fields. It then either inserts a new GL batch or loads an existing one by number into a
 * JournalEntry graph, and hands the selected commissions to UploadCommissionsToGLBatch. That
 * method adds one debit line per commission and, when their total is positive, one balancing
 * credit line, then saves the batch and writes its number and line numbers back onto the
 * commissions inside one transaction. The RowSelected handler switches required and visible batch
 * fields by process action, and FilterCommission narrows the commission query or, with GL
 * integration off, returns nothing.
 */
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.GL;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.GL;
using PX.Objects.AR;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
    public class CWACGLLoadProcess : TALMETIABaseCommissionsProcess
    {
        /// <summary>
        /// Commission preferences record; its EnableGLIntegration flag is read by
        /// IsGLIntegrationEnabled and gates both the query and the field warnings.
        /// </summary>
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;

        /// <summary>
        /// Separator appended after each part of the message built by GetFullErrorMessage.
        /// </summary>
        private const string BLANK                             = " ";
        /// <summary>
        /// Description put on the single balancing credit line added after the debit lines.
        /// </summary>
        private const string GLTRAN_DESC_FOR_CREDIT_COMMISSION = "Balance Commission Amount";

        public PXAction<TALMETIACalculateCommissionFilter> goToSalesPerson;

        public CWACGLLoadProcess()
            : base()
        {
            // Throwing in the constructor stops the graph from being created at all, so no screen
            // action or processing can run without a valid license.
            if (!TALMETIAUtils.IsTheLicenseValid(this))
                throw new PXException("No valid Advance Comission license key was found, please correct.");

            IsCreateGLBatchScreen = true;
            // The list overload hands the delegate all selected commissions at once, so one
            // JournalEntry graph and one batch serve the whole run.
            Commissions.SetProcessDelegate(delegate (List<TALMETIACommission> commissions)
                {
                    // A new batch needs its date, period and ledger, and every line needs the
                    // account and sub; adding to an existing batch needs only the batch number and
                    // the account.
                    if (this.Filter?.Current?.ProcessAction == TALMETIAProcessActionAttribute.NewBatch)
                    {
                        // Throwing here aborts the run before any batch or line is inserted into a
                        // cache.
                        if (this.Filter?.Current?.GLBatchDateEntered == null
                            || this.Filter?.Current?.GLBatchFinPeriodID == null
                            || this.Filter?.Current?.GLBatchLedgerID == null
                            || this.Filter?.Current?.GLBatchAccount == null
                            || this.Filter?.Current?.GLBatchSubID == null)
                            throw new PXException("Please provide all required GL Batch fields for processing.");
                    }
                    else if (this.Filter?.Current?.GLBatchNbr == null
                        || this.Filter?.Current?.GLBatchAccount == null)
                        throw new PXException("Please provide all required GL Batch fields for processing.");

                    // A separate JournalEntry graph holds the batch header and its lines; nothing
                    // in it is saved until UploadCommissionsToGLBatch presses Save.
                    var graphJournalEntry = PXGraph.CreateInstance<JournalEntry>();

                    // Either way BatchModule.Current must point at the target batch before lines
                    // are inserted, because every line takes its branch from that current batch.
                    if (this.Filter?.Current?.ProcessAction == TALMETIAProcessActionAttribute.NewBatch)
                        InsertGLBatchDoc(graphJournalEntry, this.Filter.Current);
                    else
                        graphJournalEntry.BatchModule.Current = (Batch)PXSelect<Batch,
                                                               Where<Batch.module, Equal<BatchModule.moduleGL>,
                                                                     And<Batch.batchNbr, Equal<Required<Batch.batchNbr>>>>
                                                               >.Select(this, this.Filter?.Current?.GLBatchNbr);

                    UploadCommissionsToGLBatch(commissions, graphJournalEntry);
                });
        }

        #region Actions

        #region GotoSalesPerson
        [PXButton(Tooltip = "Open SalesPerson")]
        [PXUIField(DisplayName = "Open SalesPerson")]
        public virtual void GotoSalesPerson()
        {
            // Opens the salesperson of the focused commission row in a new window; if there is no
            // row or the salesperson is not found, nothing happens.
            SalesPersonMaint graph = PXGraph.CreateInstance<SalesPersonMaint>();
            TALMETIACommission row = Commissions.Current;
            graph.Salesperson.Current = graph.Salesperson.Search<SalesPerson.salesPersonID>(row?.SalesPersonId);
            if (graph.Salesperson.Current != null)
                PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.NewWindow);
        }
        #endregion

        #endregion


        #region Events
        #region Filter events

        #region RowSelected
        /// <summary>
        /// Runs on every refresh of the filter, so the required, visible and warning states always
        /// follow the current process action and field values.
        /// </summary>
        protected virtual void _(Events.RowSelected<TALMETIACalculateCommissionFilter> args)
        {
            if (args.Row == null)
                return;

            bool isGLIntegrationEnabled = IsGLIntegrationEnabled();
            // One warning instance is shared by every empty-field check below; passing null
            // instead clears any earlier warning on that field.
            PXSetPropertyException exception = new PXSetPropertyException(args.Row, "Please provide a value for processing.");

            // Shows a blocking message on the process action field when GL integration is off, and
            // clears it when integration is on.
            args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.processAction>(args.Row, TALMETIAProcessActionAttribute.NewBatch,
                                        isGLIntegrationEnabled ? null
                                        : new PXSetPropertyException(args.Row, "GL is not enabled on the Commissions Preferences, please enable it if you want to use this screen."));

            // A new batch shows branch, date, period and ledger; adding to an existing batch shows
            // only the batch number.
            bool isCreateBatchAction = args.Row.ProcessAction == TALMETIAProcessActionAttribute.NewBatch;

            PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.glBatchBranchID>(args.Cache, isCreateBatchAction);
            PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.glBatchDateEntered>
                                                    (args.Cache, isCreateBatchAction);
            PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.glBatchFinPeriodID>
                                                    (args.Cache, isCreateBatchAction);
            PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.glBatchLedgerID>
                                                    (args.Cache, isCreateBatchAction);
            PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.glBatchNbr>
                                                    (args.Cache, !isCreateBatchAction);


            PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.glBatchBranchID>(args.Cache, args.Row
                                                                                    , isCreateBatchAction);
            PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.glBatchDateEntered>(args.Cache, args.Row
                                                                                    , isCreateBatchAction);
            PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.glBatchFinPeriodID>(args.Cache, args.Row
                                                                                    , isCreateBatchAction);
            PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.glBatchLedgerID>(args.Cache, args.Row
                                                                                    , isCreateBatchAction);
            PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.glBatchNbr>(args.Cache, args.Row
                                                                                    , !isCreateBatchAction);

            // Empty-field warnings are raised only when integration is enabled. Account and sub
            // are flagged in both modes because every line written uses them.
            if (isGLIntegrationEnabled)
            {
                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchBranchID>(args.Row,
                                                args.Row.GLBatchBranchID,
                                                isCreateBatchAction && args.Row.GLBatchBranchID == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchDateEntered>(args.Row,
                                                args.Row.GLBatchDateEntered,
                                                isCreateBatchAction && args.Row.GLBatchDateEntered == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchFinPeriodID>(args.Row,
                                                args.Row.GLBatchFinPeriodID,
                                                isCreateBatchAction && args.Row.GLBatchFinPeriodID == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchLedgerID>(args.Row,
                                                args.Row.GLBatchLedgerID,
                                                isCreateBatchAction && args.Row.GLBatchLedgerID == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchNbr>(args.Row,
                                                args.Row.GLBatchNbr,
                                                !isCreateBatchAction && args.Row.GLBatchNbr == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchAccount>(args.Row,
                                                args.Row.GLBatchAccount,
                                                args.Row.GLBatchAccount == null ?
                                                exception : null);

                args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.glBatchSubID>(args.Row,
                                                args.Row.GLBatchSubID,
                                                args.Row.GLBatchSubID == null ?
                                                exception : null);
            }
        }
        #endregion

        #endregion
        #endregion

        #region Methods to Upload Commissions to a GL Batch
        /// <summary>
        /// Inserts the header only into the JournalEntry cache, where it becomes
        /// BatchModule.Current; it reaches the database with the lines when the batch is saved.
        /// AutoReverse is set on every batch created here.
        /// </summary>
        private Batch InsertGLBatchDoc(JournalEntry graphJournalEntry, TALMETIACalculateCommissionFilter filter)
        {
            var glBatch = new Batch()
            {
                Module            = BatchModule.GL,
                DateEntered       = filter.GLBatchDateEntered,
                FinPeriodID       = filter.GLBatchFinPeriodID,
                BranchID          = filter.GLBatchBranchID,
                LedgerID          = filter.GLBatchLedgerID,
                Description       = "Auto generated by the Advanced Commissions module",
                AutoReverse       = true
            };

            return graphJournalEntry.BatchModule.Insert(glBatch);
        }

        /// <summary>
        /// Appends conditions for each filter field that has a value; the FromCurrent operands read
        /// the values from the current filter row, so the filter argument only decides which
        /// conditions are added.
        /// </summary>
        protected override BqlCommand FilterCommission(TALMETIACalculateCommissionFilter filter, BqlCommand bqlCommand)
        {
            var bqlCommandToUse = bqlCommand;

            // An always-false condition makes the grid empty when GL integration is disabled, so
            // nothing can be selected for processing.
            if (!IsGLIntegrationEnabled())
                return bqlCommandToUse.WhereAnd<Where<True.IsEqual<False>>>();

            if (filter.CommissionPlanId != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.commissionPlanId.IsEqual<TALMETIACalculateCommissionFilter.commissionPlanId.FromCurrent>>>();

            if (filter.CommissionDateFrom != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.commissionDate.IsGreaterEqual<TALMETIACalculateCommissionFilter.commissionDateFrom.FromCurrent>>>();

            if (filter.CommissionDateTo != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.commissionDate.IsLessEqual<TALMETIACalculateCommissionFilter.commissionDateTo.FromCurrent>>>();

            if (filter.Frequency != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.frequency.IsEqual<TALMETIACalculateCommissionFilter.frequency.FromCurrent>>>();

            if (filter.PayoutType != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.payoutType.IsEqual<TALMETIACalculateCommissionFilter.payoutType.FromCurrent>>>();

            if (filter.SalesPersonId != null)
                bqlCommandToUse = bqlCommandToUse.WhereAnd<Where<TALMETIACommission.salesPersonId.IsEqual<TALMETIACalculateCommissionFilter.salespersonId.FromCurrent>>>();

            return bqlCommandToUse;
        }

        /// <summary>
        /// Treats a null flag as disabled.
        /// </summary>
        private bool IsGLIntegrationEnabled()
        {
            return TALMETIASetup.Current.EnableGLIntegration == true;
        }

        /// <summary>
        /// Adds one debit line per commission and a single credit for their sum. For example,
        /// amounts of 100, 50 and null give debits of 100 and 50, an empty line and a credit of
        /// 150, so the batch balances. If the total is zero or negative, no credit line is added.
        /// </summary>
        private void UploadCommissionsToGLBatch(List<TALMETIACommission> commissions, JournalEntry graphJournalEntry)
        {
            decimal totalLineAmount;
            var glTranInserted = new List<GLTranCommission>();

            totalLineAmount = default(decimal);

            foreach (var commission in commissions)
            {
                // Branch comes from the current batch and account/sub from the filter; project,
                // task, date, description and debit amount come from the commission.
                var newLedgerTransaction = new GLTran()
                {
                    BranchID    = graphJournalEntry.BatchModule.Current.BranchID,
                    AccountID   = this.Filter.Current?.GLBatchAccount,
                    SubID       = this.Filter.Current?.GLBatchSubID,
                    ProjectID   = commission?.ProjectId,
                    TaskID      = commission?.TaskId,
                    TranDate    = commission.CommissionDate,
                    TranDesc    = commission.Description,
                    CuryDebitAmt = commission.AmountToPay
                };

                // Null amounts are left out of the total rather than counted as zero.
                totalLineAmount = commission.AmountToPay == null ? totalLineAmount
                                  : totalLineAmount + (decimal)commission.AmountToPay;

                // Inserting first lets the cache assign the line number and create the extension,
                // then Update records the commission id so it is saved with the line.
                newLedgerTransaction = graphJournalEntry.GLTranModuleBatNbr.Insert(newLedgerTransaction);
                CWACGLTranExt extension = graphJournalEntry.GLTranModuleBatNbr.Cache.GetExtension<CWACGLTranExt>(newLedgerTransaction);
                if (extension != null)
                    extension.UsrTALMETIACommissionID = commission.CommissionId;

                newLedgerTransaction = graphJournalEntry.GLTranModuleBatNbr.Update(newLedgerTransaction);

                // Keeps commission-to-line pairs from before the save, so the error handler can
                // find which commission a failing line belongs to.
                glTranInserted.Add(new GLTranCommission() { CommissionId = commission.CommissionId, GLTranLineNbr = newLedgerTransaction.LineNbr });
            }
            if (totalLineAmount > decimal.Zero)
            {
                var balanceLedgerTransaction = new GLTran()
                {
                    BranchID     = graphJournalEntry.BatchModule.Current.BranchID,
                    AccountID    = this.Filter.Current?.GLBatchAccount,
                    SubID        = this.Filter.Current?.GLBatchSubID,
                    TranDesc     = GLTRAN_DESC_FOR_CREDIT_COMMISSION,
                    CuryCreditAmt = totalLineAmount
                };

                balanceLedgerTransaction = graphJournalEntry.GLTranModuleBatNbr.Insert(balanceLedgerTransaction);
            }

            try
            {

                // The batch save and the commission updates share one transaction; if anything
                // throws before Complete, all of it is rolled back.
                using (var transaction = new PXTransactionScope())
                {
                    graphJournalEntry.Actions.PressSave();

                    // Re-reads the batch lines after saving so the stored line numbers are used.
                    // For an existing batch this includes its earlier lines, and the first line
                    // matching a commission id is taken.
                    var newGLTrans = graphJournalEntry.GLTranModuleBatNbr.Select().RowCast<GLTran>().ToList();
                    var glTranCommissionsCreated = new List<GLTranCommission>();

                    foreach (var glTran in newGLTrans)
                    {
                        var extension = graphJournalEntry.GLTranModuleBatNbr.Cache.GetExtension<CWACGLTranExt>(glTran);
                        if (extension != null)
                            glTranCommissionsCreated.Add(new GLTranCommission { CommissionId = extension.UsrTALMETIACommissionID, GLTranLineNbr = glTran.LineNbr });
                    }

                    foreach (var commission in commissions)
                    {
                        // Every commission receives the batch number even when no matching line is
                        // found; only the line number depends on a match.
                        commission.GLBatchNbr = graphJournalEntry.BatchModule.Current?.BatchNbr;

                        var glTranCommission = glTranCommissionsCreated?.FirstOrDefault(row => row.CommissionId == commission.CommissionId);
                        if (glTranCommission != null)
                            commission.GLTranLineNbr = glTranCommission.GLTranLineNbr;

                        Commissions.Update(commission);
                    }
                    // Persists only updates of the commission cache.
                    Commissions.Cache.Persist(PXDBOperation.Update);

                    transaction.Complete();
                }
            }
            catch (PXOuterException outerException)
            {
                // The row carried by the exception tells whether the batch header or one of its
                // lines failed; in both cases the full message chain goes to the trace and a short
                // error is thrown.
                if (outerException.Row is Batch)
                {
                    PXTrace.WriteError(GetFullErrorMessage(outerException.Message, outerException.InnerMessages));
                    throw new PXException("There was an error inserting the batch document. Review the trace for more details");
                }
                else if (outerException.Row is GLTran glTranRow)
                {
                    // Maps the failing line back to its commission by line number, then marks that
                    // commission's processing row using its index in the selected list.
                    var glTranCommissionRow = glTranInserted.FirstOrDefault(row => row.GLTranLineNbr == glTranRow.LineNbr);
                    if (glTranCommissionRow != null)
                    {
                        var failedCommission = commissions.FirstOrDefault(row => row.CommissionId == glTranCommissionRow.CommissionId);
                        if (failedCommission != null)
                            PXProcessing<TALMETIACommission>.SetError(commissions.IndexOf(failedCommission), "There was an error inserting the commission in the batch document. Review the trace for more details");
                    }

                    PXTrace.WriteError(GetFullErrorMessage(outerException.Message, outerException.InnerMessages));
                    throw new PXException("There was an error inserting the commission in the batch document. Review the trace for more details");
                }

                // Failures on any other row type are rethrown unchanged.
                throw;
            }
            catch (Exception outerException)
            {
                throw outerException;
            }
        }

        /// <summary>
        /// Joins the main message and each inner message with a space after each. For example, "A"
        /// with inner messages "B" and "C" gives "A B C ".
        /// </summary>
        private string GetFullErrorMessage(string message, string[] innerMessages)
        {
            string fullMessageToShow = message + BLANK;

            foreach (var innerMessage in innerMessages)
            {
                fullMessageToShow = fullMessageToShow + innerMessage + BLANK;
            }

            return fullMessageToShow;
        }

        #endregion

        #region Local Types

        /// <summary>
        /// Pairs a commission id with the line number of the GL line created for it. Used both to
        /// map failing lines back to commissions and to write line numbers after the save.
        /// </summary>
        private class GLTranCommission
        {
            public int? CommissionId { get; set; }
            public int? GLTranLineNbr { get; set; }
        }
        #endregion
    }
}
