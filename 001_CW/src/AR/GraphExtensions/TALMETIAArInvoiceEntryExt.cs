/*
 * Keeps sales-person commission splits for an AR invoice: default splits on the invoice header and
 * one set of splits per invoice line, each tied to its parent through the parent's NoteID. When a
 * line is inserted, updated or persisted, its splits are filled from one source, chosen by which
 * contract, sales order, project task or usage links the line carries; otherwise they come from
 * the header defaults or from the customer's splits for the document location. Lines on documents
 * with an original reference copy their splits from the original document instead. Injected
 * validator and initializer services are configured in Initialize and are then used by the two
 * dialog actions, the save path and the row handlers. Saving goes ahead only when each line's
 * split group passes validation, and Release saves first and then releases on a fresh graph in a
 * long operation.
 */
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Validators;
using AdvancedCommission.CW.Validators.Interfaces;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CT;
using PX.Objects.IN;
using PX.Objects.PM;
using PX.Objects.SO;
using AdvancedCommission.SO.CacheExtensions;
using static AdvancedCommission.Common.Extensions.CacheExtensions;
using static AdvancedCommission.Common.Utils.TALMETIACommissionSplitHelper;
using PX.Objects.Common;
using AdvancedCommission.PM.CacheExtensions;
using PX.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.AR.GraphExtensions
{
    /// <summary>
    /// Graph extension over ARInvoiceEntry; it holds no state of its own beyond its views, actions
    /// and injected services, so the current rows of the base graph's views drive everything.
    /// </summary>
    public class TALMETIAArInvoiceEntryExt : PXGraphExtension<ARInvoiceEntry>
    {
        #region Actions

        /// <summary>
        /// Opens the header default-split dialog; RowSelected on ARInvoice enables it only when the
        /// invoice has both a customer and a customer location.
        /// </summary>
        public PXAction<ARInvoice> TALMETIADefaultCommissionSplit;
        /// <summary>
        /// Opens the split dialog for the line that is current in the Transactions view.
        /// </summary>
        public PXAction<ARTran> TALMETIACommissionSplit;
        #endregion

        #region Data Views
        /// <summary>
        /// Commission setup record; its RequireSplitTotal100 flag switches on the 100 percent
        /// checks and the remaining-percentage defaulting below.
        /// </summary>
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;

        /// <summary>
        /// Splits of the current invoice line, matched on ARTran.noteID. The inner join means a
        /// split whose sales person has no SalesPerson record is not returned.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelectJoin<TALMETIACommissionSplit,
            InnerJoin<SalesPerson, On<SalesPerson.salesPersonID, Equal<TALMETIACommissionSplit.salesPersonId>>>,
            Where<TALMETIACommissionSplit.refNoteId, Equal<Current<ARTran.noteID>>>>
            TALMETIACommissionSplits;

        /// <summary>
        /// Default splits of the current invoice header, matched on ARInvoice.noteID; these are the
        /// fallback source for lines that have no contract, sales order or task source.
        /// </summary>
        [PXCopyPasteHiddenView]
        public PXSelectJoin<TALMETIADefaultDocumentCommissionSplit,
            InnerJoin<SalesPerson, On<SalesPerson.salesPersonID, Equal<TALMETIADefaultDocumentCommissionSplit.salesPersonId>>>,
            Where<TALMETIADefaultDocumentCommissionSplit.refNoteId, Equal<Current<ARInvoice.noteID>>>>
            TALMETIAInvoiceCommissionSplits;
        #endregion
        
        /// <summary>
        /// Returns true, so the extension is always active for ARInvoiceEntry.
        /// </summary>
        public static bool IsActive()
        {
            return true;
        }

        /// <summary>
        /// Gathers the NoteIDs of all lines in Transactions, picks the split records pointing at
        /// those lines, and groups them per line. The base persist runs only when there are no such
        /// splits or when every group passes ValidateSelectedDefaultValue; otherwise the base
        /// persist is not called.
        /// </summary>
        public delegate void PersistDelegate();
        [PXOverride]
        public virtual void Persist(PersistDelegate baseHandler)
        {
            var lineNoteIds = Base.Transactions.Select().RowCast<ARTran>().Select(tran => tran.NoteID).ToList();
            TALMETIACommissionSplit[] selectedDocumentSalesPersons = Base.Select<TALMETIACommissionSplit>()
                .Where(split => lineNoteIds.Contains(split.RefNoteId)).ToArray();
            if (selectedDocumentSalesPersons.Any())
            {
                // ToList runs the validator on every line group before All is checked, so each
                // group is validated even after one has already failed.
                if (selectedDocumentSalesPersons.GroupBy(split => split.RefNoteId).Select(lineSplits =>
                        CommissionSplitValidator.ValidateSelectedDefaultValue(lineSplits.ToArray(), TALMETIACommissionSplits.Cache)).ToList().All(valid => valid))
                {
                    baseHandler();
                }
            }
            else
            {
                baseHandler();
            }
        }
        /// <summary>
        /// Dependency Injection point for transaction detail level member logic.
        /// </summary>
        [InjectDependency]
        public ICommissionSplitValidator CommissionSplitValidator { private get; set; }
        /// <summary>
        /// Like the other injected services, this is set by the dependency container and must be in
        /// place before Initialize runs, because Initialize calls into it.
        /// </summary>
        [InjectDependency]
        public ICommissionSplitInitializer CommissionSplitInitializer { private get; set; }
        [InjectDependency]
        public IDefaultDocumentSplitValidator DefaultDocumentSplitValidator { private get; set; }
        [InjectDependency]
        public IDefaultDocumentSplitInitializer DefaultDocumentSplitInitializer { private get; set; }
        
        /// <summary>
        /// Binds the injected services to this graph by passing the graph itself and view and field
        /// names. The Init… configuration calls come before the handler-registration calls that
        /// follow them on the same service, and the default-split validator gets the setup record
        /// read at this moment.
        /// </summary>
        public override void Initialize()
        {
            //shared
            CommissionSplitValidator.InitCommissionSplitValidator(Base, typeof(ARTran));
            // UpdateCommissionSplit is passed as the callback that rebuilds the splits of every
            // line; the names tell the initializer which views hold the document and the lines.
            CommissionSplitInitializer.InitCommissionSplitInitializer(Base, nameof(ARInvoiceEntry.Document), nameof(ARInvoiceEntry.Transactions), UpdateCommissionSplit,
                nameof(ARInvoice.CustomerLocationID));
            CommissionSplitInitializer.InitCustomerIdFieldUpdatedHandler();
            CommissionSplitInitializer.InitCustomerLocationIdFieldUpdatedHandler();
            CommissionSplitInitializer.InitLocationIdFieldUpdatedHandler();

            //specific
            DefaultDocumentSplitInitializer.InitDefaultDocumentSplitInitializer(Base, typeof(ARInvoice), nameof(ARInvoiceEntry.Document), nameof(TALMETIAInvoiceCommissionSplits), nameof(ARInvoice.CustomerLocationID));
            DefaultDocumentSplitInitializer.InitCustomerLocationFieldUpdatedHandler();
            DefaultDocumentSplitInitializer.InitSplitTypeFieldDefaultingHandler();
            DefaultDocumentSplitInitializer.InitSplitLocationIDFieldDefaultingHandler();
            DefaultDocumentSplitInitializer.InitSplitRowPersistingHandler();

            DefaultDocumentSplitValidator.InitDefaultDocumentSplitValidator(
                Base, typeof(ARInvoice), nameof(TALMETIAInvoiceCommissionSplits), TALMETIASetup.Current);
        }
        #region Handlers
        /// <summary>
        /// Runs only when a line is current. On a positive answer it validates the dialog's splits:
        /// the 100 percent total is checked only when setup requires it, and the default-value
        /// check always runs. On a negative answer, a line that is still Inserted has its splits
        /// derived again from its sources. Any other line has its split edits reverted by the
        /// initializer.
        /// </summary>
        [PXButton]
        [PXUIField(DisplayName = "Commission Split", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select)]
        public virtual IEnumerable talmeTiaCommissionSplit(PXAdapter adapter)
        {
            if (Base.Views[nameof(ARInvoiceEntry.Transactions)].Cache.Current != null)
            {
                if (TALMETIACommissionSplits.AskExt(true).IsPositive())
                {
                    TALMETIACommissionSplit[] selectedDocumentSalesPersons = TALMETIACommissionSplits.SelectMain();
                    if (TALMETIASetup.Current.RequireSplitTotal100 == true)
                    {
                        CommissionSplitValidator.ValidateDetailLineCommissionSplit(selectedDocumentSalesPersons,
                            TALMETIACommissionSplits.Cache);
                    }

                    CommissionSplitValidator.ValidateSelectedDefaultValue(selectedDocumentSalesPersons,
                        TALMETIACommissionSplits.Cache);
                }
                else if (TALMETIACommissionSplits.AskExt(true).IsNegative())
                {
                    if (Base.Transactions.Cache.GetStatus(Base.Transactions.Cache.Current) ==
                        PXEntryStatus.Inserted)
                    {
                        // A new line has no saved splits to revert to, so its splits are rebuilt
                        // from the same sources used when the line is inserted.
                        ProcessTransactionSplits(Base.Transactions.Current, true);
                    }
                    else
                    {
                        CommissionSplitInitializer.RevertCommissionSplits();
                    }
                }
            }

            return adapter.Get();
        }

        /// <summary>
        /// On a positive answer it validates the header default splits (the total only when setup
        /// requires 100 percent) and then runs CheckDefaultCommissionSplits with false. The
        /// RowPersisting check on the invoice runs the same check with true.
        /// </summary>
        [PXButton]
        [PXUIField(DisplayName = "Default Commission", MapEnableRights = PXCacheRights.Select,
            MapViewRights = PXCacheRights.Select)]
        public virtual IEnumerable talmeTiaDefaultCommissionSplit(PXAdapter adapter)
        {
            if (TALMETIAInvoiceCommissionSplits.AskExt(true).IsPositive())
            {
                TALMETIADefaultDocumentCommissionSplit[] selectedDefaultDocumentSalesPersons = TALMETIAInvoiceCommissionSplits.SelectMain().ToArray();
                if (TALMETIASetup.Current.RequireSplitTotal100 == true)
                {
                    DefaultDocumentSplitValidator.ValidateDefaultCommissionSplits(selectedDefaultDocumentSalesPersons, TALMETIAInvoiceCommissionSplits.Cache);
                }
                DefaultDocumentSplitValidator.CheckDefaultCommissionSplits(false);
            }
            else if (TALMETIAInvoiceCommissionSplits.AskExt(true).IsNegative())
            {
                // Clearing both the cache and the query cache, then asking for a refresh, drops
                // the unsaved header split edits so the view reloads its stored rows.
                TALMETIAInvoiceCommissionSplits.Cache.Clear();
                TALMETIAInvoiceCommissionSplits.Cache.ClearQueryCache();
                TALMETIAInvoiceCommissionSplits.View.RequestRefresh();
            }

            return adapter.Get();
        }

        /// <summary>
        /// Appends attributes to the header split's refNoteId: it defaults to the current invoice's
        /// NoteID and declares ARInvoice as its PXParent through that NoteID, so header splits are
        /// treated as child rows of the invoice.
        /// </summary>
        [PXMergeAttributes(Method = MergeMethod.Append)]
        [PXDefault(typeof(ARInvoice.noteID.FromCurrent))]
        [PXDBGuid(false)]
        [PXParent(typeof(Select<ARInvoice, Where<ARInvoice.noteID, Equal<Current<TALMETIADefaultDocumentCommissionSplit.refNoteId>>>>))]
        protected virtual void _(Events.CacheAttached<TALMETIADefaultDocumentCommissionSplit.refNoteId> e)
        {
        }

        /// <summary>
        /// Runs OnBeforeRelease on each document from the adapter and keeps those with Hold and
        /// Released both false, marking each as updated. It throws when none qualify, saves the
        /// graph, and starts the release on a new ARInvoiceEntry instance in a long operation. The
        /// list is returned at once, before the release has finished.
        /// </summary>
        public delegate IEnumerable ReleaseDelegate(PXAdapter adapter);

        [PXOverride]
        public IEnumerable Release(PXAdapter adapter, ReleaseDelegate baseMethod)
        {
            PXCache cache = Base.Document.Cache;
            List<ARRegister> list = new List<ARRegister>();
            foreach (ARInvoice ardoc in adapter.Get<ARInvoice>())
            {
                Base.OnBeforeRelease(ardoc);
                if (ardoc.Hold == false && ardoc.Released == false)
                {
                    cache.MarkUpdated(ardoc);
                    list.Add(ardoc);
                }
            }
            if (list.Count == 0)
            {
                // Raised when, for example, every selected document is on hold or already
                // released.
                throw new PXException("Document Status is invalid for processing.");
            }
            // Saving before the long operation starts makes the separate graph used for the
            // release read the stored state of the documents.
            Base.Save.Press();
            PXLongOperation.StartOperation(this, delegate()
            {
                var graph = PXGraph.CreateInstance<ARInvoiceEntry>();
                graph.GetExtension<TALMETIAArInvoiceEntryExt>().ReleaseProcess(list);
            });
            return list;
        }
        /// <summary>
        /// Releases the listed documents through ARDocumentRelease.ReleaseDoc, passing
        /// TALMETIAAfterDocRelease from CWACARDocumentReleaseExt as the after-release callback.
        /// SetRecordComesFirst is set on ARInvoice first.
        /// </summary>
        public void ReleaseProcess(List<ARRegister> list)
        {
            PXTimeStampScope.SetRecordComesFirst(typeof(ARInvoice), true);
            ARDocumentRelease.ReleaseDoc(list, false, null, CWACARDocumentReleaseExt.TALMETIAAfterDocRelease);
        }

        protected virtual void _(Events.RowSelected<ARInvoice> args)
        {
            if (args.Row == null)
            {
                return;
            }

            TALMETIADefaultCommissionSplit.SetEnabled(args.Row.CustomerID != null && args.Row.CustomerLocationID != null);

            // Whether new lines may be added depends on the state of the header default splits, as
            // judged by the default-split validator.
            Base.Transactions.AllowInsert = DefaultDocumentSplitValidator.IsTransactionInsertAllowed();
        }

        protected virtual void _(Events.RowPersisting<ARInvoice> args)
        {
            if (args.Row == null) return;

            if (args.Operation == PXDBOperation.Update || args.Operation == PXDBOperation.Insert)
            {
                // Checks header default splits on each insert or update of the invoice; deletes
                // skip the check.
                DefaultDocumentSplitValidator.CheckDefaultCommissionSplits(true);
            }
        }

        /// <summary>
        /// When a document is deleted, its header default splits are found by the document's NoteID
        /// and deleted from the header split cache, so they do not outlive it.
        /// </summary>
        protected virtual void _(Events.RowDeleted<ARRegister> args)
        {
            ARRegister row = args.Row;
            if (row == null)
            {
                return;
            }
            List<TALMETIADefaultDocumentCommissionSplit> defaultDocumentCommissionSplits = SelectFrom<TALMETIADefaultDocumentCommissionSplit>.
                Where<TALMETIADefaultDocumentCommissionSplit.refNoteId.IsEqual<P.AsGuid>>.
                View.Select(Base, row.NoteID).RowCast<TALMETIADefaultDocumentCommissionSplit>().ToList();
            foreach (TALMETIADefaultDocumentCommissionSplit split in defaultDocumentCommissionSplits)
            {
                TALMETIAInvoiceCommissionSplits.Cache.Delete(split);
            }
        }
        /// <summary>
        /// Links a line to contract usage on save. This runs only for non-delete operations on
        /// lines that have no contract detail yet, and only when a list of UsageData is present in
        /// the PXContext slot. The first billable entry whose inventory, case, quantity and
        /// extended price equal the line's is matched. Splits are taken from its contract detail,
        /// and the detail ID is stored on the line.
        /// </summary>
        public virtual void _(Events.RowPersisting<ARTran> args)
        {
            if (args.Operation != PXDBOperation.Delete)
            {
                var row = args.Row;
                var rowExt = args.Row?.GetExtension<TALMETIAArTranExt>();
                if (row != null && rowExt != null)
                {
                    if (!rowExt.UsrTALMETIAContractDetailId.HasValue)
                    {
                        var invoiceUsageData = PXContext.GetSlot<List<UsageData>>();
                        if (invoiceUsageData != null)
                        {
                            List<UsageData> billableInvoiceUsageData =
                                invoiceUsageData.Where(IsBillable).ToList();

                            var relatedUsageData = GetRelatedUsageData(billableInvoiceUsageData, row);
                            if (relatedUsageData != null)
                            {
                                // Making this line current points views filtered by the current
                                // ARTran, such as TALMETIACommissionSplits, at this line while its
                                // splits are inserted.
                                Base.Transactions.Current = row;
                                var contractDetail = GetContractDetail(row, relatedUsageData);

                                List<TALMETIACommissionSplit> commissionSplits = GetCommissionSplits(contractDetail?.NoteID).ToList();

                                //never null, creates splits if required
                                InsertSplitsIfRequired(row, commissionSplits);

                                if (relatedUsageData.ContractDetailID != null)
                                {
                                    rowExt.UsrTALMETIAContractDetailId = relatedUsageData.ContractDetailID;
                                }

                                // The matched entry is removed and the list is written back to the
                                // slot, so a later line with identical values matches the next
                                // entry and not this one. The slot now holds only billable
                                // entries.
                                billableInvoiceUsageData.Remove(relatedUsageData);
                                PXContext.SetSlot(billableInvoiceUsageData);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// RowSelecting runs while records are being read, so the commission query is wrapped in
        /// its own PXConnectionScope. The processed flag becomes true when any commission record
        /// for this line (matched by ref nbr, doc type and line nbr) has a status other than
        /// Calculated. For example, statuses Calculated and one other give true; no records give
        /// false.
        /// </summary>
        protected virtual void _(Events.RowSelecting<ARTran> args)
        {
            ARTran arTran = args.Row;

            if (arTran != null)
            {
                using (new PXConnectionScope())
                {
                    var commissionDataList = Base.Select<TALMETIACommission>().Where(com =>
                            com.InvoiceReferenceNumber == arTran.RefNbr
                            && com.InvoiceDocumentType == arTran.TranType
                            && com.InvoiceLineNumber == arTran.LineNbr)
                        .ToList();

                    PXCache<ARTran>.GetExtension<TALMETIAArTranExt>(arTran).UsrTALMETIAAreCommissionsProcessed = commissionDataList.Any(com => com.Status != TALMETIACommissionCalculationStatusAttribute.Calculated);
                }
            }
        }
        /// <summary>
        /// For lines tied to a project task, the commissionable flag follows GetTask, which returns
        /// a task only when it is marked commissionable. A line whose commissions are processed is
        /// made read-only, and the processed flag itself is never editable.
        /// </summary>
        protected virtual void _(Events.RowSelected<ARTran> args)
        {
            if (args.Row == null)
            {
                return;
            }

            var row = args.Row;
            if (row != null && ShouldProcessByProjectTask(row))
            {
                PMTask commissionableTask = GetTask(row);
                row.GetExtension<TALMETIAArTranExt>().UsrTALMETIAIsCommissionable = commissionableTask != null ? true : false;
            }

            var arTranRow = args.Row;
            if (arTranRow != null)
            {
                var arTranRowExt = arTranRow.GetExtension<TALMETIAArTranExt>();

                //disable editing on processed sales commissions
                PXUIFieldAttribute.SetEnabled(args.Cache, arTranRow,
                    arTranRowExt.UsrTALMETIAAreCommissionsProcessed != true);
                PXUIFieldAttribute
                    .SetEnabled<TALMETIAArTranExt.usrTALMETIAAreCommissionsProcessed>(args.Cache, null, false);

                //commission split validation
                args.Cache.RaiseExceptionHandling<ARTran.curyTranAmt>(arTranRow,
                    null,
                    GetDollarAmtExceptionForTransaction(
                        new TALMETIACommissionSplitParameter
                        {
                            graph = Base,
                            tranAmt = arTranRow.CuryTranAmt,
                            tranNoteID = arTranRow.NoteID,
                            detailTotal = Base.Document.Current?.CuryLineTotal
                        }));
                // The split-percentage-total error is raised only when setup requires splits to
                // total 100; otherwise null is passed, which clears the field's error.
                args.Cache.RaiseExceptionHandling<TALMETIAArTranExt.usrTALMETIASplitPercentageTotal>(arTranRow,
                    arTranRowExt?.UsrTALMETIASplitPercentageTotal,
                    TALMETIASetup.Current.RequireSplitTotal100 == true
                        ? GetTotalSplitPCTExceptionForTransaction(
                            arTranRow, arTranRowExt?.UsrTALMETIASplitPercentageTotal)
                        : null);
            }
        }

        /// <summary>
        /// Blocks deletion of a line whose commissions have already been processed.
        /// </summary>
        protected virtual void _(Events.RowDeleting<ARTran> args)
        {
            var row = args.Row;
            if (row != null)
            {
                args.Cancel = row.GetExtension<TALMETIAArTranExt>().UsrTALMETIAAreCommissionsProcessed == true;
            }
        }
        /// <summary>
        /// After a line is deleted, its splits are found by the line's NoteID and deleted from the
        /// split cache.
        /// </summary>
        protected virtual void _(Events.RowDeleted<ARTran> args)
        {
            ARTran row = args.Row;
            if (row == null)
            {
                return;
            }
            List<TALMETIACommissionSplit> commissionSplits = SelectFrom<TALMETIACommissionSplit>
                .Where<TALMETIACommissionSplit.refNoteId.IsEqual<P.AsGuid>>
                .View.Select(Base, row.NoteID).RowCast<TALMETIACommissionSplit>().ToList();
            TALMETIACommissionSplits.Cache.DeleteAll(commissionSplits);
        }

        /// <summary>
        /// For lines on a project that creates pro forma invoices, actual cost is copied from the
        /// pro forma line matched by the invoice's InvoiceNbr and by the line's number, project and
        /// task. Nothing is copied when no such pro forma line or extension is found.
        /// </summary>
        protected virtual void _(Events.RowInserting<ARTran> args)
        {
            ARTran row = args.Row;
            if (row != null)
            {
                var rowExt = row.GetExtension<TALMETIAArTranExt>();
                var currentProject = GetProject(row.ProjectID);
                if (currentProject?.CreateProforma == true)
                {
                    var proformaLine = GetProformaLine(Base.CurrentDocument.Current.InvoiceNbr, row.LineNbr,
                        row.ProjectID,
                        row.TaskID);
                    var proformaLineExt = proformaLine?.GetExtension<CWACPMProformaLineExt>();
                    if (proformaLineExt != null)
                    {
                        rowExt.UsrTALMETIAActualCost = proformaLineExt.UsrTALMETIAActualCost;
                    }
                }
            }
        }
        /// <summary>
        /// A line on a document that has an original reference number gets its splits copied from
        /// the matching line of the original document. Other lines get their splits derived from
        /// their sources.
        /// </summary>
        protected virtual void _(Events.RowInserted<ARTran> args)
        {
            ARTran row = args.Row;
            if (row == null)
            {
                return;
            }
            ARInvoice document = Base.Document.Current;
            if (document.OrigRefNbr != null)
            {
                CopySplitsFromOrigDoc(document.OrigDocType, document.OrigRefNbr, row.OrigLineNbr, row);
            }
            else
            {
                ProcessTransactionSplits(args.Row, true);
            }
        }
        /// <summary>
        /// Lines without a task are always marked commissionable. Splits are rebuilt when a
        /// source-selecting field changes.
        /// </summary>
        protected virtual void _(Events.RowUpdated<ARTran> args)
        {
            if (args.Row != null)
            {
                if (!args.Row.TaskID.HasValue)
                {
                    PXCacheEx.GetExtension<TALMETIAArTranExt>(args.Row).UsrTALMETIAIsCommissionable = true;
                }
            }

            if (AreDependentTranFieldsChanged(args))
            {
                ProcessTransactionSplits(args.Row, true);
            }
        }
        #region Calc Helpers
        /// <summary>
        /// The default percentage total is the sum kept by the shared helper for the splits of this
        /// line's NoteID.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIAArTranExt.usrTALMETIASplitPercentageTotal> args)
        {
            if (args.Row == null)
            {
                return;
            }

            var tran = (ARTran)args.Row;
            args.NewValue = GetCommissionSplitPCTTotal(
                new TALMETIACommissionSplitParameter { graph = Base, tranNoteID = tran.NoteID }
            );
        }

        /// <summary>
        /// Defaults a new line split to the percentage still free out of 100, but only when setup
        /// requires a 100 percent total. For example, existing splits of 30 and 45 give 25, and no
        /// splits give 100. A sum above 100, such as 120, gives 0 rather than a negative value.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIACommissionSplit.splitPercentage> args)
        {
            int totalCommissionSplitPct = 100;

            if (TALMETIASetup.Current.RequireSplitTotal100 != true)
            {
                return;
            }

            if (args.Row == null)
            {
                return;
            }
            decimal pctMax = totalCommissionSplitPct;
            decimal? pctSum = TALMETIACommissionSplits.SelectMain().Sum(s => s.SplitPercentage);

            var value = pctSum != null ? pctMax - pctSum : null;

            if ((pctSum ?? 0m) > pctMax)
            {
                value = 0m;
            }

            args.NewValue = value;
        }

        /// <summary>
        /// The same remaining-percentage rule as for line splits, applied to the header default
        /// splits of the current invoice.
        /// </summary>
        public virtual void _(Events.FieldDefaulting<TALMETIADefaultDocumentCommissionSplit.splitPercentage> args)
        {
            int totalCommissionSplitPct = 100;

            if (TALMETIASetup.Current.RequireSplitTotal100 != true)
            {
                return;
            }

            if (args.Row == null)
            {
                return;
            }
            decimal pctMax = totalCommissionSplitPct;
            decimal? pctSum = TALMETIAInvoiceCommissionSplits.SelectMain().Sum(s => s.SplitPercentage);

            var value = pctSum != null ? pctMax - pctSum : null;

            if ((pctSum ?? 0m) > pctMax)
            {
                value = 0m;
            }

            args.NewValue = value;
        }

        #endregion Calc Helpers

        /// <summary>
        /// Locks a split when its parent line's commissions are processed. It also sets or clears
        /// the error on the split's dollar amount, which the helper judges against the line's
        /// currency amount. Splits whose parent line is not found are left as they are.
        /// </summary>
        protected virtual void _(Events.RowSelected<TALMETIACommissionSplit> args)
        {
            TALMETIACommissionSplit row = args.Row;
            if (row != null)
            {
                var tran = GetTran(row.RefNoteId);
                if (tran != null)
                {
                    //disable editing on processed sales commissions
                    var tranExt = PXCache<ARTran>.GetExtension<TALMETIAArTranExt>(tran);
                    PXUIFieldAttribute.SetEnabled(args.Cache, row, tranExt.UsrTALMETIAAreCommissionsProcessed != true);
                    args.Cache.RaiseExceptionHandling<TALMETIACommissionSplit.dollarAmt>(args.Row,
                        null,
                        GetDollarAmtException(
                            new TALMETIACommissionSplitParameter
                            {
                                tranAmt = tran.CuryTranAmt,
                                split = args.Row,
                            }));
                }
            }
        }

        /// <summary>
        /// After the save transaction completes, the parent line's percentage total is recomputed
        /// from the stored splits. Lines that are not found or have no RefNbr are skipped.
        /// </summary>
        protected virtual void _(Events.RowPersisted<TALMETIACommissionSplit> args)
        {
            if (args.Row == null)
            {
                return;
            }

            if (args.TranStatus == PXTranStatus.Completed)
            {
                var tran = GetTran(args.Row.RefNoteId);
                if (tran == null || tran.RefNbr == null)
                {
                    return;
                }
                var tranExt = PXCache<ARTran>.GetExtension<TALMETIAArTranExt>(tran);
                if (tranExt != null)
                {
                    tranExt.UsrTALMETIASplitPercentageTotal = GetCommissionSplitPCTTotal(
                        new TALMETIACommissionSplitParameter { graph = Base, tranNoteID = tran.NoteID }
                    );
                }
            }
        }
        #region Private Methods

        /// <summary>
        /// Header splits are copied from the original document only when the current invoice has
        /// none yet; otherwise an empty list is iterated. This keeps repeated line inserts from
        /// duplicating them. The original line's splits, matched on tran type, ref nbr and line
        /// nbr, are then copied onto the new line by pointing RefNoteId at its NoteID.
        /// </summary>
        protected void CopySplitsFromOrigDoc(string origDocType, string origRefNbr, int? origLineNbr, ARTran arTran)
        {
            List<TALMETIADefaultDocumentCommissionSplit> invoiceSplits =
                SelectFrom<TALMETIADefaultDocumentCommissionSplit>
                    .InnerJoin<ARInvoice>
                        .On<TALMETIADefaultDocumentCommissionSplit.refNoteId.IsEqual<ARInvoice.noteID>>
                    .Where<ARInvoice.docType.IsEqual<P.AsString>
                     .And<ARInvoice.refNbr.IsEqual<P.AsString>>>
                    .View.Select(Base, origDocType, origRefNbr)
                    .RowCast<TALMETIADefaultDocumentCommissionSplit>()
                    .ToList();
            foreach (var invoiceSplit in TALMETIAInvoiceCommissionSplits.Select().Count == 0 ? invoiceSplits : new List<TALMETIADefaultDocumentCommissionSplit>())
            {
                TALMETIADefaultDocumentCommissionSplit newSplit = new TALMETIADefaultDocumentCommissionSplit
                {
                    SalesPersonId = invoiceSplit.SalesPersonId,
                    LocationID = invoiceSplit.LocationID,
                    SplitPercentage = invoiceSplit.SplitPercentage,
                    IsDefault = invoiceSplit.IsDefault,
                    DollarAmt = invoiceSplit.DollarAmt,
                    RefNoteId = Base.Document.Current.NoteID,
                };
                TALMETIAInvoiceCommissionSplits.Cache.Insert(newSplit);
            }

            List<TALMETIACommissionSplit> splits =
                SelectFrom<TALMETIACommissionSplit>
                    .InnerJoin<ARTran>
                        .On<TALMETIACommissionSplit.refNoteId.IsEqual<ARTran.noteID>>
                    .Where<ARTran.tranType.IsEqual<P.AsString>
                     .And<ARTran.refNbr.IsEqual<P.AsString>>
                     .And<ARTran.lineNbr.IsEqual<P.AsInt>>>
                    .View.Select(Base, origDocType, origRefNbr, origLineNbr)
                    .RowCast<TALMETIACommissionSplit>()
                    .ToList();
            foreach (var split in splits)
            {
                TALMETIACommissionSplit newSplit = new TALMETIACommissionSplit
                {
                    SalesPersonId = split.SalesPersonId,
                    LocationID = split.LocationID,
                    SplitPercentage = split.SplitPercentage,
                    IsDefault = split.IsDefault,
                    DollarAmt = split.DollarAmt,
                    RefNoteId = arTran.NoteID,
                };
                TALMETIACommissionSplits.Cache.Insert(newSplit);
            }
        }

        /// <summary>
        /// When the source has splits, the line's existing splits are replaced by copies of them.
        /// Otherwise the customer's splits are used, narrowed to the document's customer location
        /// when that ID is positive. If neither gives any splits, the line's existing splits are
        /// left alone.
        /// </summary>
        private void InsertSplitsIfRequired(ARTran tran, IReadOnlyCollection<TALMETIACommissionSplit> splits)
        {
            if (splits.Any())
            {
                DeleteExistingCommissionSplits(tran.NoteID);
                foreach (TALMETIACommissionSplit split in CreateInvoiceCommissionSplits(tran, splits.ToList()))
                {
                    // Clearing the timestamp, NoteId and key makes each copy insert as a new
                    // record, not as one carrying the source record's identity.
                    split.Tstamp = null;
                    split.NoteId = null;
                    split.CommissionSplitId = null;
                    Base.Caches[typeof(TALMETIACommissionSplit)].Insert(split);
                }
            }
            else
            {
                Customer customer = GetCustomer(tran);
                List<TALMETIACommissionSplit> splitsWithCustomer = GetCommissionSplits(customer.NoteID).ToList();
                var customerLocationID = Base.Document.Current.CustomerLocationID;
                if (customerLocationID > 0)
                {
                    splitsWithCustomer = splitsWithCustomer.Where(x => x.LocationID == customerLocationID).ToList();
                }
                if (splitsWithCustomer.Any())
                {
                    DeleteExistingCommissionSplits(tran.NoteID);
                    foreach (TALMETIACommissionSplit split in CreateInvoiceCommissionSplits(tran, splitsWithCustomer))
                    {
                        split.Tstamp = null;
                        split.NoteId = null;
                        split.CommissionSplitId = null;
                        Base.Caches[typeof(TALMETIACommissionSplit)].Insert(split);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the contract detail by its ID when the usage data has one; otherwise by the
        /// line's project as contract ID together with the usage data's contract line number.
        /// </summary>
        private ContractDetail GetContractDetail(ARTran tran, UsageData relatedUsageData) =>
            relatedUsageData.ContractDetailID == null
                ? PXSelect<ContractDetail,
                        Where<ContractDetail.contractID, Equal<Required<ContractDetail.contractID>>,
                            And<ContractDetail.lineNbr, Equal<Required<ContractDetail.lineNbr>>>>>.
                    Select(Base, tran.ProjectID, relatedUsageData.ContractDetailsLineNbr)
                : PXSelect<ContractDetail,
                        Where<ContractDetail.contractDetailID,
                            Equal<Required<ContractDetail.contractDetailID>>>>.
                    Select(Base, relatedUsageData.ContractDetailID);

        private Customer GetCustomer(ARTran tran) =>
            SelectFrom<Customer>.
                Where<Customer.bAccountID.IsEqual<P.AsInt>>.
                View.Select(Base, tran.CustomerID);

        /// <summary>
        /// Filters the TALMETIACommissionSplit records returned by Base.Select in memory by
        /// RefNoteId; the same split table serves customers, tasks, contract details and lines,
        /// each keyed by the owner's NoteID.
        /// </summary>
        private IEnumerable<TALMETIACommissionSplit> GetCommissionSplits(Guid? refNoteId) =>
            Base.Select<TALMETIACommissionSplit>().Where(salesPerson => salesPerson.RefNoteId == refNoteId);

        private void DeleteExistingCommissionSplits(Guid? refNoteId)
        {
            var existingCommissionSplits = GetCommissionSplits(refNoteId);
            Base.Caches[typeof(TALMETIACommissionSplit)].DeleteAll(existingCommissionSplits);
        }

        /// <summary>
        /// Returns the first entry equal to the line on all four fields, or null when none match.
        /// </summary>
        private static UsageData GetRelatedUsageData(IEnumerable<UsageData> usageData, ARTran tran) =>
            usageData.FirstOrDefault(data => data.InventoryID == tran.InventoryID
                                             && data.CaseCD == tran.CaseCD
                                             && data.Qty == tran.Qty
                                             && data.ExtPrice == tran.ExtPrice);

        /// <summary>
        /// Transaction data is billable when its proportion (1 when missing) times its extended
        /// price is nonzero. Other data is billable on any nonzero quantity, or else when
        /// proportion times price override is nonzero. For example, quantity 0, no proportion and
        /// override 12 give 1 × 12 = 12, so it is billable.
        /// </summary>
        private static bool IsBillable(UsageData item)
        {
            if (item.IsTranData == true)
            {
                return item.Proportion.GetValueOrDefault(1m) * item.ExtPrice.GetValueOrDefault() != 0m;
            }
            else
            {
                return item.Qty.GetValueOrDefault() != 0
                    ? true
                    : item.Proportion.GetValueOrDefault(1m) * item.PriceOverride.GetValueOrDefault() != 0m;
            }
        }

        /// <summary>
        /// Callback given to the initializer. For each line it makes the line current and asks the
        /// initializer to rebuild its splits from the line's customer and the document's customer
        /// location, with missing IDs passed as 0.
        /// </summary>
        private void UpdateCommissionSplit()
        {
            var invoiceRow = Base.Document.Current;
            foreach (ARTran tran in Base.Transactions.SelectMain())
            {
                Guid? refNoteId = tran.NoteID;
                int? customerId = tran.CustomerID;
                int? customerLocationId = invoiceRow.CustomerLocationID;
                Base.Transactions.Current = tran;
                CommissionSplitInitializer.InitCommissionSplits(customerId.GetValueOrDefault(), customerLocationId.GetValueOrDefault(), refNoteId);
            }
        }

        /// <summary>
        /// Only contracts whose base type is "C" supply splits, taken from the contract detail
        /// stored on the line. Because InsertSplitsIfRequired is called even when that list is
        /// empty, such lines fall back to customer splits.
        /// </summary>
        private void InitContractItemCommissionSplit(ARTran tran, string contractType)
        {
            if (contractType == "C")
            {
                var contractItem = GetContractItem(tran);
                var commissionSplits = CommissionSplitInitializer.GetCommissionSplits(contractItem?.NoteID).ToList();
                InsertSplitsIfRequired(tran, commissionSplits);
            }
        }

        /// <summary>
        /// Chooses one source of splits for a line. The contract, sales order and task predicates
        /// cannot overlap, because of their TaskID and SOOrderNbr conditions. In the sales order
        /// and task branches nothing changes when the source has no splits. Lines matching none of
        /// the three use header default splits when any exist, and customer splits otherwise.
        /// </summary>
        private void ProcessTransactionSplits(ARTran row, bool shouldResetSplit)
        {
            if (ShouldProcessByContractLine(row))
            {
                var contractType = GetContract(row.ProjectID).BaseType;
                InitContractItemCommissionSplit(row, contractType);
            }
            else if (ShouldProcessBySalesOrderLine(row))
            {
                var salesOrderLine = GetSalesOrderLine(row);
                var commissionSplits = CommissionSplitInitializer.GetCommissionSplits(salesOrderLine?.NoteID).ToList();
                if (commissionSplits.Any())
                {
                    var resultSplits = ResetOrCreateInvoiceCommissionSplits(row, shouldResetSplit, commissionSplits);
                    InsertSplitsIfRequired(row, resultSplits);
                }
            }
            else if (ShouldProcessByProjectTask(row))
            {
                PMTask task = GetTask(row);
                if (task != null)
                {
                    var commissionSplits =
                        CommissionSplitInitializer.GetCommissionSplits(task?.NoteID).ToList();
                    if (commissionSplits.Any())
                    {
                        var resultSplits = ResetOrCreateInvoiceCommissionSplits(row, shouldResetSplit, commissionSplits);
                        InsertSplitsIfRequired(row, resultSplits);
                    }
                }
            }
            else
            {
                PXResultset<TALMETIADefaultDocumentCommissionSplit> defaultInvoiceSplits = TALMETIAInvoiceCommissionSplits.Select();

                if (defaultInvoiceSplits.Count > 0)
                {
                    InsertSplitsFromInvoice(defaultInvoiceSplits, row, shouldResetSplit);
                }
                else
                {
                    InsertSplitsFromCustomer(row, shouldResetSplit);
                }
            }
        }

        /// <summary>
        /// Turns each header default split into a line split without RefNoteId. The initializer
        /// removes the line's existing splits, and the reset step then copies each new split with
        /// the line's NoteID. Every call in this class passes true for shouldResetSplit.
        /// </summary>
        private void InsertSplitsFromInvoice(PXResultset<TALMETIADefaultDocumentCommissionSplit> defaultInvoiceSplits, ARTran arTranRow, bool shouldResetSplit)
        {
            List<TALMETIACommissionSplit> documentSplits = new List<TALMETIACommissionSplit>();
            foreach (PXResult<TALMETIADefaultDocumentCommissionSplit> result in defaultInvoiceSplits)
            {
                TALMETIADefaultDocumentCommissionSplit docSplit = result;
                documentSplits.Add(new TALMETIACommissionSplit
                {
                    SalesPersonId = docSplit.SalesPersonId,
                    LocationID = docSplit.LocationID,
                    SplitPercentage = docSplit.SplitPercentage,
                    DollarAmt = docSplit.DollarAmt,
                    IsDefault = docSplit.IsDefault,
                });
            }
            CommissionSplitInitializer.DeleteExistingCommissionSplits(arTranRow.NoteID);
            foreach (TALMETIACommissionSplit recSplit in ResetOrCreateInvoiceCommissionSplits(arTranRow, shouldResetSplit, documentSplits))
            {
                recSplit.Tstamp = null;
                recSplit.NoteId = null;
                recSplit.CommissionSplitId = null;
                TALMETIACommissionSplits.Cache.Insert(recSplit);
            }
        }

        /// <summary>
        /// Customer splits are looked up through the document's customer, narrowed to the
        /// document's customer location when that ID is positive. The line's existing splits are
        /// replaced only when at least one split remains.
        /// </summary>
        private void InsertSplitsFromCustomer(ARTran arTranRow, bool shouldResetSplit)
        {
            var customer = CommissionSplitInitializer.GetCustomer(Base.Document.Current.CustomerID);
            var customerSplits = CommissionSplitInitializer.GetCommissionSplits(customer?.NoteID).ToList();
            var customerLocationID = Base.Document.Current.CustomerLocationID;
            if (customerLocationID > 0)
            {
                customerSplits = customerSplits.Where(x => x.LocationID == customerLocationID).ToList();
            }
            if (customerSplits.Any())
            {
                CommissionSplitInitializer.DeleteExistingCommissionSplits(arTranRow.NoteID);
                foreach (TALMETIACommissionSplit recSplit in ResetOrCreateInvoiceCommissionSplits(arTranRow, shouldResetSplit, customerSplits))
                {
                    recSplit.Tstamp = null;
                    recSplit.NoteId = null;
                    recSplit.CommissionSplitId = null;
                    TALMETIACommissionSplits.Cache.Insert(recSplit);
                }
            }
        }

        /// <summary>
        /// With reset off, the source splits are returned unchanged; with reset on, cache copies
        /// bound to the line's NoteID are returned.
        /// </summary>
        private List<TALMETIACommissionSplit> ResetOrCreateInvoiceCommissionSplits(ARTran row, bool shouldResetSplit, List<TALMETIACommissionSplit> commissionSplits)
        {
            if (!shouldResetSplit)
                return commissionSplits;

            return CreateInvoiceCommissionSplits(row, commissionSplits);
        }

        private List<TALMETIACommissionSplit> CreateInvoiceCommissionSplits(ARTran row, List<TALMETIACommissionSplit> commissionSplits)
        {
            List<TALMETIACommissionSplit> invoiceCommissionSplits = new List<TALMETIACommissionSplit>();
            commissionSplits.ForEach(split => CreateInvoiceCommissionSplit(row, split, invoiceCommissionSplits));
            return invoiceCommissionSplits;
        }

        /// <summary>
        /// CreateCopy makes a separate object, so changing RefNoteId does not alter the source
        /// split held by the customer, task or order line.
        /// </summary>
        private void CreateInvoiceCommissionSplit(ARTran row, TALMETIACommissionSplit split, List<TALMETIACommissionSplit> invoiceCommissionSplits)
        {
            TALMETIACommissionSplit invoiceSplit = (TALMETIACommissionSplit)TALMETIACommissionSplits.Cache
                .CreateCopy(split);
            invoiceSplit.RefNoteId = row.NoteID;

            invoiceCommissionSplits.Add(invoiceSplit);
        }

        /// <summary>
        /// Contract-line lines have an inventory item, no task, a nonzero project and no sales
        /// order number.
        /// </summary>
        private static bool ShouldProcessByContractLine(ARTran tran) =>
            tran != null
            && tran.InventoryID != null
            && tran.TaskID == null
            && tran.ProjectID != null
            && tran.ProjectID != 0
            && tran.SOOrderNbr == null;

        /// <summary>
        /// Sales-order lines have an inventory item, a project and a sales order number; the order
        /// line is then located by number, type and line number.
        /// </summary>
        private static bool ShouldProcessBySalesOrderLine(ARTran tran) =>
            tran != null
            && tran.InventoryID != null
            && tran.ProjectID != null
            && tran.SOOrderNbr != null;

        /// <summary>
        /// Task lines have a task and a project but no sales order number. Unlike the other two
        /// predicates, this one assumes the line is not null.
        /// </summary>
        private static bool ShouldProcessByProjectTask(ARTran tran) =>
            tran.TaskID != null
            && tran.ProjectID != null
            && tran.SOOrderNbr == null;

        /// <summary>
        /// SingleOrDefault throws if more than one task matches. A task that is found but not
        /// flagged commissionable on its extension is returned as null.
        /// </summary>
        private PMTask GetTask(ILSMaster tran)
        {
            var task = Base.Select<PMTask>().SingleOrDefault(pmTask => pmTask.TaskID == tran.TaskID && pmTask.ProjectID == tran.ProjectID);

            return PXCacheEx.GetExtension<TALMETIAPmTaskExt>(task)?.UsrTALMETIACommissionable == true ? task : null;
        }

        /// <summary>
        /// Single throws unless exactly one contract has this ID.
        /// </summary>
        private Contract GetContract(int? projectId) =>
            Base.Select<Contract>().Single(cont => cont.ContractID == projectId);

        /// <summary>
        /// Finds the contract detail whose ID is stored on the line's extension; returns null when
        /// none is stored or found.
        /// </summary>
        private ContractDetail GetContractItem(ARTran tran)
        {
            var tranExt = tran.GetExtension<TALMETIAArTranExt>();
            return Base.Select<ContractDetail>().FirstOrDefault(cd => cd.ContractDetailID == tranExt.UsrTALMETIAContractDetailId);
        }

        private SOLine GetSalesOrderLine(ARTran tran) =>
            PXSelect<SOLine, Where<SOLine.orderNbr, Equal<Required<SOLine.orderNbr>>,
                 And<SOLine.orderType, Equal<Required<SOLine.orderType>>, And<SOLine.lineNbr, Equal<Required<SOLine.lineNbr>>>>>>
                .Select(Base, tran.SOOrderNbr, tran.SOOrderType, tran.SOOrderLineNbr);
        /// <summary>
        /// Projects are read as Contract records by ContractID; null means the project is not
        /// found.
        /// </summary>
        private Contract GetProject(int? projectId) =>
            PXSelect<Contract,
                Where<Contract.contractID, Equal<Required<Contract.contractID>>>>.
                Select(Base, projectId);

        private PMProformaLine GetProformaLine(string refNbr, int? lineNbr, int? projectId, int? taskId) =>
            PXSelect<PMProformaLine,
                Where<PMProformaLine.refNbr, Equal<Required<PMProformaLine.refNbr>>,
                    And<PMProformaLine.aRInvoiceLineNbr, Equal<Required<PMProformaLine.aRInvoiceLineNbr>>,
                        And<PMProformaLine.projectID, Equal<Required<PMProformaLine.projectID>>,
                            And<PMProformaLine.taskID, Equal<Required<PMProformaLine.taskID>>>>>>>.
                Select(Base, refNbr, lineNbr, projectId, taskId);
        /// <summary>
        /// Returns the line with this NoteID, or null; it throws if more than one line matches.
        /// </summary>
        private ARTran GetTran(Guid? noteId) => Base.Select<ARTran>().SingleOrDefault(tr => tr.NoteID == noteId);

        /// <summary>
        /// An inventory change counts only when the old value was set, so first choosing an item
        /// (null to 5) does not rebuild splits but changing it (5 to 6) does. Any change to
        /// project, task or sales order number also counts.
        /// </summary>
        private static bool AreDependentTranFieldsChanged(Events.RowUpdated<ARTran> args) =>
            (args.Row.InventoryID != args.OldRow.InventoryID && args.OldRow.InventoryID != null)
            || args.Row.ProjectID != args.OldRow.ProjectID
            || args.Row.TaskID != args.OldRow.TaskID
            || args.Row.SOOrderNbr != args.OldRow.SOOrderNbr;

        #endregion
    }
    #endregion
}
