/*
 * Turns the rows of a generic inquiry into commission records for one salesperson on one
 * commission plan. GetInquiryProcessResults runs the plan's inquiry, filtered by plan and
 * salesperson. CalculateCommission then handles each row: it reads the split, the AR transaction
 * or sales order line, and the calculated value from the row. It checks whether the line is
 * commissionable and whether a commission for it already exists, and only then builds a record.
 * All lookups go through the shared Graph, so Graph must be assigned before any instance member
 * that queries is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PX.Api;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.PM;
using PX.Objects.SO;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.SO.CacheExtensions;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.PM.CacheExtensions;

namespace AdvancedCommission.CW.Processors
{
    /// <summary>
    /// Derived processors supply the validator and set Graph, and every database read in this class
    /// goes through that graph.
    /// </summary>
    public abstract class GenericInquiryCalculationProcessor
    {
        /// <summary>
        /// The setter is public and the getter is protected, so callers inject the processing graph
        /// that this class reads its views and caches from.
        /// </summary>
        public TALMETIACalculateCommissionsProcess Graph
        {
            protected get;
            set;
        }

        /// <summary>
        /// May be null; GetInquiryResultTable then calls it with a null-conditional, so no
        /// validation takes place.
        /// </summary>
        private readonly IInquiryValidator inquiryValidator;

        protected GenericInquiryCalculationProcessor(IInquiryValidator inquiryValidator)
        {
            this.inquiryValidator = inquiryValidator;
        }

        /// <summary>
        /// Creates a generic inquiry graph from the description and sets its filter to the plan id
        /// and salesperson id. It returns only the first table's items of each result row, and
        /// those rows feed CalculateCommission.
        /// </summary>
        protected static IEnumerable<GenericResult> GetInquiryProcessResults(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales, GIDescription giDescription)
        {
            var inquiry = PXGenericInqGrph.CreateInstance(giDescription);
            SetupFilters(plan, sales, inquiry);

            return inquiry.Results.Select().FirstTableItems;
        }

        /// <summary>
        /// Reads the inquiry result column that lineNbr points to, then has the validator check the
        /// inquiry for the roll-up flag of the plan. A missing plan counts as not roll-up. A
        /// non-empty message is raised as a PXException, so an invalid inquiry stops processing
        /// before any value is read.
        /// </summary>
        protected GIResult GetInquiryResultTable(GIDescription giDescription, int? lineNbr, TALMETIACommissionPlan plan = null)
        {
            var targetGiResult = SelectInquiryResultTable(giDescription, lineNbr);

            var isRollUpPlan=false;
            if (plan != null)
                isRollUpPlan = plan.IsRollUpPlan.GetValueOrDefault();

            var errorMessage = inquiryValidator?.ValidateRuleInquiry(giDescription,Graph, isRollUpPlan);
            if (!errorMessage.IsNullOrEmpty())
                throw new PXException(errorMessage);

            return targetGiResult;
        }
        /// <summary>
        /// Used when the result column has no FieldName. A column with both Field and
        /// AggregateFunction is read as a property of the object stored under ObjectName, with
        /// Field converted to PascalCase. Otherwise the value comes from the "GenericResult"
        /// dictionary, under the one key that contains the column's RowID formatted as 32 hex
        /// digits without hyphens.
        /// </summary>
        protected decimal? CalculateDynamicValue(GenericResult genericResult, GIResult commissionGiResult, TALMETIACommissionRule rule = null)
        {
            object valueResult = null;
            var valueLookupFailed = false;
            if (!commissionGiResult.Field.IsNullOrEmpty() && !commissionGiResult.AggregateFunction.IsNullOrEmpty())
            {
                valueResult = genericResult.Values[commissionGiResult.ObjectName]
                                .GetPropertyValue(commissionGiResult.Field.ToPascalCase());
            }
            else
            {
                Dictionary<string, object> seqResult = genericResult.Values["GenericResult"] as Dictionary<string, object>;

                // Single throws InvalidOperationException when no key or more than one key
                // matches. The catch turns that into a flag, so both cases end in the descriptive
                // exception below instead of a raw LINQ error.
                try
                {
                    valueResult = seqResult?.Single(x => x.Key.Contains(commissionGiResult.RowID?.ToString("N"))).Value;
                }
                catch (InvalidOperationException)
                {
                    valueLookupFailed = true;
                }
            }

            if (valueResult == null || valueLookupFailed)
                throw new PXException("There is an issue with the calculated value of the commission/quota. If you are using a formula for the calculated field please remove any aggregate function in the respective GI of the commission plan.If you are using a standar field for the calculated field please add an aggregate function in the respective GI of the commission plan.");

            // With a rule, a parse failure names the rule in the message; without one, the message
            // is generic.
            return rule != null ? GetRuleValue(rule, valueResult) : GetDynamicValue(valueResult);
        }
        /// <summary>
        /// Used when the result column has a FieldName. It reads that property, or the PascalCase
        /// form of Field when FieldName is empty, straight from the object under ObjectName. There
        /// is no dictionary fallback here.
        /// </summary>
        protected decimal? CalculateValue(GenericResult genericResult, GIResult commissionGiResult, TALMETIACommissionRule rule = null)
        {
            var valueResult = genericResult.Values[commissionGiResult.ObjectName]
                .GetPropertyValue(!String.IsNullOrEmpty(commissionGiResult.FieldName)? commissionGiResult.FieldName : commissionGiResult.Field.ToPascalCase());

            return rule != null ? GetRuleValue(rule, valueResult) : GetDynamicValue(valueResult);
        }
        /// <summary>
        /// Builds an unsaved commission. If only a sales order line is given, the AR transaction
        /// linked to that line is looked up first, so an invoiced order line still yields an
        /// invoice-based record. A null transaction leads to a sales-order-based record.
        /// </summary>
        protected TALMETIACommission CreateCommission(TALMETIASalesPersonCommissionPlan sales, TALMETIACommissionRule rule,
            decimal? value, ARTran tran = null, SOLine soLine = null, TALMETIACommissionSplit split = null)
        {
            if (tran == null && soLine != null)
                tran = GetTransaction(soLine);

            // The plan and split are read fresh through the graph, so the record uses stored
            // values rather than the row objects the caller passed in.
            var plan = GetCommissionPlan(sales);
            split = GetCommissionSplit(split);

            // Split percentage and full commission amount are filled for every plan except an
            // Advanced plan whose Type is "Q". For that combination both fields stay null.
            bool shouldFillSplitFields = !plan.CommissionType.Equals(TALMETIACommissionPlanCommissionTypeAttribute.Advanced)
                                         || !plan.Type.Equals("Q");

            if (tran != null)
            {
                // Actual cost for invoice commissions comes from the AR transaction's extension
                // field, and is null when the extension is absent.
                var extension = tran.GetExtension<TALMETIAArTranExt>();
                return CreateInvoiceCommission(sales.SalesPersonId, value, shouldFillSplitFields,
                    rule, split, tran, extension?.UsrTALMETIAActualCost, plan);
            }

            return CreateSalesOrderCommission(sales.SalesPersonId, value, shouldFillSplitFields, rule, split,
                soLine, plan);
        }

        /// <summary>
        /// Handles one inquiry row and returns a new commission, or null when the row is skipped. A
        /// row is skipped when its split is already processed, when the line is not commissionable,
        /// when the value is zero on a plan with SkipEmpty, or when a matching commission already
        /// exists.
        /// </summary>
        protected TALMETIACommission CalculateCommission(TALMETIASalesPersonCommissionPlan sales, GenericResult genericResult,
            GIDescription giDescription, TALMETIACommissionRule rule, bool isQuota, TALMETIACommissionPlan plan)
        {
            var split = ExtractEntityFromInquiryResult<TALMETIACommissionSplit>(genericResult, giDescription);

            if (IsTheCommissionSplitProcessed(split))
                return null;

            var targetGiResult = rule.TargetGiResult;
            // For quota rules the result column is read without calling the inquiry validator; for
            // other rules the validator runs on each row.
            var commissionGiResult = isQuota
                ? SelectInquiryResultTable(giDescription, targetGiResult)
                : GetInquiryResultTable(giDescription, targetGiResult, plan);

            var transaction = ExtractEntityFromInquiryResult<ARTran>(genericResult, giDescription);
            SOLine salesOrderLine = null;

            // Rows without an AR transaction are treated as sales order rows, and the line is read
            // again through the graph by its NoteID.
            if (transaction == null)
            {
                var currentSoLine = ExtractEntityFromInquiryResult<SOLine>(genericResult, giDescription);
                salesOrderLine = GetSalesOrderLine(currentSoLine.NoteID);
            }

            // Re-reads the transaction by reference number, line number and type, so the
            // commissionable check and the record use the stored line.
            transaction = GetTransaction(transaction);

            var isCommissionable = IsCommissionable(transaction);

            // A null result from IsCommissionable counts as not commissionable, because only true
            // passes this check.
            if (isCommissionable == true)
            {
                // FieldName decides the reading path: a named field goes through CalculateValue,
                // and anything else through the dynamic lookup.
                var calculatedValue = !commissionGiResult.FieldName.IsNullOrEmpty()
                    ? CalculateValue(genericResult, commissionGiResult, rule)
                    : CalculateDynamicValue(genericResult, commissionGiResult, rule);

                if (calculatedValue == 0 && plan.SkipEmpty == true)
                    return null;

                if (!DoesCommissionExist(rule, transaction, sales, salesOrderLine))
                {
                    return CreateCommission(sales, rule, calculatedValue, transaction, salesOrderLine,
                        split);
                }
            }

            return null;
        }

        /// <summary>
        /// Null split or null Processed both count as not processed.
        /// </summary>
        private bool IsTheCommissionSplitProcessed(TALMETIACommissionSplit split)
        {
            return split?.Processed != null && split.Processed.Value;
        }

        /// <summary>
        /// Finds the inquiry table whose Name is the full type name of T and uses its alias as the
        /// key into the result row. SingleOrDefault throws if the inquiry holds two tables of that
        /// type. When no table matches, or the row has no entry for the alias, or the entry is not
        /// a T, the result is null.
        /// </summary>
        protected static T ExtractEntityFromInquiryResult<T>(GenericResult genericResult, GIDescription giDescription)
            where T : class
        {
            var tableAlias = giDescription.Tables.SingleOrDefault(x => x.Name == typeof(T).FullName)?.Alias;

            if (!genericResult.Values.TryGetValue(tableAlias ?? string.Empty, out var entity))
                return null;

            return entity as T;
        }
        /// <summary>
        /// Prevents duplicates per salesperson, plan and rule. Invoice lines match on reference
        /// number, document type and line number. Sales order lines match on order number, order
        /// type and line number. With neither a transaction nor an order line, the method reports
        /// no duplicate.
        /// </summary>
        private bool DoesCommissionExist(TALMETIACommissionRule rule, IDocumentTran transaction, TALMETIASalesPersonCommissionPlan sales , SOLine soLine)
        {
            // The plan id is taken from the rule, not from the salesperson plan record.
            if (transaction != null)
                return SelectFrom<TALMETIACommission>
                           .Where<TALMETIACommission.salesPersonId.IsEqual<P.AsInt>
                               .And<TALMETIACommission.commissionPlanId.IsEqual<P.AsInt>>
                               .And<TALMETIACommission.commissionRuleId.IsEqual<P.AsInt>>
                               .And<TALMETIACommission.invoiceReferenceNumber.IsEqual<P.AsString>>
                               .And<TALMETIACommission.invoiceDocumentType.IsEqual<P.AsString>>
                               .And<TALMETIACommission.invoiceLineNumber.IsEqual<P.AsInt>>>
                           .View.Select(Graph, sales.SalesPersonId, rule.CommissionPlanId, rule.CommissionRuleId,
                               transaction.RefNbr, transaction.TranType, transaction.LineNbr)
                           .RowCast<TALMETIACommission>()
                           .Count() > 0;

            return soLine != null && SelectFrom<TALMETIACommission>
                       .Where<TALMETIACommission.salesPersonId.IsEqual<P.AsInt>
                           .And<TALMETIACommission.commissionPlanId.IsEqual<P.AsInt>>
                           .And<TALMETIACommission.commissionRuleId.IsEqual<P.AsInt>>
                           .And<TALMETIACommission.sOOrderNbr.IsEqual<P.AsString>>
                           .And<TALMETIACommission.lineOrderType.IsEqual<P.AsString>>
                           .And<TALMETIACommission.lineNbr.IsEqual<P.AsInt>>>
                       .View.Select(Graph, sales.SalesPersonId, rule.CommissionPlanId, rule.CommissionRuleId,
                           soLine.OrderNbr, soLine.OrderType, soLine.LineNbr)
                       .RowCast<TALMETIACommission>()
                       .Count() > 0;
        }
        /// <summary>
        /// A null value yields zero. Any other value is parsed from its ToString text under the
        /// current culture, so a value like 12.5 parses but text like "n/a" throws an error that
        /// names the rule.
        /// </summary>
        private decimal GetRuleValue(TALMETIACommissionRule rule, object valueResult)
        {
            if (valueResult==null)
                return decimal.Zero;

            if (!decimal.TryParse(valueResult.ToString(), out var ruleValue))
            {
                // The rule name is taken through the cache's FieldSelecting event, so the message
                // shows the displayed name of the rule.
                var ruleName = GetRuleName(rule);
                throw new PXException(String.Format("System could not interpret the value for rule {0}",ruleName));
            }
               

            return ruleValue;
        }

        /// <summary>
        /// Unlike GetRuleValue, there is no null check here; a null argument fails on ToString.
        /// </summary>
        private decimal GetDynamicValue(object valueResult)
        {
            if (!decimal.TryParse(valueResult.ToString(), out var dynamicValue))
                throw new PXException("System could not interpret the Value Inquiry.");

            return dynamicValue;
        }

        /// <summary>
        /// Raises FieldSelecting for the rule-name field without attributes, so the returned object
        /// is the value the cache presents for display.
        /// </summary>
        private object GetRuleName(TALMETIACommissionRule rule)
        {
            object ruleName = null;
            Graph.Caches[typeof(TALMETIACommissionRule)]
                .RaiseFieldSelecting<TALMETIACommissionRule.commissionRuleName>(rule, ref ruleName, false);

            return ruleName;
        }

        /// <summary>
        /// With no task, the line is commissionable in three cases: when there is no project, or
        /// when the project is a non-project, or when its BaseType is not "P". It is also
        /// commissionable when the project's own flag is true. With a task, the task's flag decides
        /// alone and the project flag is ignored. Example: a task whose flag is null returns null,
        /// which CalculateCommission treats as not commissionable.
        /// </summary>
        private bool? IsCommissionable(ARTran tran)
        {
            var task = GetTask(tran);
            var isTaskCommissionable=  task?.GetExtension<TALMETIAPmTaskExt>()?.UsrTALMETIACommissionable;

            var project = GetProject(tran);
            var isProjectCommissionable = project?.GetExtension<TALMETIAPmProjectExt>()?.UsrTALMETIACommissionable;

            if (task==null)
                return project == null ? true : project.NonProject == true || !project.BaseType.Equals("P") || (isProjectCommissionable ?? false);

            return isTaskCommissionable;
        }

        /// <summary>
        /// Arguments are passed in the order reference number, then document type, to match the
        /// view's parameters.
        /// </summary>
        private ARInvoice GetInvoice(ARTran tran)
        {
            return Graph.ArInvoicesByDocType.Select(tran?.RefNbr, tran?.TranType);
        }

        /// <summary>
        /// Returns the plan by the salesperson plan's CommissionPlanId, and a null salesperson plan
        /// passes a null id.
        /// </summary>
        private TALMETIACommissionPlan GetCommissionPlan(TALMETIASalesPersonCommissionPlan sales)
        {
            return SelectFrom<TALMETIACommissionPlan>
                .Where<TALMETIACommissionPlan.commissionPlanId.IsEqual<P.AsInt>>
                .View.Select(Graph, sales?.CommissionPlanId);
        }

        /// <summary>
        /// Re-reads the split by its id so that its current SplitPercentage is used; a null split
        /// stays null.
        /// </summary>
        private TALMETIACommissionSplit GetCommissionSplit(TALMETIACommissionSplit split)
        {
            return split != null
                ? SelectFrom<TALMETIACommissionSplit>
                    .Where<TALMETIACommissionSplit.commissionSplitId.IsEqual<P.AsInt>>
                    .View.Select(Graph, split.CommissionSplitId)
                : null;
        }

        /// <summary>
        /// Parameter order for this view is reference number, line number, then type.
        /// </summary>
        private ARTran GetTransaction(IDocumentTran row)
        {
            return Graph.ArTransactionByDocType.Select(row?.RefNbr, row?.LineNbr, row?.TranType);
        }

        /// <summary>
        /// Picks the inquiry result column by the inquiry's DesignID and the rule's target line
        /// number.
        /// </summary>
        private GIResult SelectInquiryResultTable(GIDescription giDescription, int? lineNbr)
        {
            return Graph.GiResultsTable.Select(giDescription.DesignID, lineNbr);
        }

        private PMTask GetTask(ARTran tran)
        {
            return Graph.CWAdvancedComissionTasks.Select(tran?.TaskID);
        }

        /// <summary>
        /// The filter values are keyed by the property names CommissionPlanId and SalesPersonId, so
        /// the inquiry's parameters must use those names to take effect.
        /// </summary>
        private static void SetupFilters(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales, PXGenericInqGrph instance)
        {
            var filters = GetFilters(plan, sales);
            instance.Filter.Current = new GenericFilter() { Values = filters };
        }

        private static Dictionary<string, object> GetFilters(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales)
        {
            return new Dictionary<string, object>()
            {
                {nameof(TALMETIACommissionPlan.CommissionPlanId), plan.CommissionPlanId},
                {nameof(TALMETIASalesPersonCommissionPlan.SalesPersonId), sales.SalesPersonId}
            };
        }

        /// <summary>
        /// Used only to copy the adjusting document date into LastPaymentDate; a missing adjustment
        /// leaves that field null.
        /// </summary>
        private ARAdjust GetAdjust(ARTran tran, ARInvoice invoice)
        {
            return Graph.CWAdvancedComissionAdjust.Select(invoice?.DocType, tran?.RefNbr);
        }

        private PMProject GetProject(ARTran tran)
        {
            return Graph.CWAdvancedComissionProjects.Select(tran?.ProjectID);
        }
        /// <summary>
        /// Finds the AR transaction that belongs to a sales order line by order number, order type
        /// and line number.
        /// </summary>
        private ARTran GetTransaction(SOLine salesOrderLine)
        {
            return Graph.ArTransaction.Select(salesOrderLine?.OrderNbr, salesOrderLine?.OrderType,
                salesOrderLine?.LineNbr);
        }
        /// <summary>
        /// Uses the sales order keys stored on the AR transaction, so the invoice commission also
        /// records the originating order line.
        /// </summary>
        private SOLine GetSalesOrderLine(ARTran tran)
        {
            return SOLine.PK.Find(Graph, tran?.SOOrderType, tran?.SOOrderNbr, tran?.SOOrderLineNbr);
        }
        private SOLine GetSalesOrderLine(Guid? noteId)
        {
            return Graph.SalesOrderLinesByNoteId.Select(noteId);
        }

        /// <summary>
        /// Copies transaction, invoice and order-line data into the commission. For credit memos,
        /// the amount to pay, cost, unit price, unit cost, extended price, transaction cost,
        /// transaction amount and original document amount are negated. Example: a value of 40 on a
        /// credit memo gives AmountToPay -40.
        /// </summary>
        private TALMETIACommission CreateInvoiceCommission(int? salesPersonId, decimal? value,
            bool shouldFillSplitFields, TALMETIACommissionRule rule, TALMETIACommissionSplit split, ARTran tran,
            decimal? actualCost, TALMETIACommissionPlan plan)
        {
            const int negativeValue = -1;
            var invoice = GetInvoice(tran);
            var invoiceAdjust = GetAdjust(tran, invoice);
            var salesOrderLine = GetSalesOrderLine(tran);
            var project = GetProject(tran);

            int? projectId = null;
            int? taskId = null;
            // Project and task ids are stored only for projects with BaseType "P"; for any other
            // project both stay null.
            if (project?.BaseType == "P")
            {
                projectId = project.ContractID;
                taskId = tran?.TaskID;
            }

            // Status is Draft when the plan is marked draft and Calculated otherwise.
            // CommissionDate is the current business date, not the transaction date.
            return new TALMETIACommission
            {
                SalesPersonId = salesPersonId,
                CommissionSplitId = split?.CommissionSplitId,
                CommissionPlanId = rule.CommissionPlanId,
                CommissionRuleId = rule.CommissionRuleId,
                AmountToPay = tran?.TranType != ARDocType.CreditMemo ? value : value * negativeValue,
                CommissionSplit = split != null & shouldFillSplitFields ? split.SplitPercentage : null,
                FullCommissionAmount = (split != null && split.SplitPercentage != 0) & shouldFillSplitFields ? GetFullCommissionAmount(tran?.TranType,
                    value, split.SplitPercentage) : null,
                InvoiceDocumentType = tran?.TranType,
                InvoiceReferenceNumber = tran?.RefNbr,
                InvoiceLineNumber = tran?.LineNbr,
                Status = plan.IsDraft == true ? TALMETIACommissionCalculationStatusAttribute.Draft : TALMETIACommissionCalculationStatusAttribute.Calculated,
                CommissionDate = Graph.Accessinfo.BusinessDate,
                ReasonCode = ReasonCodeConstants.Commission,
                Description = "Commission generated by System",
                BaseQty = tran?.BaseQty,
                BranchId = tran?.BranchID,
                Cost = tran?.TranType != ARDocType.CreditMemo ? tran?.Cost : tran?.Cost * negativeValue,
                DiscAmt = tran?.DiscAmt,
                UoM = tran?.UOM,
                UnitPrice = tran?.TranType != ARDocType.CreditMemo ? tran?.UnitPrice : tran?.UnitPrice * negativeValue,
                UnitCost = tran?.TranType != ARDocType.CreditMemo ? tran?.UnitCost : tran?.UnitCost * negativeValue,
                ExtPrice = tran?.TranType != ARDocType.CreditMemo ? tran?.ExtPrice : tran?.ExtPrice * negativeValue,
                TranPeriodId = tran?.TranPeriodID,
                TranDesc = tran?.TranDesc,
                TranDate = tran?.TranDate,
                TranCost = tran?.TranType != ARDocType.CreditMemo ? tran?.TranCost : tran?.TranCost * negativeValue,
                TranClass = tran?.TranClass,
                TranAmt = tran?.TranType != ARDocType.CreditMemo ? tran?.TranAmt : tran?.TranAmt * negativeValue,
                TaxAmt = tran?.TaxAmt,
                TaskId = taskId,
                SoOrderNbr = tran?.SOOrderNbr,
                Released = tran?.Released,
                Qty = tran?.Qty,
                ProjectId = projectId,
                MarginPercent = tran?.MarginPercent,
                Margin = tran?.Margin,
                FinPeriodId = tran?.FinPeriodID,
                InventoryId = tran?.InventoryID,
                CustomerId = tran?.CustomerID,
                DocBal = invoice?.DocBal,
                DocClass = invoice?.DocClass,
                DocDate = invoice?.DocDate,
                DocDesc = invoice?.DocDesc,
                DocType = invoice?.DocType,
                DueDate = invoice?.DueDate,
                OrigDocAmt = tran?.TranType != ARDocType.CreditMemo ? invoice?.OrigDocAmt : invoice?.OrigDocAmt * negativeValue,
                PaymentTotal = invoice?.PaymentTotal,
                LastPaymentDate = invoiceAdjust?.AdjgDocDate,
                Threshold = rule.MinimumValue,
                Type = plan.Type,
                PayoutType = plan.PayoutType,
                Frequency = plan.Frequency,
                ActualCost = actualCost,
                LineOrderNbr = salesOrderLine?.OrderNbr,
                LineOrderType = salesOrderLine?.OrderType,
                LineNbr = salesOrderLine?.LineNbr,
                LineCustomerId = salesOrderLine?.CustomerID,
                LineInventoryId = salesOrderLine?.InventoryID,
                LineOrderDate = salesOrderLine?.OrderDate
            };
        }

        /// <summary>
        /// Scales the split share back up to the whole commission. Example: a value of 25 with a
        /// split of 50 gives 25 * 100 / 50 = 50, and -50 for a credit memo. A null value or
        /// percentage yields null, and callers skip a zero percentage before calling.
        /// </summary>
        private decimal? GetFullCommissionAmount(string tranType, decimal? value, decimal? splitPercentage)
        {
            const int negativeValue = -1;

            var fullCommissionAmount = value * 100 / splitPercentage;

            return tranType != ARDocType.CreditMemo ? fullCommissionAmount : fullCommissionAmount * negativeValue;
        }

        /// <summary>
        /// Builds the commission from the order line alone, since no invoice exists yet. Cost and
        /// transaction cost both come from ExtCost, the transaction amount from LineAmt, and the
        /// document date, description and type from the line. Signs flip when the line's TranType
        /// is "CM".
        /// </summary>
        private TALMETIACommission CreateSalesOrderCommission(int? salesPersonId, decimal? value,
             bool shouldFillSplitFields, TALMETIACommissionRule rule, TALMETIACommissionSplit split, SOLine salesOrderLine, TALMETIACommissionPlan plan)
        {
            const int negativeValue = -1;
            // When the extension value is null, ActualCost below becomes 0 rather than null,
            // unlike the invoice path.
            var actualCost = salesOrderLine?.GetExtension<CWACSOLineExt>().UsrTALMETIAActualCost;

            return new TALMETIACommission
            {
                SalesPersonId = salesPersonId,
                CommissionSplitId = split?.CommissionSplitId,
                CommissionPlanId = rule.CommissionPlanId,
                CommissionRuleId = rule.CommissionRuleId,
                AmountToPay = salesOrderLine?.TranType != "CM" ? value : value * negativeValue,
                CommissionSplit = split != null & shouldFillSplitFields ? split.SplitPercentage : null,
                FullCommissionAmount = (split != null && split.SplitPercentage != 0) & shouldFillSplitFields ? GetFullCommissionAmount(salesOrderLine?.TranType, value, split.SplitPercentage) : null,
                Status = plan.IsDraft == true ? TALMETIACommissionCalculationStatusAttribute.Draft : TALMETIACommissionCalculationStatusAttribute.Calculated,
                CommissionDate = Graph.Accessinfo.BusinessDate,
                ReasonCode = ReasonCodeConstants.Commission,
                Description = "Commission generated by System",
                BaseQty = salesOrderLine?.BaseQty,
                BranchId = salesOrderLine?.BranchID,
                Cost = salesOrderLine?.TranType != "CM" ? salesOrderLine?.ExtCost : salesOrderLine?.ExtCost * negativeValue,
                DiscAmt = salesOrderLine?.DiscAmt,
                UoM = salesOrderLine?.UOM,
                UnitPrice = salesOrderLine?.TranType != "CM" ? salesOrderLine?.UnitPrice : salesOrderLine?.UnitPrice * negativeValue,
                UnitCost = salesOrderLine?.TranType != "CM" ? salesOrderLine?.UnitCost : salesOrderLine?.UnitCost * negativeValue,
                ExtPrice = salesOrderLine?.TranType != "CM" ? salesOrderLine?.ExtPrice : salesOrderLine?.ExtPrice * negativeValue,
                TranDesc = salesOrderLine?.TranDesc,
                TranDate = salesOrderLine?.TranDate,
                TranCost = salesOrderLine?.TranType != "CM" ? salesOrderLine?.ExtCost : salesOrderLine?.ExtCost * negativeValue,
                TranAmt = salesOrderLine?.TranType != "CM" ? salesOrderLine?.LineAmt : salesOrderLine?.LineAmt * negativeValue,
                TaskId = salesOrderLine?.TaskID,
                SoOrderNbr = salesOrderLine?.OrderNbr,
                Qty = salesOrderLine?.Qty,
                ProjectId = salesOrderLine?.ProjectID,
                InventoryId = salesOrderLine?.InventoryID,
                CustomerId = salesOrderLine?.CustomerID,
                DocDate = salesOrderLine?.TranDate,
                DocDesc = salesOrderLine?.TranDesc,
                DocType = salesOrderLine?.TranType,
                Threshold = rule.MinimumValue,
                Type = plan.Type,
                PayoutType = plan.PayoutType,
                Frequency = plan.Frequency,
                ActualCost = actualCost.GetValueOrDefault(),
                LineOrderNbr = salesOrderLine?.OrderNbr,
                LineOrderType = salesOrderLine?.OrderType,
                LineNbr = salesOrderLine?.LineNbr,
                LineCustomerId = salesOrderLine?.CustomerID,
                LineInventoryId = salesOrderLine?.InventoryID,
                LineOrderDate = salesOrderLine?.OrderDate
            };
        }
    }
}
