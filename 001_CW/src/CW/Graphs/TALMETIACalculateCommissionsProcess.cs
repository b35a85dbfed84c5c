/*
 * Lists the commission plans the current user may see, narrowed by a filter, and recalculates
 * commissions for the plans the user selects. Users without super-admin rights see only plans
 * linked to their own salesperson. The filter's salesperson is copied onto each plan's
 * CalCommissionsSalesPersonId, which later limits both which old rows are deleted and which
 * salesperson mappings reach the calculation processor. For each plan, processing runs in its own
 * transaction on a fresh graph instance: it deletes that plan's previously calculated commissions,
 * gets commissions from a processor chosen by the injected factory, then inserts and persists
 * them. The license row controls whether the filter can be edited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Common;
using PX.Common.Extensions;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.Common.Extensions;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Factories.Interfaces;
using AdvancedCommission.Common;
using AdvancedCommission.Common.Extensions;
using static AdvancedCommission.CW.Graphs.TALMETIACalculateCommissionsProcess;
using static AdvancedCommission.CW.Processors.AdministrationSecurity;

namespace AdvancedCommission.CW.Graphs
{
    public class TALMETIACalculateCommissionsProcess : PXGraph<TALMETIACalculateCommissionsProcess>
    {
        /// <summary>
        /// Bound to the plan() handler, which opens the current plan in its maintenance screen.
        /// </summary>
        public PXAction<TALMETIACommissionPlan> Plan;
        /// <summary>
        /// Holds a single row whose IsLicensed is filled by the RowInserting handler and read by
        /// the filter's RowSelected handler.
        /// </summary>
        public PXFilter<TALMETIALicense> License;
        public PXFilter<TALMETIACalculateCommissionFilter> Filter;
        /// <summary>
        /// Rows come from the plans() delegate, and the process delegate is attached in the
        /// constructor.
        /// </summary>
        public PXFilteredProcessing<TALMETIACommissionPlan, TALMETIACalculateCommissionFilter> Plans;

        public PXSelect<TALMETIACommission> Commissions;
        public PXSelect<TALMETIACommissionPlanBucket> CommissionPlanBuckets;
        public PXSelect<TALMETIACommissionPlanBucketDetail> CommissionPlanBucketsDetails;
        /// <summary>
        /// These views take their Required parameters positionally, in the order the Where clause
        /// lists them, e.g. ArInvoicesByDocType.Select(refNbr, docType).
        /// </summary>
        public PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>, And<ARInvoice.docType, Equal<Required<ARInvoice.docType>>>>> ArInvoicesByDocType;
        public PXSelect<ARTran, Where<ARTran.refNbr, Equal<Required<ARTran.refNbr>>, And<ARTran.lineNbr, Equal<Required<ARTran.lineNbr>>, And<ARTran.tranType, Equal<Required<ARTran.tranType>>>>>> ArTransactionByDocType;
        public PXSelect<ARTran, Where<ARTran.sOOrderNbr, Equal<Required<ARTran.sOOrderNbr>>, And<ARTran.sOOrderType, Equal<Required<ARTran.sOOrderType>>, And<ARTran.sOOrderLineNbr, Equal<Required<ARTran.sOOrderLineNbr>>>>>> ArTransaction;
        public PXSelect<ARAdjust, Where<ARAdjust.adjdDocType, Equal<Required<ARAdjust.adjdDocType>>, And<ARAdjust.adjdRefNbr, Equal<Required<ARAdjust.adjdRefNbr>>>>> CWAdvancedComissionAdjust;
        public PXSelect<PX.Objects.PM.PMTask, Where<PX.Objects.PM.PMTask.taskID, Equal<Required<PX.Objects.PM.PMTask.taskID>>>> CWAdvancedComissionTasks;
        public PXSelect<PX.Objects.PM.PMProject, Where<PX.Objects.PM.PMProject.contractID, Equal<Required<PX.Objects.PM.PMProject.contractID>>>> CWAdvancedComissionProjects;
        public PXSelect<PX.Objects.SO.SOLine, Where<PX.Objects.SO.SOLine.noteID, Equal<Required<PX.Objects.SO.SOLine.noteID>>>> SalesOrderLinesByNoteId;
        public PXSelect<PX.Data.Maintenance.GI.GIResult, Where<PX.Data.Maintenance.GI.GIResult.designID, Equal<Required<PX.Data.Maintenance.GI.GIResult.designID>>, And<PX.Data.Maintenance.GI.GIResult.lineNbr, Equal<Required<PX.Data.Maintenance.GI.GIResult.lineNbr>>>>> GiResultsTable;

        /// <summary>
        /// Appends a six-character Unicode string attribute with an input mask to the commission's
        /// uoM field, for this graph only.
        /// </summary>
        [PXDBString(6, IsUnicode = true, InputMask = ">aaaaaa")]
        [PXMergeAttributes(Method = MergeMethod.Append)]
        protected virtual void _(Events.CacheAttached<TALMETIACommission.uoM> e) { }

        /// <summary>
        /// Chooses, per plan, the processor that produces the commission rows in
        /// CalculateCommissionsForPlan.
        /// </summary>
        [InjectDependency]
        public ICalculationProcessorFactory CalculationProcessorFactory { get; set; }

        public TALMETIACalculateCommissionsProcess()
        {
            // The delegate is static, so the framework can run it in a long operation on the
            // selected rows without this screen instance.
            Plans.SetProcessDelegate(ProcessCommissionPlan);
        }
        public virtual IEnumerable plans()
        {
            IQueryable<TALMETIACommissionPlan> allPlans = Select<TALMETIACommissionPlan>();

            // Roles decide whether every plan is visible or only the plans mapped to the user's
            // salesperson.
            var rolesOfCurrentUser = GetUsersInRoles(this, this.Accessinfo.UserName);

            if (!UserHasSuperAdminRights(this, rolesOfCurrentUser))
            {
                var salespersonId = GetEmployee(this, this.Accessinfo.UserID)?.SalesPersonID;

                // A user whose employee record has no salesperson gets an empty list, even if
                // plans exist.
                if(salespersonId != null)
                {
                    var plansAssociatedWithSalesPerson = GetSalespersonCommissionPlan(this, salespersonId).ToList();

                    var plans = new List<TALMETIACommissionPlan>();

                    // A plan is added once for each matching mapping row, so a salesperson mapped
                    // twice to one plan sees that plan twice.
                    foreach (var plan in allPlans)
                    {
                        foreach (var associatedPlan in plansAssociatedWithSalesPerson)
                        {
                            if (plan.CommissionPlanId == associatedPlan.CommissionPlanId)
                            {
                                plans.Add(plan);
                            }
                        }
                    }

                    if (Filter.Current != null)
                    {
                        return FilterCommissionPlans(this, Filter.Current, plans);
                    }
                    return plans;
                }
                return allPlans.ToEmptyList();
            }

            // Super admins get every plan, filtered only when a filter row exists.
            if (Filter.Current != null)
            {
                return FilterCommissionPlans(this, Filter.Current, allPlans);
            }
            return allPlans;
        }

        [PXButton]
        [PXUIField]
        protected virtual void plan()
        {
            TALMETIACommissionPlanMaint plans = CreateInstance<TALMETIACommissionPlanMaint>();
            // Handing over the processing row as the maintenance graph's current record makes the
            // new window open on that plan.
            plans.CommissionPlan.Current = Plans.Current;
            PXRedirectHelper.TryRedirect(plans, PXRedirectHelper.WindowMode.NewWindow);
        }

        private IEnumerable<TALMETIASalesPersonCommissionPlan> GetSalespersonCommissionPlan(PXGraph graph, int? salespersonId)
        {
            // Returns only the mapping rows of the given salesperson, whether or not that
            // salesperson is active.
            return SelectFrom<TALMETIASalesPersonCommissionPlan>.Where<TALMETIASalesPersonCommissionPlan.salespersonId.IsEqual<P.AsInt>>.View.Select(graph, salespersonId).FirstTableItems;
        }

        private void CalculateCommissions(IReadOnlyList<TALMETIACommissionPlan> plans)
        {
            // Indices rather than plans are passed so that SetInfo, SetWarning and SetError
            // messages attach to the matching row of the processing grid.
            Enumerable.Range(0, plans.Count).ForEach((int index) =>
            {
                PerformPlanCalculation(plans, index);
            });
        }

        private void PerformPlanCalculation(IReadOnlyList<TALMETIACommissionPlan> plans, int index)
        {
            var plan = plans[index];

            try
            {
                // If any step below throws, the scope is not completed, so the delete and inserts
                // for this plan roll back. The error is shown on the row, and the loop continues
                // with the next plan.
                using var ts = new PXTransactionScope();

                CleanExistingCommissions(plan);
                // This message is a default; ValidateEmptyCommissionResult or the catch block
                // replaces it for the same row.
                PXProcessing.SetInfo(index, "Commission processed successfully");
                CalculateCommissionsForPlan(plan, index);

                // Persist saves the commissions inserted into the cache. It must run before
                // Complete so they commit with the earlier delete.
                Persist();
                ts.Complete();
            }
            catch (Exception ex)
            {
                PXProcessing.SetError(index, ex.Message);
            }
        }
        private void CalculateCommissionsForPlan(TALMETIACommissionPlan plan, int index)
        {
            // Throws a PXException for inactive plans, or for roll-up plans without an active
            // salesperson, which skips calculation for that plan.
            ValidateCommissionPlan(plan);

            var salesPersonCommissionPlans = GetSalesPersonCommissionPlans(plan);
            // The processor receives the plan and its active salesperson mappings, already limited
            // to one salesperson when the filter set one.
            var commissions = CalculationProcessorFactory.GetCalculationProcessor(plan, this).Calculate(plan, salesPersonCommissionPlans).ToList();

            ValidateEmptyCommissionResult(commissions, plan, index);

            // Rows are only cached here; they reach the database through Persist in
            // PerformPlanCalculation.
            Commissions.Cache.InsertAll(commissions);
        }

        private void CleanExistingCommissions(TALMETIACommissionPlan plan)
        {
            // Deletes only this plan's rows that are calculated and of commission type; rows with
            // other statuses or types stay. These are the same criteria GetCalculatedCommissions
            // uses.
            var restrictions = new List<PXDataFieldRestrict>(3)
            {
                new PXDataFieldRestrict("commissionPlanId", plan?.CommissionPlanId),
                new PXDataFieldRestrict("status", TALMETIACommissionCalculationStatusAttribute.Calculated),
                new PXDataFieldRestrict("commissionType", TALMETIACommissionTypeAttribute.Commission)
            };

            // With a salesperson chosen in the filter, only that salesperson's calculated rows are
            // removed and recalculated. Other salespeople's rows for the plan remain.
            if (plan.CalCommissionsSalesPersonId != null)
            {
                restrictions.Add(new PXDataFieldRestrict("SalesPersonId", plan?.CalCommissionsSalesPersonId));
            }
            
            // PXDatabase.Delete goes straight to the database and bypasses the cache, so cached
            // copies of the deleted rows must be dropped next.
            PXDatabase.Delete<TALMETIACommission>(restrictions.ToArray());

            // Clearing both the cache and the query cache keeps stale deleted rows from being read
            // or persisted again in this graph.
            Commissions.Cache.Clear();
            Commissions.Cache.ClearQueryCache();
        }

        private void ValidateCommissionPlan(TALMETIACommissionPlan plan)
        {
            // A null IsActive counts as inactive.
            if (!plan.IsActive.HasValue || !plan.IsActive.Value)
            {
                throw new PXException("This plan is not active");
            }

            // Only roll-up plans need an active mapped salesperson up front; other plans rely on
            // the empty-result warning instead.
            if (plan.IsRollUpPlan.GetValueOrDefault() && !DoesAnyActiveSalesPersonsExist(plan))
            {
                throw new PXException("No active Salesperson is assigned to this plan");
            }
        }

        private bool DoesAnyActiveSalesPersonsExist(TALMETIACommissionPlan plan)
        {
            return GetSalesPersonCommissionPlans(plan).Any();
        }

        private IEnumerable<TALMETIASalesPersonCommissionPlan> GetSalesPersonCommissionPlans(TALMETIACommissionPlan plan)
        {
            // Joins active salespeople to their plan mappings and keeps mappings for this plan.
            // For example, with salesperson 5 selected, only 5's mapping is returned, and only if
            // 5 is active.
            if (plan.CalCommissionsSalesPersonId != null) {
                return Select<SalesPerson>()
                .Where(salesPerson => salesPerson.IsActive == true && salesPerson.SalesPersonID == plan.CalCommissionsSalesPersonId)
                .Join(Select<TALMETIASalesPersonCommissionPlan>(),
                salesPerson => salesPerson.SalesPersonID,
                commissionPlan => commissionPlan.SalesPersonId,
                (salesPerson, commissionPlan) => commissionPlan)
                .Where(mapping => mapping.CommissionPlanId == plan.CommissionPlanId);
            }
            // Without a selected salesperson, every active salesperson mapped to the plan is
            // returned.
            return Select<SalesPerson>()
                .Where(salesPerson => salesPerson.IsActive == true)
                .Join(Select<TALMETIASalesPersonCommissionPlan>(),
                salesPerson => salesPerson.SalesPersonID,
                commissionPlan => commissionPlan.SalesPersonId,
                (salesPerson, commissionPlan) => commissionPlan)
                .Where(mapping => mapping.CommissionPlanId == plan.CommissionPlanId);
        }

        private IEnumerable<TALMETIACommission> GetCalculatedCommissions(TALMETIACommissionPlan plan)
        {
            // Uses the same plan, status and type criteria as the deletion in
            // CleanExistingCommissions.
            return Select<TALMETIACommission>().Where(commission => 
                commission.CommissionPlanId == plan.CommissionPlanId
                && commission.Status == TALMETIACommissionCalculationStatusAttribute.Calculated
                && commission.CommissionType == TALMETIACommissionTypeAttribute.Commission
            );
        }

        private static void ProcessCommissionPlan(List<TALMETIACommissionPlan> plans)
        {
            // A new graph instance keeps the long operation's caches apart from those of the
            // screen that started it.
            TALMETIACalculateCommissionsProcess graph = CreateInstance<TALMETIACalculateCommissionsProcess>();

            // Runs before any plan is touched. A throw here fails the whole batch, with no per-row
            // messages.
            ValidateConcurrentOperations();

            try
            {
                graph.CalculateCommissions(plans);
            }
            finally
            {
                // Set in finally so the flag is raised even when the batch throws.
                PXLongOperation.SetCustomInfo(true, "CalculationProcessFinished");
            }
        }

        private static void ValidateEmptyCommissionResult(IEnumerable<TALMETIACommission> commissions, TALMETIACommissionPlan plan, int index)
        {
            if (commissions.IsEmpty())
            {
                // A plan of type "Q" gets the target-not-met message; every other type gets the
                // no-invoice message.
                string warningMessage = plan.Type.Equals("Q")
                    ? "Target is not met. No commissions were calculated for this Plan"
                    : "No invoice met the criteria defined in this plan";

                PXProcessing.SetWarning(index, warningMessage);
            }
            else
            {
                PXProcessing.SetInfo(index, "Ok");
            }
        }

        private static void ValidateConcurrentOperations()
        {
            // The check fails when the long-operation task list holds more than one task for this
            // screen id.
            if (PXLongOperation.GetTaskList()
                .Count(taskInfo => taskInfo.Screen.StartsWith("CW.50.10.00")) > 1)
            {
                throw new PXException("Another calculation is currently running for this plan. Please make sure the calculation is being processed by one user in one browser tab at a time");
            }
        }

        private static IEnumerable<TALMETIACommissionPlan> FilterCommissionPlans(TALMETIACalculateCommissionsProcess graph, TALMETIACalculateCommissionFilter filter, IEnumerable<TALMETIACommissionPlan> plans)
        {
            // Each non-null filter field adds another deferred Where, so the conditions combine
            // with AND and run only when the result is enumerated.
            if (filter.CommissionPlanId != null)
            {
                plans = plans.Where(plan => plan.CommissionPlanId == filter.CommissionPlanId);
            }
            if (filter.StartDateFrom != null)
            {
                // When any date bound is set, plans with a null date on that side are excluded.
                plans = plans.Where(plan => plan.StartDate != null && plan.StartDate >= filter.StartDateFrom);
            }
            if (filter.StartDateTo != null)
            {
                plans = plans.Where(plan => plan.StartDate != null && plan.StartDate <= filter.StartDateTo);
            }
            if (filter.EndDateFrom != null)
            {
                plans = plans.Where(plan => plan.EndDate != null && plan.EndDate >= filter.EndDateFrom);
            }
            if (filter.EndDateTo != null)
            {
                plans = plans.Where(plan => plan.EndDate != null && plan.EndDate <= filter.EndDateTo);
            }
            if (filter.Status != null)
            {
                // Any status other than Active selects inactive plans.
                bool isActive = filter.Status == TALMETIACommissionPlanStatusAttribute.Active ? true : false;

                plans = plans.Where(plan => plan.IsActive == isActive);
            }
            if (filter.SalesPersonId != null)
            {
                PXResultset<TALMETIASalesPersonCommissionPlan> salesPersonPlans = PXSelect<TALMETIASalesPersonCommissionPlan, Where<TALMETIASalesPersonCommissionPlan.salespersonId, Equal<Required<TALMETIASalesPersonCommissionPlan.salespersonId>>>>.Select(graph, filter.SalesPersonId);

                if(salesPersonPlans != null)
                {
                    // The mapping rows are fetched once, and each plan is then matched against
                    // them in IsTheSalesPersonInPlan.
                    plans = plans.Where(plan => IsTheSalesPersonInPlan(plan.CommissionPlanId, salesPersonPlans));

                    //Set the filter salesperson to active salesperson in plan.
                    foreach (var plan in plans)
                    {
                        // This enumerates the filtered sequence and sets the salesperson on the
                        // plan objects themselves. The value then travels with the selected rows
                        // into CleanExistingCommissions and GetSalesPersonCommissionPlans.
                        plan.CalCommissionsSalesPersonId = filter.SalesPersonId;
                    }
                }
            }
            else
            {
                // Clearing the field keeps an earlier salesperson selection from lingering on plan
                // rows and still narrowing a later calculation.
                foreach (var plan in plans)
                {
                    plan.CalCommissionsSalesPersonId = null;
                }
            }

            return plans;
        }

        private static bool IsTheSalesPersonInPlan(int? commissionPlanId, PXResultset<TALMETIASalesPersonCommissionPlan> salesPersonPlans)
        {
            // A linear scan runs for each plan, so the cost grows with plans times mappings for
            // the salesperson.
            foreach (PXResult<TALMETIASalesPersonCommissionPlan> salesPersonPlan in salesPersonPlans)
            {
                var plan = (TALMETIASalesPersonCommissionPlan)salesPersonPlan;
                if(commissionPlanId == plan.CommissionPlanId)
                {
                    return true;
                }
            }
            return false;
        }

        protected virtual void _(Events.RowInserting<TALMETIALicense> args)
        {
            if (args.Row == null)
            {
                return;
            }

            // The license is checked only when the row is first inserted with IsLicensed unset;
            // after that, the cached value is reused.
            if (args.Row.IsLicensed == null)
            {
                args.Row.IsLicensed = Common.Utils.TALMETIAUtils.IsTheLicenseValid(this);
            }
        }

        protected virtual void _(Events.RowSelected<TALMETIACalculateCommissionFilter> args)
        {
            var isLicensed = License.Current.IsLicensed.Value;

            // When the license is invalid, the filter row cannot be inserted, updated or deleted.
            args.Cache.AllowInsert = isLicensed;
            args.Cache.AllowUpdate = isLicensed;
            args.Cache.AllowDelete = isLicensed;

            //Non valid license set up an exception to avoid the user process the filter.
            args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.commissionPlanId>(args.Row, null,
                isLicensed ?
                    null
                    : new PXSetPropertyException(args.Row, "No valid Advance Comission license key was found, please correct."));

            // When a salesperson is chosen, a warning on the field reminds that calculation is
            // limited to that salesperson; null clears it.
            args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.salespersonId>(args.Row, args.Row?.SalesPersonId,
                args.Row?.SalesPersonId == null ? null : new PXSetPropertyException(args.Row, "Commissions will be only calculated for the selected SalesPerson.", PXErrorLevel.Warning));
        }
    }
}
