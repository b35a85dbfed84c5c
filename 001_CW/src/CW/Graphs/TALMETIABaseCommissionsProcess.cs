/*
 * Shared base graph for the commission processing screens: it owns the filter, the selectable
 * Commissions list joined to invoice, salesperson and vendor, and the view delegate that builds
 * its query. The delegate starts from a status IN condition fed by FilterByThisCommissionStatus,
 * which derived graphs set or which the GL batch screen loads from the allowed-status setup. Users
 * without super admin rights get a query built for them instead, and the derived FilterCommission
 * then appends filter conditions before the page is read. Event handlers blank zero amounts on
 * invoice lines, keep filter dates from passing the business date, and rename some column headers.
 */
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Processors;
using AdvancedCommission.Common.Extensions;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.IN;
using PX.Objects.TX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
    /// <summary>
    /// This is a base class that provides all available commission lines
    /// We must have the same filter and functions on all processing screens, therefore all such screens extend this class.
    /// </summary>
    public class TALMETIABaseCommissionsProcess : PXGraph<TALMETIABaseCommissionsProcess>
    {
        public PXFilter<TALMETIACalculateCommissionFilter> Filter;
        public PXCancel<TALMETIACalculateCommissionFilter> Cancel;

        [PXFilterable]
        public PXFilteredProcessingJoin<
            TALMETIACommission,
            TALMETIACalculateCommissionFilter,
            LeftJoin<ARRegister, On<TALMETIACommission.invoiceDocumentType.IsEqual<ARRegister.docType>
                                   .And<TALMETIACommission.invoiceReferenceNumber.IsEqual<ARRegister.refNbr>>>,
            LeftJoin<SalesPerson, On<TALMETIACommission.salesPersonId.IsEqual<SalesPerson.salesPersonID>>,
            LeftJoin<Vendor, On<TALMETIASalesPersonExt.usrTALMETIAVendorId.IsEqual<Vendor.bAccountID>>>>>> Commissions;

        public PXSelect<SalesPerson> SalesPerson;
        public PXSelect<Customer> Customer;
        public PXSelect<ARTran> Transactions;
        public PXSelect<InventoryItem> Inventory;
        public PXSelect<TALMETIACommissionSplit> Splits;
        public PXSelect<ARRegister> Documents;
        /// <summary>
        /// Holds the statuses passed to the IN condition of the Commissions query. Derived graphs
        /// set it in their constructor, and the GL batch screen overwrites it on every select.
        /// </summary>
        public List<string> FilterByThisCommissionStatus;
        /// <summary>
        /// When true, the allowed statuses are read from TALMETIACommissionStatusGLSetup instead of
        /// the list set by the derived graph.
        /// </summary>
        public bool IsCreateGLBatchScreen;

        /// <summary>
        /// Only changes the caption of the closed period column on this screen; the handler body
        /// runs no logic.
        /// </summary>
        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXCustomizeBaseAttribute(typeof(PXUIFieldAttribute), nameof(PXUIFieldAttribute.DisplayName), "Invoice Closed Period")]
        protected virtual void _(Events.CacheAttached<ARRegister.closedFinPeriodID> e)
        {
        }

        protected TALMETIABaseCommissionsProcess()
        {
            // Captions are set through this graph's own caches, so they apply to the joined
            // columns this screen shows.
            ChangeRequiredColumnHeaders();
        }

        public virtual IEnumerable commissions()
        {
            // Default query; its single parameter is the status array that baseParameters supplies
            // below.
            BqlCommand query = new SelectFrom<TALMETIACommission>.
                        LeftJoin<ARRegister>.On<TALMETIACommission.invoiceDocumentType.IsEqual<ARRegister.docType>.
                                                And<TALMETIACommission.invoiceReferenceNumber.IsEqual<ARRegister.refNbr>>>.
                        LeftJoin<SalesPerson>.On<TALMETIACommission.salesPersonId.IsEqual<SalesPerson.salesPersonID>>.
                        LeftJoin<Vendor>.On<TALMETIASalesPersonExt.usrTALMETIAVendorId.IsEqual<Vendor.bAccountID>>.
                        Where<TALMETIACommission.status.IsIn<P.AsString>>();

            if (IsCreateGLBatchScreen)
            {
                var commissionStatusesSetup = SelectFrom<TALMETIACommissionStatusGLSetup>.Where<TALMETIACommissionStatusGLSetup.allowed.IsEqual<True>>.View.Select(this);
                // With no allowed status the screen could list nothing, so the select fails with a
                // message instead of returning an empty grid.
                if (commissionStatusesSetup.Count == 0)
                {
                    throw new Exception("No Commission status are allowed on the Commissions Preferences, please enable it if you want to use this screen.");
                }

                // A new list is built on each select, so statuses turned off in the setup drop
                // out.
                FilterByThisCommissionStatus = new List<string>();
                foreach (PXResult<TALMETIACommissionStatusGLSetup> statusSetupResult in commissionStatusesSetup)
                {
                    var statusSetup = (TALMETIACommissionStatusGLSetup)statusSetupResult;
                    FilterByThisCommissionStatus.Add(statusSetup.StatusName);
                }
            }
            var usersInRoles = AdministrationSecurity.GetUsersInRoles(this, this.Accessinfo.UserName);
            var baseParameters = new List<object> { FilterByThisCommissionStatus?.ToArray() };
            // Users without super admin rights get both a different query and a matching parameter
            // list from GetUserCommissionsQuery, which also receives the status list. The default
            // query and its parameters are therefore replaced together and must stay in step.
            if (!AdministrationSecurity.UserHasSuperAdminRights(this, usersInRoles))
            {
                baseParameters = new List<object>();
                var commissionQuery = Common.Utils.TALMETIAUtils.GetUserCommissionsQuery(
                    baseParameters,
                    this.Accessinfo.UserID,
                    true,
                    FilterByThisCommissionStatus
                    );
                query = commissionQuery.bqlCommand;
                baseParameters = commissionQuery.parameters;
            }
            // Filter conditions are appended after the query has been chosen, so they narrow
            // either form. They read the filter through FromCurrent and add no parameters.
            if (Filter.Current != null)
            {
                query = FilterCommission(Filter.Current, query);
            }

            // The view is read-only, and the call passes the grid's sort, search, filter and
            // paging state, so sorting and paging happen in the database query.
            PXView view = new PXView(this, true, query);
            int totalrow = 0;
            int startrow = PXView.StartRow;
            List<object> result = view.Select(PXView.Currents, baseParameters.ToArray(), PXView.Searches, PXView.SortColumns,
                                              PXView.Descendings, PXView.Filters, ref startrow, PXView.MaximumRows,
                                              ref totalrow);
            // Resetting StartRow to 0 tells the framework that the returned list already is the
            // requested page, so its rows are not skipped a second time.
            PXView.StartRow = 0;
            return result;
        }

        /// <summary>
        /// Zero amounts on invoice lines are set to null as rows are read, so the grid shows an
        /// empty cell instead of 0; non-zero values are untouched.
        /// </summary>
        protected virtual void _(Events.RowSelecting<ARTran> args)
        {
            if (args.Row != null)
            {
                ValidateFields("UnitPrice", args.Row);
                ValidateFields("UnitCost", args.Row);
                ValidateFields("MarginPercent", args.Row);
                ValidateFields("TranCost", args.Row);
                ValidateFields("Cost", args.Row);
            }
        }

        /// <summary>
        /// If the From date is later than the business date, it is pulled back to the business date
        /// each time the field is read.
        /// </summary>
        protected virtual void _(Events.FieldSelecting<TALMETIACalculateCommissionFilter.commissionDateFrom> args)
        {
            if (args.Row is TALMETIACalculateCommissionFilter filter)
            {
                var date = filter?.CommissionDateFrom;
                VerifyFilterDate<TALMETIACalculateCommissionFilter.commissionDateFrom>(args.Cache, filter, date);
            }
        }

        protected virtual void _(Events.FieldSelecting<TALMETIACalculateCommissionFilter.commissionDateTo> args)
        {
            if (args.Row is TALMETIACalculateCommissionFilter filter)
            {
                var date = filter?.CommissionDateTo;
                VerifyFilterDate<TALMETIACalculateCommissionFilter.commissionDateTo>(args.Cache, filter, date);
            }
        }

        /// <summary>
        /// The base version adds no conditions; derived graphs override it to append filter-based
        /// WHERE clauses.
        /// </summary>
        protected virtual BqlCommand FilterCommission(TALMETIACalculateCommissionFilter filter, BqlCommand bqlCommand)
        {
            return bqlCommand;
        }

        private void ValidateFields(string name, ARTran tran)
        {
            // The value is read by property name, so each name passed in must match an ARTran
            // property.
            if (IsEqualZero(tran.GetPropertyValue<decimal>(name)))
                this.Transactions.Cache.SetValue(tran, name, null);
        }

        private static bool IsEqualZero(decimal? value)
        {
            return value == 0;
        }

        private void VerifyFilterDate<Field>(PXCache cache, TALMETIACalculateCommissionFilter filter, DateTime? date)
                where Field : IBqlField
        {
            var businessDate = this.Accessinfo.BusinessDate;
            // A null date, or one on or before the business date, compares false and is kept.
            // Example: a To date three days past the business date is replaced by the business
            // date.
            if (date > businessDate)
                cache.SetValue<Field>(filter, businessDate);
        }

        private void ChangeRequiredColumnHeaders()
        {
            PXUIFieldAttribute.SetDisplayName<SalesPerson.descr>(this.SalesPerson.Cache, "Salesperson Name");
            PXUIFieldAttribute.SetDisplayName<InventoryItem.descr>(this.Inventory.Cache, "Inventory ID Description");
            PXUIFieldAttribute.SetDisplayName<Customer.acctName>(this.Customer.Cache, "Customer Name");
        }
    }
}
