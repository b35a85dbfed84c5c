/*
 * Backs a read-only commission list that joins each commission row to its AR invoice, its
 * commission split and the invoice line that split points to. The commissions delegate runs that
 * join for super administrators, or swaps in a per-user query and parameters for everyone else,
 * then makes credit memo amounts show as negative before returning the rows. Toolbar actions act
 * on the rows whose Selected box is ticked. Mark Ready for Payment updates and saves the
 * qualifying rows and flags the rest with errors. The adjustment and sales order actions redirect
 * to other screens using the selected or current row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Processors;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.EP;
using PX.Objects.IN;
using PX.Objects.RQ;
using PX.Objects.SO;

namespace AdvancedCommission.CW.Graphs
{
    public class TALMETIACommissionEntry : PXGraph<TALMETIACommissionEntry>
    {
        /// <summary>
        /// Only Cancel is declared as a standard command; the other buttons below are custom
        /// actions.
        /// </summary>
        public PXCancel<TALMETIACommission> Cancel;

        public PXAction<TALMETIACommission> ReadyForPayment;
        public PXAction<TALMETIACommission> CommissionAdjustment;
        public PXAction<TALMETIACommission> ViewSalesOrder;
        public PXAction<TALMETIACommission> ViewAdjustment;
        /// <summary>
        /// Action is the folder button; the constructor adds three of the other actions to it as
        /// menu items.
        /// </summary>
        public PXAction<TALMETIACommission> Action;

        /// <summary>
        /// The join declared here matches the one built in the commissions delegate, which replaces
        /// this view's default select.
        /// </summary>
        [PXFilterable(new Type[] { })]
        public PXSelectJoin<TALMETIACommission,
            LeftJoin<ARInvoice,
                On<
                    ARInvoice.docType, Equal<TALMETIACommission.invoiceDocumentType>,
                    And<ARInvoice.refNbr, Equal<TALMETIACommission.invoiceReferenceNumber>>
                >,
            LeftJoin<TALMETIACommissionSplit,
                On<TALMETIACommissionSplit.commissionSplitId, Equal<TALMETIACommission.commissionSplitId>>,
            LeftJoin<ARTran,
                On<ARTran.noteID, Equal<TALMETIACommissionSplit.refNoteId>>>>>
        > Commissions;

        public PXSelect<ARInvoice> Invoice;
        public PXSelect<ARTran> Transactions;
        public PXSelect<SalesPerson> SalesPerson;
        public PXSelect<Customer> Customer;
        public PXSelect<InventoryItem> Inventory;

        public TALMETIACommissionEntry()
        {
            SettingMenuActions();
            ChangeRequiredColumnHeaders();
            SetGridDisabled();
        }

        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXUIField(DisplayName = "Invoice Amount", Visibility = PXUIVisibility.Invisible, Enabled = false)]
        public virtual void _(Events.CacheAttached<ARInvoice.curyOrigDocAmt> e) { }

        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXUIField(DisplayName = "Invoice Tax Total", Visibility = PXUIVisibility.Invisible, Enabled = false)]
        public virtual void _(Events.CacheAttached<ARInvoice.curyTaxTotal> e) { }

        [PXMergeAttributes(Method = MergeMethod.Merge)]
        [PXUIField(DisplayName = "Invoice Detail Amt", Visibility = PXUIVisibility.Invisible, Enabled = false)]
        public virtual void _(Events.CacheAttached<ARTran.curyTranAmt> e) { }

        /// <summary>
        /// Together with the next handler, this makes the cache key rows by commissionCd instead of
        /// the identity commissionId, which viewAdjustment relies on when it searches by
        /// commissionCd.
        /// </summary>
        [PXCustomizeBaseAttribute(typeof(PXDBIdentityAttribute), nameof(PXDBIdentityAttribute.IsKey), false)]
        public virtual void _(Events.CacheAttached<TALMETIACommission.commissionId> e) { }

        [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute), nameof(PXDBStringAttribute.IsKey), true)]
        public virtual void _(Events.CacheAttached<TALMETIACommission.commissionCd> e) { }

        public virtual IEnumerable commissions()
        {
            BqlCommand selectCommand =
                new SelectFrom<TALMETIACommission>
                    .LeftJoin<ARInvoice>
                        .On<ARInvoice.docType
                            .IsEqual<TALMETIACommission.invoiceDocumentType>.And<ARInvoice.refNbr
                                .IsEqual<TALMETIACommission.invoiceReferenceNumber>>>
                    .LeftJoin<TALMETIACommissionSplit>
                        .On<TALMETIACommissionSplit.commissionSplitId.IsEqual<TALMETIACommission.commissionSplitId>>
                    .LeftJoin<ARTran>
                        .On<ARTran.noteID
                            .IsEqual<TALMETIACommissionSplit.refNoteId>>();

            // The user's roles decide which query runs and which row shape
            // SetRecordValuesFromCreditMemos must expect.
            var userRoles = AdministrationSecurity.GetUsersInRoles(this, Accessinfo.UserName);

            var parameters = new List<object>();

            var hasUserSuperAdminRights = AdministrationSecurity.UserHasSuperAdminRights(this, userRoles);

            if (!hasUserSuperAdminRights)
            {
                parameters = new List<object>();

                // The helper fills a fresh parameter list and returns the command and parameters
                // as a pair; both replace the defaults above.
                var userCommissionsQuery = TALMETIAUtils.GetUserCommissionsQuery(parameters, Accessinfo.UserID);

                selectCommand = userCommissionsQuery.bqlCommand;
                parameters = userCommissionsQuery.parameters;
            }

            // The view is read-only, and paging, sorting and filtering from the grid are passed
            // straight through to Select.
            var pxView = new PXView(this, true, selectCommand);
            var totalRows = 0;
            var startRow = PXView.StartRow;

            var result = pxView.Select(PXView.Currents, parameters.ToArray(), PXView.Searches, PXView.SortColumns,
                PXView.Descendings, PXView.Filters, ref startRow, PXView.MaximumRows, ref totalRows);

            // Resetting StartRow after the paged select tells the framework the delegate has
            // already applied paging itself.
            PXView.StartRow = 0;

            SetRecordValuesFromCreditMemos(result, hasUserSuperAdminRights);

            return result;
        }


        [PXUIField(DisplayName = "Actions", MapEnableRights = PXCacheRights.Select)]
        [PXButton(SpecialType = PXSpecialButtonType.ActionsFolder)]
        protected virtual IEnumerable action(PXAdapter adapter)
        {
            return adapter.Get();
        }

        [PXButton]
        [PXUIField(DisplayName = "Mark Ready for Payment", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select, Visible = true)]
        protected virtual IEnumerable readyForPayment(PXAdapter adapter)
        {
            // The list is materialised once so that the later Except call compares against the
            // same row objects that were filtered and updated.
            var selectedCommissions = GetSelectedCommissions().ToList();
            var validCommissions = GetValidCommissions(selectedCommissions);

            // Only Accrued or Approved rows reach UpdateCommissionsStatus; every other selected
            // row is reported as an error after saving.
            validCommissions.ForEach(UpdateCommissionsStatus);

            Persist();

            selectedCommissions.Except(validCommissions).ForEach(SetErrorForInvalidStatus);

            return adapter.Get();
        }

        [PXButton]
        [PXUIField(DisplayName = "Commission Adjustment", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select, Visible = true)]
        protected virtual IEnumerable commissionAdjustment(PXAdapter adapter)
        {
            // GetSelectedOneItem returns null unless exactly one row is ticked; the new adjustment
            // then gets a null RefCommissionCd.
            var commissionToAdjust = GetSelectedOneItem();
            var graph = CreateInstance<TALMETIACommissionAdjustmentEntry>();
            // The new adjustment record is inserted and made current before its reference is set,
            // so the target screen opens on it.
            graph.Commissions.Current = graph.Commissions.Insert();
            graph.Commissions.Current.RefCommissionCd = commissionToAdjust?.CommissionCd;

            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.Same);

            return adapter.Get();
        }

        [PXButton]
        [PXUIField(DisplayName = "View Adjustment", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select, Visible = true)]
        protected virtual IEnumerable viewAdjustment(PXAdapter adapter)
        {
            var selectedOneCommission = GetSelectedOneItem();

            if (selectedOneCommission is null)
            {
                return adapter.Get();
            }

            // Only Adjustment rows have an adjustment record to open, so any other type leaves the
            // user on this screen.
            if (selectedOneCommission?.CommissionType != TALMETIACommissionTypeAttribute.Adjustment)
            {
                return adapter.Get();
            }

            var graph = CreateInstance<TALMETIACommissionAdjustmentEntry>();

            graph.Commissions.Current = (TALMETIACommission) graph
                .Commissions
                .Search<TALMETIACommission.commissionCd>(selectedOneCommission.CommissionCd);

            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.Same);

            return adapter.Get();
        }

        [PXButton]
        [PXUIField]
        protected virtual IEnumerable viewSalesOrder(PXAdapter adapter)
        {
            if (Commissions.Current is not null)
            {
                var commission = Commissions.Current;
                // GetSalesOrder matches on both order number and LineOrderType; if nothing
                // matches, Document.Current is set to null before the redirect.
                var orderEntry = CreateInstance<SOOrderEntry>();
                orderEntry.Document.Current = GetSalesOrder(commission);

                PXRedirectHelper.TryRedirect(orderEntry, PXRedirectHelper.WindowMode.NewWindow);
            }

            return adapter.Get();
        }

        /// <summary>
        /// Row selection re-evaluates whether View Adjustment is usable: it stays disabled unless
        /// exactly one ticked row is an Adjustment.
        /// </summary>
        protected virtual void _(Events.RowSelected<TALMETIACommission> args)
        {
            if (args.Row is not null)
            {
                var selectedOneCommission = GetSelectedOneItem();
                ViewAdjustment.SetEnabled(selectedOneCommission?.CommissionType == TALMETIACommissionTypeAttribute.Adjustment);
            }
        }

        /// <summary>
        /// The two loops differ only in the result type: the per-user query also carries an
        /// EPEmployee item, so the cast must match the query chosen in commissions.
        /// </summary>
        private void SetRecordValuesFromCreditMemos(IEnumerable commissions, bool userHasSuperAdminRights)
        {
            if (!userHasSuperAdminRights)
            {
                foreach (PXResult<TALMETIACommission, EPEmployee, ARInvoice, TALMETIACommissionSplit, ARTran> result in commissions)
                {
                    var comm = (TALMETIACommission)result;
                    var invoice = result.GetItem<ARInvoice>();
                    var tran = result.GetItem<ARTran>();
                    SetCommissionValues(comm, invoice, tran);
                }
            }
            else
            {
                foreach (PXResult<TALMETIACommission, ARInvoice, TALMETIACommissionSplit, ARTran> result in commissions)
                {
                    var comm = (TALMETIACommission)result;
                    var invoice = result.GetItem<ARInvoice>();
                    var tran = result.GetItem<ARTran>();
                    SetCommissionValues(comm, invoice, tran);
                }
            }
        }

        /// <summary>
        /// Only credit memo documents are changed; each amount passes through KeepNegativeValue, so
        /// a credit memo of 150.00 shows as -150.00 in the grid.
        /// </summary>
        private void SetCommissionValues(TALMETIACommission comm, ARInvoice invoice, ARTran tran)
        {
            var invoiceDocumentType = invoice?.DocType;

            // The document type is taken from the joined invoice, so a commission whose left join
            // found no invoice is left unchanged.
            if (invoice != null && invoiceDocumentType == ARDocType.CreditMemo)
                invoice.CuryOrigDocAmt = KeepNegativeValue(invoice.CuryOrigDocAmt);

            if (tran != null && invoiceDocumentType == ARDocType.CreditMemo)
                tran.CuryTranAmt = KeepNegativeValue(tran.CuryTranAmt);

            if (comm != null && invoiceDocumentType == ARDocType.CreditMemo)
            {
                comm.Cost = KeepNegativeValue(comm.Cost);
                comm.FullCommissionAmount = KeepNegativeValue(comm.FullCommissionAmount);
                comm.AmountToPay = KeepNegativeValue(comm.AmountToPay);
                comm.OrigDocAmt = KeepNegativeValue(comm.OrigDocAmt);
                comm.TranCost = KeepNegativeValue(comm.TranCost);
                comm.TranAmt = KeepNegativeValue(comm.TranAmt);
                comm.ExtPrice = KeepNegativeValue(comm.ExtPrice);
                comm.UnitCost = KeepNegativeValue(comm.UnitCost);
                comm.UnitPrice = KeepNegativeValue(comm.UnitPrice);
            }
        }

        private void SettingMenuActions()
        {
            // MenuAutoOpen opens the Actions menu on click, and View Adjustment begins disabled
            // until RowSelected finds a single ticked Adjustment row.
            Action.MenuAutoOpen = true;
            ViewAdjustment.SetEnabled(false);

            Action.AddMenuAction(CommissionAdjustment);
            Action.AddMenuAction(ReadyForPayment);
            Action.AddMenuAction(ViewAdjustment);
        }

        /// <summary>
        /// Rows in Draft status are returned without change.
        /// </summary>
        private void UpdateCommissionsStatus(TALMETIACommission validStatusCommission)
        {
            if (validStatusCommission.Status == TALMETIACommissionCalculationStatusAttribute.Draft)
            {
                return;
            }

            // The copy starts from the cache's original values rather than the current row, so
            // in-memory values such as the negated credit memo amounts are not part of the update.
            var commission = (TALMETIACommission)Commissions.Cache.CreateCopy(Commissions.Cache.GetOriginal(validStatusCommission));
            commission.Status = TALMETIACommissionCalculationStatusAttribute.ReadyForPayment;
            // The original values may not carry the user's tick, so Selected is copied from the
            // current row to keep the grid selection after the update.
            commission.Selected = validStatusCommission.Selected;

            Commissions.Update(commission);
        }

        private void SetErrorForInvalidStatus(TALMETIACommission commission)
        {
            // The status label is localized so the error names the status as the user sees it in
            // the grid.
            var localizedStatus = PXStringListAttribute.GetLocalizedLabel<TALMETIACommission.status>(
                Commissions.Cache,
                commission
            );

            var message = string.Format("Cannot mark Commission with {0} status as Ready for Payment", localizedStatus);

            // Passing the current status as the error value keeps the field showing it next to the
            // message.
            PXUIFieldAttribute.SetError<TALMETIACommission.status>(
                Commissions.Cache,
                commission,
                message,
                commission.Status
            );
        }

        private void ChangeRequiredColumnHeaders()
        {
            PXUIFieldAttribute.SetDisplayName<SalesPerson.descr>(SalesPerson.Cache, "Salesperson Name");
            PXUIFieldAttribute.SetDisplayName<InventoryItem.descr>(Inventory.Cache, "Inventory ID Description");
            PXUIFieldAttribute.SetDisplayName<Customer.acctName>(Customer.Cache, "Customer Name");
        }

        /// <summary>
        /// Every column is made read-only first, then Selected alone is reopened; the null row
        /// applies the setting to all rows.
        /// </summary>
        private void SetGridDisabled()
        {
            foreach (string field in Commissions.Cache.Fields)
            {
                PXUIFieldAttribute.SetEnabled(Commissions.Cache, field, false);
            }
            PXUIFieldAttribute.SetEnabled<TALMETIACommission.selected>(Commissions.Cache, null, true);
        }

        /// <summary>
        /// SelectMain goes through the commissions delegate, so the same per-user filtering applies
        /// to what can be marked.
        /// </summary>
        private IEnumerable<TALMETIACommission> GetSelectedCommissions() => Commissions
            .SelectMain()
            .Where(commission => commission.Selected == true);

        /// <summary>
        /// For example, selected rows with statuses Accrued, Approved and Draft give a list of the
        /// first two; the Draft row later receives an error.
        /// </summary>
        private static List<TALMETIACommission> GetValidCommissions(List<TALMETIACommission> commissions) => commissions
            .Where(commission =>
                commission.Status == TALMETIACommissionCalculationStatusAttribute.Accrued ||
                commission.Status == TALMETIACommissionCalculationStatusAttribute.Approved)
            .ToList();

        /// <summary>
        /// Only rows already in the cache are checked, which are the rows the grid has loaded, not
        /// every commission in the database.
        /// </summary>
        private TALMETIACommission GetSelectedOneItem()
        {
            var cachedCommissions = Commissions.Cache.Cached.Cast<TALMETIACommission>().ToList();

            // Single would throw if zero or several rows were ticked, so the HasOneItem check
            // returns null in those cases instead.
            return !cachedCommissions.HasOneItem(x => x.Selected == true)
                ? null
                : cachedCommissions.Single(x => x.Selected == true);
        }

        private SOOrder GetSalesOrder(TALMETIACommission commission) =>
            SelectFrom<SOOrder>
                .Where<SOOrder.orderNbr.IsEqual<@P.AsString>
                    .And<SOOrder.orderType.IsEqual<@P.AsString>>>
                .View
                .Select(this, commission.SoOrderNbr, commission.LineOrderType);

        /// <summary>
        /// Only positive values change sign: 25.5 becomes -25.5, while -10, 0 and null come back as
        /// they are, so applying it twice gives the same value.
        /// </summary>
        private decimal? KeepNegativeValue(decimal? value)
        {
            const int negativeValue = -1;

            return value is > 0
                ? value * negativeValue
                : value;
        }
    }
}
