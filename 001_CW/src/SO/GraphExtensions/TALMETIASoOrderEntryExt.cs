/*
 * Extends sales order entry to keep commission splits at two levels: default splits stored against
 * the order, and per-line splits stored against each line's NoteID. Two dialog actions let users
 * edit either set, and Persist saves the graph only if every line's split set passes validation.
 * Event handlers seed splits from the order defaults or the customer's splits when lines are
 * inserted or the customer location changes. They also lock lines whose commissions are calculated
 * or processed, and clean up splits and calculated commissions when a line is deleted. Injected
 * validator and initializer services do most of the split work and must be configured in
 * Initialize before any handler uses them. CopyOrderProc copies both split levels onto the new
 * order and its lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.SO.CacheExtensions;
using AdvancedCommission.PM.CacheExtensions;
using PX.Common;
using PX.Objects.SO;
using PX.Objects.CR;
using PX.Objects.AR;
using PX.Objects.PM;
using PX.Objects.Common;
using PX.Objects.IN;
using AdvancedCommission.Common.Utils;

namespace AdvancedCommission.SO.GraphExtensions
{
    /// <summary>
    /// The extension is loaded only when IsActive returns true, and it relies on the four injected
    /// services having been set up by Initialize.
    /// </summary>
    public class TALMETIASoOrderEntryExt : PXGraphExtension<SOOrderEntry>
    {
        #region Delegates

        /// <summary>
        /// Matches the base CopyOrderProc signature, so the override can run the base copy before
        /// it duplicates the splits.
        /// </summary>
        public delegate void CopyOrderProcDelegate(SOOrder sourceOrder, CopyParamFilter copyFilter);

        /// <summary>
        /// Stands for the base Persist, which is called only when every line's split set passes
        /// validation.
        /// </summary>
        public delegate void PersistDelegate();

        #endregion

        #region Views/Selects

        /// <summary>
        /// The setup flags RequireSplitTotal100 and EnableChangeOnSOLine control the 100% checks,
        /// the percentage defaults and whether calculated lines may be edited.
        /// </summary>
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
        
        public PXAction<SOLine> TALMETIACommissionSplit;        
        public PXAction<SOOrder> TALMETIADefaultCommissionSplit;

        /// <summary>
        /// Returns every commission already generated for the current order; RowSelecting of SOLine
        /// then narrows it to one line by line number.
        /// </summary>
        [PXCopyPasteHiddenView]
        public FbqlSelect<SelectFromBase<TALMETIACommission,
                        TypeArrayOf<IFbqlJoin>.Empty>
                        .Where<TALMETIACommission.lineOrderType.IsEqual<
                            SOOrder.orderType.FromCurrent>
                            .And<TALMETIACommission.sOOrderNbr.IsEqual<
                                SOOrder.orderNbr.FromCurrent>>>
                        ,TALMETIACommission>.View TALMETIARelatedCommissions;

        /// <summary>
        /// Holds the splits of the current line, linked by the line's NoteID, joined to
        /// SalesPerson, and backing the Commission Split dialog.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelectJoin<TALMETIACommissionSplit, InnerJoin<SalesPerson, 
            On<SalesPerson.salesPersonID, 
            Equal<TALMETIACommissionSplit.salesPersonId>>>,
            Where<TALMETIACommissionSplit.refNoteId, Equal<Current<SOLine.noteID>>>
            > TALMETIACommissionSplits;

        /// <summary>
        /// Holds splits stored against the order's customer, matched through the customer's NoteID.
        /// They are the source for reloading defaults on a location change and for new lines when
        /// the order has no default splits.
        /// </summary>
        [PXCopyPasteHiddenView]
        public FbqlSelect<
            SelectFromBase<TALMETIACommissionSplit,
                TypeArrayOf<IFbqlJoin>.Empty>
                .InnerJoin<Customer>
                .On<Customer.bAccountID.IsEqual<SOOrder.customerID.FromCurrent>
                    .And<Customer.noteID.IsEqual<TALMETIACommissionSplit.refNoteId>>>,
            TALMETIACommissionSplit>
                .View TALMETIACurrentCustomerCommissionSplits;

        /// <summary>
        /// Covers the splits of every line of the current order, so Persist and the location
        /// handler can work on all lines at once.
        /// </summary>
        [PXCopyPasteHiddenView]
        public FbqlSelect<
            SelectFromBase<TALMETIACommissionSplit,
                TypeArrayOf<IFbqlJoin>.Empty>
                .InnerJoin<SOLine>
                .On<TALMETIACommissionSplit.refNoteId.IsEqual<SOLine.noteID>>
                .Where<SOLine.orderType.IsEqual<SOOrder.orderType.FromCurrent>
                    .And<SOLine.orderNbr.IsEqual<SOOrder.orderNbr.FromCurrent>>>,
            TALMETIACommissionSplit>
                .View TALMETIAAllCommissionSplits;

        /// <summary>
        /// Holds the order-level default splits, keyed by the order's NoteID, and backs the Default
        /// Commission dialog.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelectJoin<TALMETIADefaultDocumentCommissionSplit, InnerJoin<SalesPerson, 
            On<SalesPerson.salesPersonID, 
            Equal<TALMETIADefaultDocumentCommissionSplit.salesPersonId>>>,
            Where<TALMETIADefaultDocumentCommissionSplit.refNoteId, Equal<Current<SOOrder.noteID>>>
            > TALMETIASalesOrderCommissionSplits;

        #endregion

        #region Actions

        [PXUIField(DisplayName = "Commission Split", 
            MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select)]
        [PXButton]
        public virtual System.Collections.IEnumerable talmeTiaCommissionSplit(PXAdapter adapter)
        {
            // The dialog edits the current line's splits, so the action does nothing when no line
            // is selected.
            if (Base.Transactions.Cache.Current != null)
            {
                // Opens the panel bound to the line split view; true asks the view to refresh when
                // the panel opens.
                WebDialogResult dialogRes = TALMETIACommissionSplits.AskExt(true);

                if (dialogRes.IsPositive())
                {
                    var commissionSplits = TALMETIACommissionSplits.SelectMain();

                    var setup = TALMETIASetup.Current;
                    // The 100% total check runs only when setup requires it, but the default-value
                    // check below runs on every confirm.
                    if (setup.RequireSplitTotal100 == true)
                    {
                        CommissionSplitValidator.ValidateDetailLineCommissionSplit(commissionSplits, TALMETIACommissionSplits.Cache);
                    }

                    CommissionSplitValidator.ValidateSelectedDefaultValue(commissionSplits, TALMETIACommissionSplits.Cache);
                }
                else if (dialogRes.IsNegative())
                {
                    // On No or Cancel the initializer reverts the split edits made in the dialog.
                    CommissionSplitInitializer.RevertCommissionSplits();
                }
            }

            return adapter.Get();
        }

        [PXUIField(DisplayName = "Default Commission", 
            MapEnableRights = PXCacheRights.Select, MapViewRights = PXCacheRights.Select)]
        [PXButton]
        public virtual System.Collections.IEnumerable talmeTiaDefaultCommissionSplit(PXAdapter adapter)
        {
            // Unlike the line dialog, this one works on the order itself, so it needs no
            // current-line guard.
            WebDialogResult dialogRes = TALMETIASalesOrderCommissionSplits.AskExt(true);

            if (dialogRes.IsPositive())
            {
                var commissionSplits = TALMETIASalesOrderCommissionSplits.SelectMain();

                var setup = TALMETIASetup.Current;
                if (setup.RequireSplitTotal100 == true)
                {
                    DefaultDocumentSplitValidator.ValidateDefaultCommissionSplits(commissionSplits, TALMETIASalesOrderCommissionSplits.Cache);
                }

                // Passes false here, while RowPersisting of SOOrder makes the same call with true.
                DefaultDocumentSplitValidator.CheckDefaultCommissionSplits(false);
            }
            else if (dialogRes.IsNegative())
            {
                // Dropping the cached rows and the query cache, then refreshing, makes the panel
                // show the stored defaults again and discards unsaved edits.
                TALMETIASalesOrderCommissionSplits.Cache.Clear();
                TALMETIASalesOrderCommissionSplits.Cache.ClearQueryCache();
                TALMETIASalesOrderCommissionSplits.View.RequestRefresh();
            }

            return adapter.Get();
        }

        #endregion

        #region Dependency Injection

        /// <summary>
        /// The services are assigned by dependency injection and configured in Initialize; every
        /// handler that calls them depends on that setup.
        /// </summary>
        [InjectDependency]
        public ICommissionSplitValidator CommissionSplitValidator { private get; set; }

        [InjectDependency]
        public ICommissionSplitInitializer CommissionSplitInitializer { private get; set; }

        [InjectDependency]
        public IDefaultDocumentSplitValidator DefaultDocumentSplitValidator { private get; set; }

        [InjectDependency]
        public IDefaultDocumentSplitInitializer DefaultDocumentSplitInitializer { private get; set; }

        #endregion

        #region Static Methods

        /// <summary>
        /// Extension activation depends wholly on the module helper's answer.
        /// </summary>
        public static bool IsActive()
        {
            return TALMETIASalesOrderModuleHelper.CanActivateExtension();
        }

        #endregion

        #region Initialize

        public override void Initialize()
        {
            // Binds the validator to SOLine. The order of the following calls matters: the
            // services get the graph, view names and field names before any event handler can
            // reach them.
            CommissionSplitValidator.InitCommissionSplitValidator(Base, typeof(SOLine));

            // UpdateCommissionSplit is handed over as a callback, so the initializer can rebuild
            // the splits of every line.
            CommissionSplitInitializer.InitCommissionSplitInitializer(Base, nameof(Base.Document), nameof(Base.Transactions),
                UpdateCommissionSplit, nameof(SOOrder.CustomerLocationID));

            DefaultDocumentSplitInitializer.InitDefaultDocumentSplitInitializer(Base, typeof(SOOrder), nameof(Base.Document),
                nameof(TALMETIASalesOrderCommissionSplits), nameof(SOOrder.CustomerLocationID));
            // Registers the initializer's own handlers for location changes, split type and
            // location defaulting, and split persisting; this extension does not declare those
            // handlers.
            DefaultDocumentSplitInitializer.InitCustomerLocationFieldUpdatedHandler();
            DefaultDocumentSplitInitializer.InitSplitTypeFieldDefaultingHandler();
            DefaultDocumentSplitInitializer.InitSplitLocationIDFieldDefaultingHandler();
            DefaultDocumentSplitInitializer.InitSplitRowPersistingHandler();

            // Passes the setup record current at initialization time to the validator.
            DefaultDocumentSplitValidator.InitDefaultDocumentSplitValidator(Base, typeof(SOOrder),
                nameof(TALMETIASalesOrderCommissionSplits), TALMETIASetup.Current);
        }

        #endregion

        #region Persist

        [PXOverride]
        public virtual void Persist(PersistDelegate baseHandler)
        {
            // When the order has no line splits, saving goes straight to the base Persist with no
            // validation.
            if (TALMETIAAllCommissionSplits.Any())
            {
                var commissionSplits = TALMETIAAllCommissionSplits.SelectMain();

                // Groups splits by RefNoteId so each line's set is validated on its own. ToList
                // runs every group's validation before All, so every failing line reports its
                // errors. With two lines where only the first is invalid, both are checked and the
                // result is false.
                if (commissionSplits.GroupBy(split => split.RefNoteId).Select(lineSplits =>
                        CommissionSplitValidator.ValidateSelectedDefaultValue(lineSplits.ToArray(), TALMETIACommissionSplits.Cache)).ToList().All(valid => valid))
                {
                    // If any line fails, the base Persist is not called and nothing from the graph
                    // is saved in this call.
                    baseHandler();
                }
            }
            else
            {
                baseHandler();
            }
        }

        #endregion

        #region Event Handlers

        #region DAC

        #region TALMETIADefaultDocumentCommissionSplit

        /// <summary>
        /// Replaces the RefNoteId attributes: the default split defaults to the current order's
        /// NoteID and is made a child of that order through PXParent.
        /// </summary>
        [PXParent(typeof(Select<SOOrder, Where<SOOrder.noteID, Equal<Current<TALMETIADefaultDocumentCommissionSplit.refNoteId>>>>))]
        [PXDefault(typeof(SOOrder.noteID.FromCurrent))]
        [PXDBGuid(false)]
        [PXMergeAttributes(Method = MergeMethod.Replace)]
        protected virtual void _(Events.CacheAttached<TALMETIADefaultDocumentCommissionSplit.refNoteId> e)
        {
        }

        #endregion

        #endregion

        #region SOOrder

        /// <summary>
        /// Replaces the base default of SalesPersonID with the salesperson of the customer's
        /// default split at the customer's default location. PersistingCheck.Nothing lets the order
        /// save when no such split exists.
        /// </summary>
        [PXMergeAttributes(Method = MergeMethod.Append)]
        [PXRemoveBaseAttribute(typeof(PXDefaultAttribute))]
        [PXDefault(typeof(
            SelectFrom<TALMETIACommissionSplit>
                .InnerJoin<BAccount>
                    .On<TALMETIACommissionSplit.refNoteId.IsEqual<BAccount.noteID>
                        .And<TALMETIACommissionSplit.locationID.IsEqual<BAccount.defLocationID>>
                        .And<TALMETIACommissionSplit.isDefault.IsEqual<True>>>
                .Where<BAccount.bAccountID.IsEqual<SOOrder.customerID.FromCurrent>>
                .SearchFor<TALMETIACommissionSplit.salesPersonId>),
           PersistingCheck = PXPersistingCheck.Nothing)]
        protected virtual void _(Events.CacheAttached<SOOrder.salesPersonID> args)
        {
        }

        protected virtual void _(Events.RowSelected<SOOrder> args)
        {
            if (args.Row is null)
            {
                return;
            }

            // Transfer orders always allow line insertion and hide the default commission button.
            if (args.Row.Behavior == SOBehavior.TR)
            {
                Base.Transactions.AllowInsert = true;
                TALMETIADefaultCommissionSplit.SetVisible(false);
            }
            else
            {
                // The button needs both customer and location, because default splits are matched
                // to the customer's location.
                TALMETIADefaultCommissionSplit.SetEnabled(args.Row.CustomerID != null
                    && args.Row.CustomerLocationID != null);

                // For other order types, the validator decides whether new lines may be added.
                Base.Transactions.AllowInsert = DefaultDocumentSplitValidator.IsTransactionInsertAllowed();
            }
        }

        protected virtual void _(Events.RowPersisting<SOOrder> args)
        {
            if (args.Row is null)
            {
                return;
            }

            // Default splits are checked on insert and update only, not on delete.
            if (args.Operation == PXDBOperation.Insert
                || args.Operation == PXDBOperation.Update)
            {
                DefaultDocumentSplitValidator.CheckDefaultCommissionSplits(true);
            }
        }

        protected virtual void _(Events.FieldUpdated<SOOrder.customerLocationID> args)
        {
            var row = args.Row as SOOrder;
            // While an order is being copied, the location handler does nothing; CopyOrderProc
            // copies the splits itself.
            if (row is null || Base.IsCopyOrder)
            {
                return;
            }

            // Re-selecting the same location leaves the splits unchanged.
            if (Equals(args.OldValue, args.NewValue))
            {
                return;
            }

            // The local functions capture row, so each one works against the order's new
            // CustomerLocationID.
            void RemoveDefaultSplits()
            {
                // The rows are gathered into a list before deleting, so the loop does not
                // enumerate the view while the cache changes.
                var currDefaultSplits = TALMETIASalesOrderCommissionSplits.Select()
                    .RowCast<TALMETIADefaultDocumentCommissionSplit>()
                    .ToList();

                foreach (var currSplit in currDefaultSplits)
                {
                    TALMETIASalesOrderCommissionSplits.Cache.Delete(currSplit);
                }
            }

            void ReloadDefaultSplitsFromCurrentCustomer()
            {
                // Only the customer's splits for the new location are copied. For example, if the
                // customer has splits for locations A and B and the order moves to B, only B's
                // splits become defaults.
                var customerSplits = TALMETIACurrentCustomerCommissionSplits.Select()
                    .FirstTableItems
                    .Where(x => x.LocationID == row.CustomerLocationID)
                    .ToList();

                foreach (var customerSplit in customerSplits)
                {
                    // Each customer split becomes a new default split re-pointed to the order's
                    // NoteID; Type is not copied.
                    var docSplit = new TALMETIADefaultDocumentCommissionSplit
                    {
                        LocationID = customerSplit.LocationID,
                        SalesPersonId = customerSplit.SalesPersonId,
                        IsDefault = customerSplit.IsDefault,
                        DollarAmt = customerSplit.DollarAmt,
                        SplitPercentage = customerSplit.SplitPercentage,
                        RefNoteId = row.NoteID
                    };

                    TALMETIASalesOrderCommissionSplits.Cache.Insert(docSplit);
                }
            }

            // Re-targets every default split to the order's current location.
            void UpdateDefaultSplitLocationIDs()
            {
                var currDefaultSplits = TALMETIASalesOrderCommissionSplits.Select()
                    .RowCast<TALMETIADefaultDocumentCommissionSplit>()
                    .ToList();

                foreach (var currDefaultSplit in currDefaultSplits)
                {
                    if (currDefaultSplit.LocationID != row.CustomerLocationID)
                    {
                        currDefaultSplit.LocationID = row.CustomerLocationID;
                        TALMETIASalesOrderCommissionSplits.Update(currDefaultSplit);
                    }
                }
            }

            // Does the same for every line split across all lines of the order.
            void UpdateTransactionSplitLocationIDs()
            {
                var transactionSplits = TALMETIAAllCommissionSplits.Select()
                    .RowCast<TALMETIACommissionSplit>()
                    .ToList();

                foreach (var transactionSplit in transactionSplits)
                {
                    if (transactionSplit.LocationID != row.CustomerLocationID)
                    {
                        transactionSplit.LocationID = row.CustomerLocationID;
                        TALMETIAAllCommissionSplits.Update(transactionSplit);
                    }
                }
            }

            // Defaults are reloaded without asking on the first assignment (OldValue null), in a
            // long operation, or through the contract-based API, where no dialog can be answered.
            // Otherwise the user is asked.
            if (args.OldValue is null || PXLongOperation.IsLongOperationContext() || Base.IsContractBasedAPI
                || (args.OldValue is not null
                    && Base.Document.Ask("Customer Location has changed.  Do you want to reload default commissions splits from the Customer?",
                        MessageButtons.YesNo).IsPositive()))
            {
                RemoveDefaultSplits();
                ReloadDefaultSplitsFromCurrentCustomer();
            }

            // These run whatever the user answered. If the user says No, the existing splits are
            // kept but moved to the new location.
            UpdateDefaultSplitLocationIDs();
            UpdateTransactionSplitLocationIDs();
        }

        #endregion

        #region SOLine

        /// <summary>
        /// Computes the line's two commission status flags from the stored commissions each time
        /// the line is read from the database.
        /// </summary>
        protected void _(Events.RowSelecting<SOLine> args)
        {
            var row = args.Row;

            if (row is null)
            {
                return;
            }

            // Commissions are matched to the line by line number only; the view already limits
            // them to this order.
            static bool validateLineNbr(TALMETIACommission com, SOLine row) => com.LineNbr == row.LineNbr;

            // The connection scope allows the extra query inside RowSelecting.
            using (new PXConnectionScope())
            {
                var commissions = TALMETIARelatedCommissions.Select().RowCast<TALMETIACommission>().Where(com => validateLineNbr(com, row)).ToList();

                var rowExt = row.GetExtension<CWACSOLineExt>();

                // Processed means some commission is not in Calculated status, and calculated
                // means some commission is. A line with mixed statuses has both flags set.
                rowExt.UsrTALMETIAAreCommissionsProcessed = commissions.Any(com => com.Status != TALMETIACommissionCalculationStatusAttribute.Calculated);

                rowExt.UsrTALMETIAAreCommissionsCalculated = commissions.Any(com => com.Status == TALMETIACommissionCalculationStatusAttribute.Calculated);
            };
        }

        /// <summary>
        /// Changing the quantity of a processed line asks for confirmation first.
        /// </summary>
        protected void _(Events.FieldUpdating<SOLine.orderQty> args)
        {
            if (args.Row is SOLine row)
            {
                if (row.GetExtension<CWACSOLineExt>().UsrTALMETIAAreCommissionsProcessed == true
                && ShowConfirmationDialog().IsNegative())
                {
                    // If the user declines, the update is cancelled and the old quantity is put
                    // back.
                    args.Cancel = true;
                    //revert order quantity
                    args.NewValue = row.OrderQty;
                }
            }
        }

        protected virtual void _(Events.RowInserted<SOLine> args)
        {
            var row = args.Row;

            // Copied orders and transfer lines get their splits elsewhere, so no defaults are
            // inserted here.
            if (row is null || Base.IsCopyOrder || row.Behavior == SOBehavior.TR) //transfer should be able to get the related comm splits
            {
                return;
            }

            var orderExt = Base.Document.Cache.GetExtension<CWACSOOrderExt>(Base.Document.Current);

            // Only an explicit false stops default insertion; a missing extension or a null flag
            // lets it proceed.
            if (orderExt != null && orderExt.UsrTALMETIAInsertDefaultSplits == false)
            {
                return;
            }

            var defaultSplits = TALMETIASalesOrderCommissionSplits.Select()
                .RowCast<TALMETIADefaultDocumentCommissionSplit>()
                .ToList();

            var newSplits = new List<TALMETIACommissionSplit>();

            // The order's default splits take priority. Only when there are none does the line
            // take the customer's splits, which this view does not filter by location.
            if (defaultSplits.Count > 0)
            {
                foreach (var split in defaultSplits)
                {
                    // New line splits get no RefNoteId here; the null and newSplits passed below
                    // are left to the initializer.
                    newSplits.Add(new TALMETIACommissionSplit()
                    {
                        SalesPersonId = split.SalesPersonId,
                        LocationID = split.LocationID,
                        SplitPercentage = split.SplitPercentage,
                        DollarAmt = split.DollarAmt,
                        IsDefault = split.IsDefault
                    });
                }
            }
            else
            {
                newSplits = TALMETIACurrentCustomerCommissionSplits.Select()
                    .RowCast<TALMETIACommissionSplit>()
                    .ToList();
            }

            // Hands the built list to the initializer, which attaches it to the new line.
            CommissionSplitInitializer.InitCustomerCommissionSplits(null, newSplits);
        }

        /// <summary>
        /// Lines are commissionable by default, except transfer lines.
        /// </summary>
        protected virtual void _(Events.FieldDefaulting<CWACSOLineExt.usrTALMETIAIsCommissionable> args)
        {
            if (args.Row is SOLine row)
            {
                if (row.Behavior == SOBehavior.TR)
                {
                    args.NewValue = false;
                    return;
                }

                args.NewValue = true;
            }
        }

        protected virtual void _(Events.RowSelected<SOLine> args)
        {
            var row = args.Row;

            if (row is null)
            {
                return;
            }

            // Shows the lock warning on the description; null clears it when the line may be
            // changed.
            PXUIFieldAttribute.SetWarning<SOLine.tranDesc>(args.Cache, row,
                IsAllowedToMakeChangesToTheLine(row)
                    ? null
                    : "Order line is in calculated state and cannot be changed, notify the appropriate resource regarding the issue"
            );

            EnableDisableSOLineFields(row, args.Cache);

            // A null exception from the helper clears any earlier error on the line amount.
            args.Cache.RaiseExceptionHandling<SOLine.curyLineAmt>(row, null,
                TALMETIACommissionSplitHelper.GetDollarAmtExceptionForTransaction(
                    new TALMETIACommissionSplitHelper.TALMETIACommissionSplitParameter()
                    {
                        graph = Base,
                        tranAmt = row.CuryLineAmt,
                        tranNoteID = row.NoteID,
                        detailTotal = Base.Document.Current?.CuryLineTotal
                    }));

            CWACSOLineExt soLineExt = row.GetExtension<CWACSOLineExt>();

            // The split percentage total is flagged only when setup requires 100%; otherwise null
            // clears the error.
            args.Cache.RaiseExceptionHandling<CWACSOLineExt.usrTALMETIASplitPercentageTotal>(row,
                soLineExt?.UsrTALMETIASplitPercentageTotal,
                TALMETIASetup.Current.RequireSplitTotal100.GetValueOrDefault()
                    ? TALMETIACommissionSplitHelper.GetTotalSplitPCTExceptionForTransaction(
                        row,
                        soLineExt?.UsrTALMETIASplitPercentageTotal)
                    : null);
        }

        /// <summary>
        /// Each time the task field is read, the line becomes commissionable only if its task is
        /// found and marked commissionable.
        /// </summary>
        protected virtual void _(Events.FieldSelecting<SOLine.taskID> args)
        {
            if (args.Row is SOLine row)
            {
                if (row.TaskID != null)
                {
                    PMTask soLineTask = GetTask(row);
                    row.GetExtension<CWACSOLineExt>().UsrTALMETIAIsCommissionable = soLineTask is not null;
                }
            }
        }

        /// <summary>
        /// Blocks edits to calculated lines unless setup allows changes. The cancel is set before
        /// the throw, so the update never applies.
        /// </summary>
        protected virtual void _(Events.RowUpdating<SOLine> args)
        {
            var row = args.Row;

            if (row is null || IsAllowedToMakeChangesToTheLine(row))
            {
                return;
            }

            args.Cancel = true;
            throw new PXSetPropertyException(row,
                "Order line is in calculated state and cannot be changed, notify the appropriate resource regarding the issue");
        }

        /// <summary>
        /// Deletion is checked in order: first the lock rule, then the calculated prompt, then the
        /// processed block.
        /// </summary>
        protected virtual void _(Events.RowDeleting<SOLine> args)
        {
            var row = args.Row;

            if (row is null)
            {
                return;
            }

            if (!IsAllowedToMakeChangesToTheLine(row))
            {
                throw new PXSetPropertyException(row,
                    "Order line is in calculated state and cannot be changed, notify the appropriate resource regarding the issue");
            }

            var soLineExt = row.GetExtension<CWACSOLineExt>();

            var areCommissionCalculated = soLineExt.UsrTALMETIAAreCommissionsCalculated == true;

            // A calculated line asks first. OK marks its calculated commissions for deletion when
            // the line is persisted; Cancel stops the delete.
            if (areCommissionCalculated)
            {
                WebDialogResult dialogResult = Base.Document.View.Ask("Removing this line will remove the associated calculated commissions", MessageButtons.OKCancel);

                if (dialogResult == WebDialogResult.OK)
                {
                    soLineExt.UsrTALMETIADeleteCalculatedCommissions = true;
                }
                else
                {
                    args.Cancel = true;
                }
            }

            // A processed line can never be deleted, even after the user confirmed the calculated
            // prompt above.
            var areCommissionProcessed = soLineExt.UsrTALMETIAAreCommissionsProcessed == true;

            if (areCommissionProcessed)
            {
                throw new PXSetPropertyException(row,
                                "Order line is in processed state and cannot be changed, notify the appropriate resource regarding the issue");
            }

            // The line's splits are removed only if the delete was not cancelled, so a refused
            // delete leaves them in place.
            if (!args.Cancel)
            {
                foreach (var split in CommissionSplitInitializer.GetCommissionSplits(row.NoteID).ToList())
                {
                    Base.Caches<TALMETIACommissionSplit>().Delete(split);
                }
            }
        }

        /// <summary>
        /// Acts only on line deletes that were marked by RowDeleting.
        /// </summary>
        protected virtual void _(Events.RowPersisting<SOLine> args)
        {
            var soLineRow = args.Row;

            if (soLineRow is null)
            {
                return;
            }

            if (args.Operation != PXDBOperation.Delete)
            {
                return;
            }

            var soLineExt = soLineRow.GetExtension<CWACSOLineExt>();

            var deleteCalculatedCommissions = soLineExt.UsrTALMETIADeleteCalculatedCommissions == true;            

            if (deleteCalculatedCommissions)
            {
                //delete related Calculated commissions
                using (new PXConnectionScope())
                {
                    // Loads the commissions and keeps only the Calculated ones for this order
                    // type, order number and line number.
                    var commissionsToDelete = Base.Select<TALMETIACommission>()
                                       .Where(com => com.SoOrderNbr == soLineRow.OrderNbr
                                       && com.LineOrderType == soLineRow.OrderType
                                       && com.LineNbr == soLineRow.LineNbr
                                       && com.Status == TALMETIACommissionCalculationStatusAttribute.Calculated)
                                       .ToList();
                    
                    // A separate cache writes these deletes at once, apart from the graph's own
                    // caches.
                    var commissionCache = new PXCache<TALMETIACommission>(Base);

                    foreach (var com in commissionsToDelete)
                    {
                        commissionCache.Delete(com);
                    }

                    commissionCache.Persist(PXDBOperation.Delete);
                    // The flag is reset so the cleanup does not run again for the same line.
                    soLineExt.UsrTALMETIADeleteCalculatedCommissions = false;
                }
            }

            return;
        }

        /// <summary>
        /// Setting this line field to true triggers split initialization with no preset splits.
        /// </summary>
        protected virtual void _(Events.FieldUpdated<CWACSOLineExt.usrTALMETIAExecuteCommissionSplitInit> args)
        {
            if (args.Row != null)
            {
                CWACSOLineExt soLineExt = args.Cache.GetExtension<CWACSOLineExt>(args.Row);
                if (soLineExt != null)
                {
                    if (soLineExt.UsrTALMETIAExecuteCommissionSplitInit == true)
                    {
                        CommissionSplitInitializer.InitCustomerCommissionSplits(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// The line's percentage total defaults to the sum the helper computes from the line's
        /// splits.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<CWACSOLineExt.usrTALMETIASplitPercentageTotal> args)
        {
            if (args.Row == null)
            {
                return;
            }

            args.NewValue = TALMETIACommissionSplitHelper.GetCommissionSplitPCTTotal(
                new TALMETIACommissionSplitHelper.TALMETIACommissionSplitParameter()
                {
                    graph = Base,
                    tranNoteID = ((SOLine)args.Row).NoteID
                });
        }

        #endregion

        #region TALMETIACommissionSplit

        /// <summary>
        /// Defaults a new line split to the percentage still needed to reach 100.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIACommissionSplit.splitPercentage> args)
        {
            const int shouldEqualRequiredTotal = 100;

            if (TALMETIASetup.Current.RequireSplitTotal100 != true)
            {
                return;
            }

            if (args.Row == null)
            {
                return;
            }

            // Null percentages are skipped and an empty set sums to 0, so the first split defaults
            // to 100.
            decimal? sumOfRest = TALMETIACommissionSplits
                .SelectMain().Sum(s => s.SplitPercentage);

            decimal? leftover = shouldEqualRequiredTotal - sumOfRest;

            // Examples: existing 60 and 25 leave 15; existing 70 and 50 give -20, clamped to 0.
            leftover = leftover > 0 ? leftover : 0;

            args.NewValue = leftover;
        }

        /// <summary>
        /// Applies the same leftover-to-100 rule to the order's default splits.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIADefaultDocumentCommissionSplit.splitPercentage> args)
        {
            const int shouldEqualRequiredTotal = 100;

            if (TALMETIASetup.Current.RequireSplitTotal100 != true)
            {
                return;
            }

            if (args.Row == null)
            {
                return;
            }

            decimal? sumOfRest = TALMETIASalesOrderCommissionSplits
                .SelectMain().Sum(s => s.SplitPercentage);

            decimal? leftover = shouldEqualRequiredTotal - sumOfRest;

            leftover = leftover > 0 ? leftover : 0;

            args.NewValue = leftover;
        }

        protected virtual void _(Events.RowSelected<TALMETIACommissionSplit> args)
        {
            var row = args.Row;

            if (row is null)
            {
                return;
            }

            var parentTran = Base.Transactions.Current;
            if (parentTran != null)
            {
                var cwACSOLineExt = Base.Transactions.Current.GetExtension<CWACSOLineExt>();

                // Every split field is locked when the parent line is processed, and the Processed
                // field is never editable.
                PXUIFieldAttribute.SetEnabled(args.Cache, row, !(cwACSOLineExt.UsrTALMETIAAreCommissionsProcessed == true));
                PXUIFieldAttribute.SetEnabled<TALMETIACommissionSplit.processed>(args.Cache, row, false);
        
                // Flags the split's dollar amount against the current line's amount; null clears
                // the error.
                args.Cache.RaiseExceptionHandling<TALMETIACommissionSplit.dollarAmt>(args.Row, null,
                        TALMETIACommissionSplitHelper.GetDollarAmtException(
                            new TALMETIACommissionSplitHelper.TALMETIACommissionSplitParameter()
                            {
                                tranAmt = parentTran.CuryLineAmt,
                                split = args.Row
                            }));
            }
        }

        /// <summary>
        /// A new split defaults to the order's customer location, which the location handler keeps
        /// in sync.
        /// </summary>
        protected virtual void _(Events.FieldDefaulting<TALMETIACommissionSplit.locationID> args)
        {
            if (args.Row == null)
            {
                return;
            }

            args.NewValue = Base.Document.Current?.CustomerLocationID;
        }

        protected virtual void _(Events.RowPersisted<TALMETIACommissionSplit> args)
        {
            if (args.Row is null)
            {
                return;
            }

            // Runs while the persist transaction is still open, so the line's total reflects the
            // splits just written.
            if (args.TranStatus == PXTranStatus.Open)
            {
                // Finds the loaded line that owns the split; splits of lines not loaded are
                // skipped.
                SOLine row = Base.Transactions.Select().RowCast<SOLine>()
                    .FirstOrDefault(row => row.NoteID == args.Row.RefNoteId);

                if (row is null)
                {
                    return;
                }

                var rowExt = row.GetExtension<CWACSOLineExt>();

                if (rowExt is not null)
                {
                    // Recomputes and stores the line's split percentage total.
                    rowExt.UsrTALMETIASplitPercentageTotal = TALMETIACommissionSplitHelper.GetCommissionSplitPCTTotal(
                        new TALMETIACommissionSplitHelper.TALMETIACommissionSplitParameter()
                        {
                            graph = Base,
                            tranNoteID = row.NoteID
                        });
                }
            }
        }

        #endregion

        #endregion

        #region CopyOrder
        /// <summary>
        /// this override does NOT actually insert the copied items, just puts them in the cache
        /// </summary>
        /// <param name="sourceOrder"></param>
        /// <param name="copyFilter"></param>
        [PXOverride]
        public virtual void CopyOrderProc(SOOrder sourceOrder, CopyParamFilter copyFilter, CopyOrderProcDelegate baseMethod)
        {
            // The base copy runs first, so the new order and lines exist in the caches before
            // splits are attached.
            baseMethod(sourceOrder, copyFilter);

            //Copy Default commission splits
            foreach (SOOrder soOrder in Base.Document.Cache.Inserted)
            {
                // Each inserted order receives copies of the source order's default splits,
                // re-pointed to the new order's NoteID.
                foreach (PXResult<TALMETIADefaultDocumentCommissionSplit> result
                            in PXSelect<TALMETIADefaultDocumentCommissionSplit,
                                Where<TALMETIADefaultDocumentCommissionSplit.refNoteId,
                                Equal<Required<TALMETIADefaultDocumentCommissionSplit.refNoteId>>>>.Select(Base, sourceOrder.NoteID))
                {
                    TALMETIADefaultDocumentCommissionSplit origSplit = result;

                    TALMETIADefaultDocumentCommissionSplit newCopySplit = new TALMETIADefaultDocumentCommissionSplit
                    {
                        SalesPersonId = origSplit.SalesPersonId,
                        RefNoteId = soOrder.NoteID,
                        Type = origSplit.Type,
                        SplitPercentage = origSplit.SplitPercentage,
                        IsDefault = origSplit.IsDefault,
                        LocationID = origSplit.LocationID,
                        DollarAmt = origSplit.DollarAmt
                    };

                    TALMETIASalesOrderCommissionSplits.Insert(newCopySplit);
                }
            }

            //Copy split details (if any)
            foreach (SOLine soLine in Base.Transactions.Cache.Inserted)
            {
                // Each inserted line finds the splits of the line it was copied from through
                // OrigOrderType, OrigOrderNbr and OrigLineNbr.
                foreach (PXResult<TALMETIACommissionSplit> result
                            in PXSelectJoin<TALMETIACommissionSplit,
                                InnerJoin<SOLine,
                                    On<SOLine.noteID,Equal<TALMETIACommissionSplit.refNoteId>>>,
                                Where<SOLine.orderType, Equal<Required<SOLine.orderType>>,
                                    And<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>,
                                    And<SOLine.lineNbr, Equal<Required<SOLine.lineNbr>>>>>>
                        .Select(Base, soLine.OrigOrderType, soLine.OrigOrderNbr, soLine.OrigLineNbr))
                {
                    TALMETIACommissionSplit origSplit = result;

                    // The copied split is re-pointed to the new line's NoteID and marked
                    // RefNoteIDConfigured; Processed is carried over.
                    TALMETIACommissionSplit newCopySplit = new TALMETIACommissionSplit
                    {
                        SalesPersonId = origSplit.SalesPersonId,
                        RefNoteId = soLine.NoteID,
                        RefNoteIDConfigured = true,
                        Type = origSplit.Type,
                        SplitPercentage = origSplit.SplitPercentage,
                        IsDefault = origSplit.IsDefault,
                        Processed = origSplit.Processed,
                        LocationID = origSplit.LocationID,
                        DollarAmt = origSplit.DollarAmt
                    };

                    TALMETIACommissionSplits.Insert(newCopySplit);
                }
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Locks a processed line while keeping five base quantity and status fields as the base
        /// screen set them.
        /// </summary>
        private void EnableDisableSOLineFields(SOLine soLineRow, PXCache soLineCache)
        {
            var soLineExt = soLineRow.GetExtension<CWACSOLineExt>();

            // read the current state of some of the SO fields and restore it after
            // the line is disabled because its commissions are processed
            var shippedQtyEnabledState = soLineCache.GetEnabled<SOLine.shippedQty>(soLineRow);
            var openQtyEnabledState = soLineCache.GetEnabled<SOLine.openQty>(soLineRow);
            var orderQtyEnabledState = soLineCache.GetEnabled<SOLine.orderQty>(soLineRow);
            var pOCreateEnabledState = soLineCache.GetEnabled<SOLine.pOCreate>(soLineRow);
            var completedLineEnabledState = soLineCache.GetEnabled<SOLine.completed>(soLineRow);

            // Disabling the whole row would also disable those five fields, so their states were
            // saved first and are restored after.
            PXUIFieldAttribute.SetEnabled(soLineCache, soLineRow, !(soLineExt.UsrTALMETIAAreCommissionsProcessed == true));
            // A null row applies this to every row: the processed flag is never editable.
            PXUIFieldAttribute.SetEnabled<CWACSOLineExt.usrTALMETIAAreCommissionsProcessed>(soLineCache, null, false);
            PXUIFieldAttribute.SetEnabled<SOLine.shippedQty>(soLineCache, soLineRow, shippedQtyEnabledState);
            PXUIFieldAttribute.SetEnabled<SOLine.openQty>(soLineCache, soLineRow, openQtyEnabledState);
            PXUIFieldAttribute.SetEnabled<SOLine.orderQty>(soLineCache, soLineRow, orderQtyEnabledState);
            PXUIFieldAttribute.SetEnabled<SOLine.pOCreate>(soLineCache, soLineRow, pOCreateEnabledState);
            PXUIFieldAttribute.SetEnabled<SOLine.completed>(soLineCache, soLineRow, completedLineEnabledState);

            //enable these fields if the line's commissions are processed
            if (soLineExt.UsrTALMETIAAreCommissionsProcessed == true)
            {
                // These two fields are enabled by name, so they stay usable on processed lines.
                PXUIFieldAttribute.SetEnabled(soLineCache, "AMProdCreate", true);
                PXUIFieldAttribute.SetEnabled(soLineCache, "AMSelected", true);
            }
        }

        /// <summary>
        /// A line may change when it has no extension, when setup allows changes, or when it has no
        /// calculated commissions. Processed state is not checked here.
        /// </summary>
        private bool IsAllowedToMakeChangesToTheLine(SOLine soLineRow)
        {
            CWACSOLineExt soLineRowExt = soLineRow.GetExtension<CWACSOLineExt>();

            if (soLineRowExt == null)
            {
                return true;
            }            

            var enableChangeOnProcOrCalcState = TALMETIASetup.Current.EnableChangeOnSOLine.GetValueOrDefault();
            var calculated = soLineRowExt.UsrTALMETIAAreCommissionsCalculated.GetValueOrDefault();
            
            return enableChangeOnProcOrCalcState
                || (!enableChangeOnProcOrCalcState && !calculated);
        }

        /// <summary>
        /// The initializer runs this callback to rebuild splits for every line, except while an
        /// order is being copied.
        /// </summary>
        private void UpdateCommissionSplit()
        {
            if (Base.IsCopyOrder)
            {
                return;
            }

            var soOrder = Base.Document.Current;

            foreach (SOLine row in Base.Transactions.SelectMain())
            {
                var lineNoteID = row.NoteID;
                var customerID = row.CustomerID;
                var customerLocationID = soOrder.CustomerLocationID;

                // Each line is made current before the call, for any code that reads
                // Transactions.Current during initialization.
                Base.Transactions.Current = row;

                // Missing customer or location IDs are passed as 0.
                CommissionSplitInitializer.InitCommissionSplits(customerID ?? 0, customerLocationID ?? 0, lineNoteID, null);
            }
        }

        /// <summary>
        /// Used before changing the quantity of a processed line; a No answer reverts the change.
        /// </summary>
        private WebDialogResult ShowConfirmationDialog()
        {
            return Base.Transactions.Ask("SO line has Commissions Processed and changes to this line will not affect the Commission Module; any changes to the Commission Module must be done through a Commission Adjustment", MessageButtons.YesNo);
        }

        private PMTask GetTask(ILSMaster tran)
        {
            // Reads PMTask rows and matches on both task and project in memory.
            var task = Base.Select<PMTask>().SingleOrDefault(pmTask => pmTask.TaskID == tran.TaskID 
                                                        && pmTask.ProjectID == tran.ProjectID);

            var taskExt = task.GetExtension<TALMETIAPmTaskExt>();
           
            // Returns the task only when its extension marks it commissionable; otherwise returns
            // null.
            if (taskExt?.UsrTALMETIACommissionable == true)
            {
                return task;
            }

            return null;
        }
        #endregion
    }
}
