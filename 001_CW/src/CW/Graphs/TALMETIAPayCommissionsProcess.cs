/*
 * Pays commissions whose status is ready for payment and bills the external sales reps among them.
 * The process delegate builds a fresh graph, picks the commissions whose sales person has a vendor
 * id, and groups them by sales person. For each group it saves AP documents in a transaction of
 * their own and records any failure in a log keyed by sales person. Each commission outside a
 * failed group is then marked Paid, and draws are posted through a second graph. Per-row results
 * are reported, this graph's changes are persisted, and an exception is thrown if any group
 * failed.
 */
using AdvancedCommission.AP.CacheExtensions;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CM.Extensions;
using PX.Objects.CR;
using PX.Objects.GL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
    public class TALMETIAPayCommissionsProcess : TALMETIABaseCommissionsProcess
    {
        /// <summary>
        /// Read once in the constructor into ApSetupRow; only its RequireControlTotal flag is used
        /// later, when bills are built.
        /// </summary>
        public PXSetup<APSetup> APSetupView;
        public APSetup ApSetupRow;

        #region Ctr's
        /// <summary>
        /// The processing delegate creates a new instance, so this constructor runs again there;
        /// that is how ApSetupRow and the status filter exist in the graph that does the work.
        /// </summary>
        public TALMETIAPayCommissionsProcess()
        {
            ApSetupRow = APSetupView.Current;

            this.FilterByThisCommissionStatus = new List<string>(1) { TALMETIACommissionCalculationStatusAttribute.ReadyForPayment };

            Commissions.SetProcessDelegate(PayCommissions);
        }
        #endregion
        #region Query

        /// <summary>
        /// Each filter field that has a value adds one Where clause; an empty filter returns the
        /// command unchanged. The clauses compare against the filter through FromCurrent, so the
        /// value comes from the cache's current filter row, and the passed object only decides
        /// which clauses are added.
        /// </summary>
        protected override BqlCommand FilterCommission(TALMETIACalculateCommissionFilter filter, BqlCommand bqlCommand)
        {
            var toReturn = bqlCommand;
            if (filter.CommissionPlanId.HasValue)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.commissionPlanId, Equal<TALMETIACalculateCommissionFilter.commissionPlanId.FromCurrent>>>();
            }
            if (filter.CommissionDateFrom.HasValue)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.commissionDate, GreaterEqual<TALMETIACalculateCommissionFilter.commissionDateFrom.FromCurrent>>>();
            }
            if (filter.CommissionDateTo.HasValue)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.commissionDate, LessEqual<TALMETIACalculateCommissionFilter.commissionDateTo.FromCurrent>>>();
            }
            if (filter.Frequency != null)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.frequency, Equal<TALMETIACalculateCommissionFilter.frequency.FromCurrent>>>();
            }
            if (filter.PayoutType != null)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.payoutType, Equal<TALMETIACalculateCommissionFilter.payoutType.FromCurrent>>>();
            }
            if (filter.SalesPersonId.HasValue)
            {
                toReturn = toReturn.WhereAnd<Where<TALMETIACommission.salesPersonId, Equal<TALMETIACalculateCommissionFilter.salespersonId.FromCurrent>>>();
            }

            return toReturn;
        }

        #endregion

        #region PayCommissions
        /// <summary>
        /// Static because it is the registered process delegate; it works on a fresh instance so
        /// the Commissions view, setup row and persistence all belong to that instance.
        /// </summary>
        private static void PayCommissions(List<TALMETIACommission> commissions)
        {
            var instance = CreateInstance<TALMETIAPayCommissionsProcess>();
            instance.ProcessCommissions(commissions);
        }
        private void ProcessCommissions(List<TALMETIACommission> commissions)
        {
            var apSetup = ApSetupRow;
            // One draw-posting graph is shared by every commission in the run;
            // PerformCommissionCalculation clears it before each use.
            var grPostDraw = CreateInstance<TALMETIACommissionPostDraws>();
            // Bills are created before any status change. The log is null when no commission
            // belongs to an external vendor, and otherwise holds only the groups that failed.
            var errorLog = CreateAPBillForExternalVendors(this, apSetup, GetBillingCommissions(this, commissions), commissions);
            bool canBeProcessed;
            var thereIsAnyFailedCommissions = false;
            var errorMsg = "";

            foreach (var commission in commissions)
            {
                canBeProcessed = true;
                // Find Failed Bacthes and verify if the commission on proccess is not one of it.
                if (errorLog != null)
                    foreach (var failedGroup in errorLog.FailedCommissions)
                    {
                        // Matching is by CommissionId. The first failed group that holds the
                        // commission supplies its error text, and the search stops there.
                        if (failedGroup.Value.Find(c => c.CommissionId == commission.CommissionId) != null)
                        {
                            canBeProcessed = false;
                            thereIsAnyFailedCommissions = true;
                            errorMsg = errorLog.ErrorLog[failedGroup.Key];
                            break;
                        }
                    }
                if (canBeProcessed)
                {
                    // Commissions whose sales person is not an external vendor, or whose group was
                    // billed, reach this step and become Paid.
                    PerformCommissionCalculation(grPostDraw, commission);
                    PXProcessing.SetInfo(commissions.IndexOf(commission), "Commission processed successfully");
                }
                else
                    PXProcessing.SetError(commissions.IndexOf(commission), $"Error processing commission: While creating AP Bill - {errorMsg}");
            }

            // Bills were already saved in their own transaction scopes, so this saves only the
            // status, pay date and bill reference changes held in this graph's cache.
            Persist();
            if (thereIsAnyFailedCommissions)
            {
                // Thrown after Persist, so the commissions that succeeded stay saved while the run
                // as a whole is still reported as failed.
                throw new PXException("At least one commission hasn't been processed.");
            }
        }

        /// <summary>
        /// Creates An AP Bill if the sales rep in the commission is an external vendor
        /// </summary>
        /// <param name="graph"></param>
        /// <param name="commissions"></param>
        private static TALMETIACommissionProcessLog CreateAPBillForExternalVendors(PXGraph graph, APSetup apSetup, List<TALMETIACommission> billingCommissions, List<TALMETIACommission> commissions)
        {
            // Returns null rather than an empty log, which lets the caller skip the failure
            // search.
            if (billingCommissions.Count == 0) return null;

            // Every key is a non-null sales person id, because GetBillingCommissions only keeps
            // commissions that match a vendor record. Keys are unique, so the Add calls to the log
            // dictionaries cannot collide.
            var commissionPerSalesPersonGroup = billingCommissions.GroupBy(commission => commission.SalesPersonId);

            var errorLog = new TALMETIACommissionProcessLog();
            foreach (var group in commissionPerSalesPersonGroup)
            {
                // One scope per sales person. A failure rolls back only that rep's documents,
                // because Dispose runs without Complete, and the other reps' bills remain.
                using (var ts = new PXTransactionScope())
                {
                    try
                    {
                        ProcessCommissionGroup(graph, apSetup, group, commissions);
                        ts.Complete();
					}
					catch (PXOuterException ex)
					{
                        string fieldsErrorMsg = CWACPXOuterExceptionHelper.GetFieldsErrorMsg(ex);

                        errorLog.FailedCommissions.Add(group.Key,group.ToList());
                        // The message is the exception text, with " Inner Errors: " and the field
                        // errors appended when the helper returns any.
                        errorLog.ErrorLog.Add(group.Key, $"{ex.Message}{(string.IsNullOrEmpty(fieldsErrorMsg) ? string.Empty : $" Inner Errors: {fieldsErrorMsg}")}");
                        ts.Dispose();
                    }
                    catch (Exception ex)
                    {
                        errorLog.FailedCommissions.Add(group.Key, group.ToList());
                        errorLog.ErrorLog.Add(group.Key, ex.Message);
                        ts.Dispose();
                    }
                }
            }
            return errorLog;
        }

        /// <summary>
        /// Creates an AP Bill for each sales rep of the commissions
        /// </summary>
        /// <param name="apSetup"></param>
        /// <param name="group"></param>
        /// <param name="commissions"></param>
        private static void ProcessCommissionGroup(PXGraph graph, APSetup apSetup, IGrouping<int?, TALMETIACommission> group, List<TALMETIACommission> commissions)
        {
            // If the sales person or its extension is missing, the method returns without a bill
            // and without an error, so the caller still marks these commissions Paid.
            var salesRepRow = PX.Objects.AR.SalesPerson.PK.Find(graph, group.Key);
            if (salesRepRow == null)
                return;

            TALMETIASalesPersonExt salesPersonExtRow = salesRepRow.GetExtension<TALMETIASalesPersonExt>();

            if (salesPersonExtRow == null)
                return;

            //Divide the commissions in groups by type
            var totalinvoices = group.Where(x => (x.CommissionType == TALMETIACommissionTypeAttribute.Commission || x.CommissionType == TALMETIACommissionTypeAttribute.Draw) && x.AmountToPay >= decimal.Zero).Sum(y => y.AmountToPay);
            var totaladr = group.Where(x => x.CommissionType == TALMETIACommissionTypeAttribute.Adjustment && x.AmountToPay >= decimal.Zero).Sum(y => y.AmountToPay);
            var totalinvoicesneg = group.Where(x => (x.CommissionType == TALMETIACommissionTypeAttribute.Commission || x.CommissionType == TALMETIACommissionTypeAttribute.Draw) && x.AmountToPay < decimal.Zero).Sum(y => y.AmountToPay);
            bool allToAdr = false;

            // With commission -150, draw +100 and adjustment +20 the sum is -30, so allToAdr is
            // set and the -150 moves to the ADR while +100 and +20 stay on the INV.
            if ((totalinvoices + totalinvoicesneg + totaladr) < 0)
            {
                allToAdr = true;
            }

            List<TALMETIACommission> invoices = new List<TALMETIACommission>(), ADRs = new List<TALMETIACommission>();
            // Negative adjustments always go to the ADR, and negative commissions or draws go
            // there only when allToAdr is set. Commissions of any other type are left off both
            // documents.
            foreach (var commission in group.ToList())
            {
                if (commission.CommissionType == TALMETIACommissionTypeAttribute.Commission || commission.CommissionType == TALMETIACommissionTypeAttribute.Draw)
                {
                    if (allToAdr == true && commission.AmountToPay < 0)
                        ADRs.Add(commission);
                    else
                        invoices.Add(commission);
                }
                else if (commission.CommissionType == TALMETIACommissionTypeAttribute.Adjustment)
                {
                    if (commission.AmountToPay < 0)
                        ADRs.Add(commission);
                    else
                        invoices.Add(commission);
                }
            }

            // One entry graph is used for both documents; CreateAPBillDocument clears it first, so
            // the ADR does not inherit the INV's cached rows.
            var apInvoiceGraph = CreateInstance<APInvoiceEntry>();

            if (invoices.Count > 0)
            {
                CreateAPBillDocument(apSetup, apInvoiceGraph, "INV", salesPersonExtRow.UsrTALMETIAVendorId, salesRepRow.SalesPersonCD, commissions, invoices);
            }
            if (ADRs.Count > 0)
            {
                CreateAPBillDocument(apSetup, apInvoiceGraph, "ADR", salesPersonExtRow.UsrTALMETIAVendorId, salesRepRow.SalesPersonCD, commissions, ADRs);
            }
        }

        /// <summary>
        /// Builds and saves one AP document with one line per commission, then writes the saved
        /// RefNbr back onto the matching entries of the full commissions list. The two lists
        /// differ: apBillCommissions gives the lines, and commissions receives the references.
        /// </summary>
        private static void CreateAPBillDocument(APSetup apSetup, APInvoiceEntry apInvoiceGraph, string docType, int? vendorID, string salesPersonCD, List<TALMETIACommission> commissions, List<TALMETIACommission> apBillCommissions)
        {
            var lineQty = 1;
            var billQty = -1;
            #region 1. Save Header
            apInvoiceGraph.Clear();

            // Inserting with only DocType set lets the graph apply its defaults for that type
            // before the fields below are copied in and applied through Update.
            var newApBill = apInvoiceGraph.Document.Insert(new APInvoice()
            {
                DocType = docType
            });
            newApBill = (APInvoice)apInvoiceGraph.Document.Cache.CreateCopy(newApBill);
            newApBill.VendorID = vendorID;
            newApBill.Hold = false;
            newApBill.DocDesc = "Commission Payment Import";
            // InvoiceNbr is the current local time formatted down to fractions of a second; the
            // same text also begins every line description.
            newApBill.InvoiceNbr = $"{DateTime.Now:MM/dd/yyyy hh:mm:ss.FFFFFFF}";
            // The header branch comes from the first commission only. Callers pass a non-empty
            // list, so First does not throw here.
            var commission = apBillCommissions.First();
            if (commission != null 
                && commission.BranchId != null)
            {
                newApBill.BranchID = commission.BranchId;
            }
            // >>Load Commission Setup from graph.
            TALMETIACommissionSetup csetup = PXSelect<TALMETIACommissionSetup>.Select(apInvoiceGraph);
            // When the setup enables the override, the pay account comes from the extension on the
            // business account of the header's branch. If no value is found, the defaulted account
            // is kept.
            if (csetup != null && csetup.ActivateCashActOverride == true)
            {
                BAccountR org = PXSelectJoin<BAccountR,
                    InnerJoin<Branch, On<Branch.bAccountID, Equal<BAccountR.bAccountID>,
                    And<Branch.branchID, Equal<Required<Branch.branchID>>>>>>
                    .Select(apInvoiceGraph, newApBill.BranchID);
                if (org != null)
                {
                    CWACBAccountExt ext = org.GetExtension<CWACBAccountExt>();
                    if (ext != null && ext.UsrCWACAPBillCashActOverride != null)
                        newApBill.PayAccountID = ext.UsrCWACAPBillCashActOverride;
                }
            }
                
            apInvoiceGraph.Document.Update(newApBill);
            #endregion
            #region 2. Save Lines
            foreach (var apBillCommission in apBillCommissions)
            {
                var newLine = new APTran();
                if (apBillCommission.BranchId != null)
                {
                    newLine.BranchID = apBillCommission.BranchId;
                }
                newLine = apInvoiceGraph.Transactions.Insert(newLine);
                newLine = (APTran)apInvoiceGraph.Transactions.Cache.CreateCopy(newLine);
                newLine.TranDesc = $"{newApBill.InvoiceNbr} {salesPersonCD}";
                newLine.Qty = lineQty;
                newLine.ProjectID = 0;
                // Each line has a quantity of 1 with the amount as its unit cost. For an ADR the
                // amount is multiplied by -1, so a -50 adjustment becomes a line of 50 on the
                // debit adjustment.
                var total = docType == "ADR" ? apBillCommission.AmountToPay * billQty : apBillCommission.AmountToPay;
                newLine.CuryUnitCost = total;  //INV -> PayAmount; ADR -> PayAmount * -1
                newLine.CuryLineAmt = total; //Qty * UnitCost
                // The commission id stored on the line is the only link used later to write the
                // bill reference back.
                var tranRowExt = apInvoiceGraph.Transactions.Cache.GetExtension<TALMETIAApTranExt>(newLine);

                if (tranRowExt != null)
                    tranRowExt.UsrTALMETIACommissionId = apBillCommission.CommissionId;
                newLine = apInvoiceGraph.Transactions.Update(newLine);
            }
            #endregion
            // When control totals are required, the document total is copied from the balance
            // worked out from the lines, so the save is not stopped by a mismatch.
            if (apSetup.RequireControlTotal == true)
            {
                newApBill = apInvoiceGraph.Document.Current;
                newApBill.CuryOrigDocAmt = newApBill.CuryDocBal;
                apInvoiceGraph.Document.Update(newApBill);
            }
            apInvoiceGraph.Save.Press();

            #region Update Referenced Number on commission
            var index = -1;
            // Lines are read back after the save so that RefNbr holds the saved number. A line
            // without the extension, or with an id that is not in the list, throws; inside the
            // caller's scope that rolls back this rep's documents and logs the group as failed.
            foreach (PXResult<APTran> result in apInvoiceGraph.Transactions.Select())
            {
                var transaction = (APTran)result;
                var tranRowExt = apInvoiceGraph.Transactions.Cache.GetExtension<TALMETIAApTranExt>(transaction);
                if (tranRowExt == null)
                    throw new PXException();
                index = commissions.FindIndex(c => c.CommissionId == tranRowExt.UsrTALMETIACommissionId);
                if (index == -1)
                    throw new PXException();
                commissions[index].BillReferenceNumber = transaction.RefNbr;
            }
            #endregion
        }

        /// <summary>
        /// All sales person ids go into a single query, which keeps only sales persons that have a
        /// vendor id. The commissions are then filtered against that result. The list is empty when
        /// no commission has a sales person or no match is found.
        /// </summary>
        private static List<TALMETIACommission> GetBillingCommissions(PXGraph graph, List<TALMETIACommission> commissions)
        {
            var salesRepIds = new List<int?>();
            var billingCommissions = new List<TALMETIACommission>();

            foreach (var commission in commissions)
            {
                if (commission.SalesPersonId != null)
                    salesRepIds.Add(commission.SalesPersonId);
            }

            if (salesRepIds.Count > 0)
            {
                var salesRepsIdsArray = salesRepIds.ToArray();
                var externalVendors =
                PXSelect<SalesPerson,
                    Where<SalesPerson.salesPersonID, In<Required<SalesPerson.salesPersonID>>,
                       And<TALMETIASalesPersonExt.usrTALMETIAVendorId, IsNotNull>>>
                       .Select(graph, salesRepsIdsArray);
                if (externalVendors.Count > 0)
                {
                    billingCommissions = commissions.Where(x => IsAnExternalVendor(x.SalesPersonId, externalVendors)).ToList();
                }
            }

            return billingCommissions;
        }

        /// <summary>
        /// A linear scan of the query result; a null id never matches, because the sales persons
        /// found all carry an id.
        /// </summary>
        private static bool IsAnExternalVendor(int? salesPersonId, PXResultset<SalesPerson> externalVendors)
        {
            foreach (SalesPerson externalVendor in externalVendors)
            {
                if (externalVendor.SalesPersonID == salesPersonId)
                    return true;
            }
            return false;
        }
        #endregion

        #region Process Commisions
        /// <summary>
        /// Only commissions still ready for payment are changed: the pay date is set to the
        /// processing time and the status to Paid in this graph's cache. A draw is also posted and
        /// saved at once by the shared graph, before this graph persists.
        /// </summary>
        private void PerformCommissionCalculation(TALMETIACommissionPostDraws grPostDraw, TALMETIACommission commission)
        {
            if (commission.Status == TALMETIACommissionCalculationStatusAttribute.ReadyForPayment)
            {
                commission.PayDate = DateTime.Now;  //Set Pay date = processing date
                commission.Status = TALMETIACommissionCalculationStatusAttribute.Paid;
                Commissions.Update(commission);

                if (commission.CommissionType == TALMETIACommissionTypeAttribute.Draw)
                {
                    grPostDraw.Clear();
                    grPostDraw.PostDraw(commission);
                    grPostDraw.Actions.PressSave();
                }
            }
        }
        #endregion
    }
}
