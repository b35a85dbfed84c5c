/*
 * Computes flat-rate commissions for a plan. For each salesperson it loads invoice lines dated
 * inside the plan window that carry an unprocessed, positive split for that person. It then tests
 * every rule's condition expression against every line, and for eligible, commissionable lines
 * evaluates the rule's value expression and builds one commission per matching split. Graph must
 * be assigned before Calculate runs, since every lookup, rule-name display and the business date
 * come from it. Credit memo lines ("CRM") produce negated amounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.CW.Repositories.Interfaces;
using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.Expressions;
using AdvancedCommission.PM.CacheExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.PM;
using PX.Objects.SO;

namespace AdvancedCommission.CW.Processors
{
	public class FlatRateCalculationProcessor : ICalculationProcessor
	{
		private readonly ICommissionRuleRepository commissionRuleRepository;

		/// <summary>
		/// A new list is built on each access, and it holds only the type code "F".
		/// </summary>
		public List<string> Type => new List<string> { "F" };
		/// <summary>
		/// The setter is the only way to supply the graph; callers must set it before calling
		/// Calculate.
		/// </summary>
		public TALMETIACalculateCommissionsProcess Graph { private get; set; }

		public FlatRateCalculationProcessor(ICommissionRuleRepository commissionRuleRepository)
		{
			this.commissionRuleRepository = commissionRuleRepository;
		}

		/// <summary>
		/// ToList forces evaluation here, so any PXException from a rule's expressions surfaces
		/// from this call rather than later during enumeration.
		/// </summary>
		public IEnumerable<TALMETIACommission> Calculate(TALMETIACommissionPlan plan, IEnumerable<TALMETIASalesPersonCommissionPlan> salesPersons)
		{
			return salesPersons
					.SelectMany(sales => CalculateCommissionsForSalesPerson(plan, sales))
					.Where(commission => commission != null)
					.ToList();
		}

		private IEnumerable<TALMETIACommission> CalculateCommissionsForSalesPerson(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales)
		{
			// The lines are materialized once because they are iterated again for every rule.
			List<ARTran> transactions = GetTransactionsForSalesPerson(plan, sales).ToList();
			// Rules depend only on the plan, so each salesperson gets the same rule list.
			List<TALMETIACommissionRule> rules = commissionRuleRepository.GetCommissionRulesByPlan(Graph, plan);
			List<TALMETIACommission> result = new List<TALMETIACommission>();
			foreach (TALMETIACommissionRule rule in rules)
			{
				foreach (ARTran transaction in transactions)
				{
					// The condition is evaluated before the commissionability check, so a rule
					// with a bad condition throws even for lines that would be excluded anyway.
					object conditionResult = ParseConditionExpression(rule, transaction);
					bool isEligible = GetRuleCondition(rule, conditionResult);

					// A null result, such as a task with no flag set, counts as not commissionable
					// because only true passes the test below.
					bool? isTransactionCommissionable = IsCommissionable(transaction);

					if (isEligible && isTransactionCommissionable == true)
					{
						result.AddRange(CalculateCommission(sales, rule, transaction, plan));
					}
				}
			}

			return result;
		}

		private List<TALMETIACommission> CalculateCommission(TALMETIASalesPersonCommissionPlan sales, TALMETIACommissionRule rule, ARTran transaction, TALMETIACommissionPlan plan)
		{
			object valueResult = ParseValueExpression(rule, transaction);
			List<TALMETIACommission> result = new List<TALMETIACommission>();

			// A null value quietly produces no commissions, whereas a null condition result
			// throws.
			if (valueResult == null) return result;

			List<TALMETIACommissionSplit> commissionSplits = GetCommissionSplits(sales, transaction);
			foreach (TALMETIACommissionSplit commissionSplit in commissionSplits)
			{
				// A value that cannot be read as a decimal throws. A zero value is dropped only
				// when the plan's SkipEmpty is true; otherwise it still creates a zero commission.
				decimal ruleValue = GetRuleValue(rule, valueResult);
				if (ruleValue == 0 && plan.SkipEmpty == true)
				{
					continue;
				}

				TALMETIACommission commission = GetCommission(rule, transaction, commissionSplit);
				// A commission already visible in the graph for this split, rule and invoice line
				// is not created again, so rerunning a calculation does not duplicate those
				// records.
				if (commission != null) continue;

				result.Add(CreateCommission(rule, commissionSplit, ruleValue, transaction, plan));
			}

			return result;
		}

		private object ParseValueExpression(TALMETIACommissionRule rule, ARTran transaction)
		{
			try
			{
				// Any parser exception is replaced with a PXException that names the rule, and the
				// original exception is discarded.
				return CommissionExpressionParser.Parse(rule.Value, transaction);
			}
			catch (Exception)
			{
				object ruleName = GetRuleName(rule);
				throw new PXException("System could not interpret the value for rule {0}", ruleName);
			}
		}

		private object ParseConditionExpression(TALMETIACommissionRule rule, ARTran transaction)
		{
			try
			{
				return CommissionExpressionParser.Parse(rule.Condition, transaction);
			}
			catch (Exception)
			{
				object ruleName = GetRuleName(rule);
				throw new PXException("System could not interpret the condition for rule {0}", ruleName);
			}
		}

		private bool GetRuleCondition(TALMETIACommissionRule rule, object conditionResult)
		{
			// The result's string form must parse as a boolean, ignoring case. For example, a
			// numeric 1 gives "1", which fails and throws instead of counting as true.
			if (conditionResult == null || !bool.TryParse(conditionResult.ToString(), out bool isEligible))
			{
				object ruleName = GetRuleName(rule);
				throw new PXException($"System could not interpret the condition for rule {ruleName}");
			}

			return isEligible;
		}

		private decimal GetRuleValue(TALMETIACommissionRule rule, object valueResult)
		{
			// The caller has already excluded null. Parsing uses the current culture, so a string
			// result such as "12,5" is read according to that culture's separators.
			if (!decimal.TryParse(valueResult.ToString(), out decimal value))
			{
				object ruleName = GetRuleName(rule);
				throw new PXException($"System could not interpret the value for rule {ruleName}");
			}

			return value;
		}

		private object GetRuleName(TALMETIACommissionRule rule)
		{
			object result = null;
			// Raising FieldSelecting yields the rule name as the cache would present it, for use
			// in error messages.
			Graph.Caches[typeof(TALMETIACommissionRule)].RaiseFieldSelecting<TALMETIACommissionRule.commissionRuleName>(rule, ref result, false);
			return result;
		}

		private List<TALMETIACommissionSplit> GetCommissionSplits(TALMETIASalesPersonCommissionPlan sales, ARTran transaction)
		{
			// Filtering happens in memory over all splits the graph selects, matched by the line's
			// NoteID and the salesperson. Unlike the transaction query, it does not filter on
			// processed state or on percentage.
			return Graph.Select<TALMETIACommissionSplit>().Where(split => split.RefNoteId == transaction.NoteID && split.SalesPersonId == sales.SalesPersonId).ToList();
		}

		private TALMETIACommission GetCommission(TALMETIACommissionRule rule, ARTran transaction, TALMETIACommissionSplit split)
		{
			// A commission matches only when all six keys agree: split, plan, rule, invoice
			// reference, document type and line number.
			return Graph.Select<TALMETIACommission>().FirstOrDefault(commission => commission.CommissionSplitId == split.CommissionSplitId &&
																				commission.CommissionPlanId == rule.CommissionPlanId &&
																				commission.CommissionRuleId == rule.CommissionRuleId &&
																				commission.InvoiceReferenceNumber == transaction.RefNbr &&
																				commission.InvoiceDocumentType == transaction.TranType &&
																				commission.InvoiceLineNumber == transaction.LineNbr);
		}

		private bool? IsCommissionable(ARTran tran)
		{
			// When a task is found, its flag decides the result. When no task is found, a real
			// project (not NonProject, BaseType "P") decides by its flag, with a missing flag
			// meaning false. Any other line, for example one with no project, counts as
			// commissionable.
			PMTask pmTask = GetTask(tran);
			bool? isTaskCommissionable = pmTask?.GetExtension<TALMETIAPmTaskExt>()?.UsrTALMETIACommissionable;

			PMProject pmProject = GetProject(tran);
			bool? isProjectCommissionable = pmProject?.GetExtension<TALMETIAPmProjectExt>()?.UsrTALMETIACommissionable;

			if(pmTask == null)
			{
				return pmProject != null && pmProject.NonProject != true && pmProject.BaseType.Equals("P") ? isProjectCommissionable ?? false : true;
			}

			return isTaskCommissionable;
		}

		private IEnumerable<ARTran> GetTransactionsForSalesPerson(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales)
		{
			// Invoice lines are joined to their splits through the line's NoteID. The date range
			// is inclusive at both ends. A line can come back once for each matching split row of
			// the same salesperson.
			return new PXSelectJoin<ARInvoice, 
					InnerJoin<ARTran, 
						On<ARTran.refNbr, Equal<ARInvoice.refNbr>, And<ARTran.tranType, Equal<ARInvoice.docType>>>, 
					InnerJoin<TALMETIACommissionSplit, 
						On<TALMETIACommissionSplit.refNoteId, Equal<ARTran.noteID>, 
							And<TALMETIACommissionSplit.processed, Equal<False>>>>>, 
					Where<ARInvoice.docDate, GreaterEqual<Required<ARInvoice.docDate>>, 
						And<ARInvoice.docDate, LessEqual<Required<ARInvoice.docDate>>, 
							And<TALMETIACommissionSplit.splitPercentage, Greater<Zero>,
								And<TALMETIACommissionSplit.salesPersonId, Equal<Required<TALMETIACommissionSplit.salesPersonId>>>>>>>(Graph)
				.Select(plan.StartDate, plan.EndDate, sales.SalesPersonId)
				.RowCast<ARTran>();
		}

		private TALMETIACommission CreateCommission(TALMETIACommissionRule rule, TALMETIACommissionSplit split, decimal value, ARTran tran, TALMETIACommissionPlan plan)
		{
			// The multiplier is -1 and is applied only to credit memo ("CRM") lines.
			int multiplier = -1;
			ARInvoice invoice = GetInvoice(tran);
			// LastPaymentDate comes from whichever matching application the select returns first.
			ARAdjust adjust = GetAdjust(tran, invoice);
			// The rule value is treated as a percentage scaled by the split. For example, a value
			// of 50 with a 40 percent split gives 0.5 × 40 = 20 to pay; on a credit memo that
			// becomes -20, and FullCommissionAmount becomes -50.
			decimal splitValue = value / 100;
			decimal? commissionAmount = splitValue * split.SplitPercentage;
			SOLine salesOrderLine = GetSalesOrderLine(tran);
			TALMETIAArTranExt arExtension = tran?.GetExtension<TALMETIAArTranExt>();

			return new TALMETIACommission
			{
				SalesPersonId = split.SalesPersonId,
				CommissionSplitId = split.CommissionSplitId,
				CommissionPlanId = rule.CommissionPlanId,
				CommissionRuleId = rule.CommissionRuleId,
				CommissionSplit = split.SplitPercentage,
				FullCommissionAmount = tran?.TranType == "CRM" ? value * -1.0m : value,
				AmountToPay = tran?.TranType == "CRM" ?
					commissionAmount * multiplier : commissionAmount,
				InvoiceDocumentType = tran?.TranType,
				InvoiceReferenceNumber = tran?.RefNbr,
				InvoiceLineNumber = tran?.LineNbr,
				Status = plan.IsDraft == true ? TALMETIACommissionCalculationStatusAttribute.Draft : TALMETIACommissionCalculationStatusAttribute.Calculated,
				CommissionDate = Graph.Accessinfo.BusinessDate,
				ReasonCode = ReasonCodeConstants.Commission,
				Description = "Commission generated by System",
				BaseQty = tran?.BaseQty,
				BranchId = tran?.BranchID,
				Cost = tran?.TranType == "CRM" ? tran?.Cost * multiplier : tran?.Cost,
				DiscAmt = tran?.DiscAmt,
				UoM = tran?.UOM,
				UnitPrice = tran?.TranType == "CRM" ? tran?.UnitPrice * multiplier : tran?.UnitPrice,
				UnitCost = tran?.TranType == "CRM" ? tran?.UnitCost * multiplier : tran?.UnitCost,
				ExtPrice = tran?.TranType == "CRM" ? tran?.ExtPrice * multiplier : tran?.ExtPrice,
				TranPeriodId = tran?.TranPeriodID,
				TranDesc = tran?.TranDesc,
				TranDate = tran?.TranDate,
				TranCost = tran?.TranType == "CRM" ? tran?.TranCost * multiplier : tran?.TranCost,
				TranClass = tran?.TranClass,
				TranAmt = tran?.TranType == "CRM" ? tran?.TranAmt * multiplier : tran?.TranAmt,
				TaxAmt = tran?.TaxAmt,
				TaskId = tran?.TaskID,
				SoOrderNbr = tran?.SOOrderNbr,
				Released = tran?.Released,
				Qty = tran?.Qty,
				ProjectId = tran?.ProjectID,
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
				OrigDocAmt = tran?.TranType == "CRM" ? invoice?.OrigDocAmt * multiplier : invoice?.OrigDocAmt,
				PaymentTotal = invoice.PaymentTotal,
				LastPaymentDate = adjust?.AdjgDocDate,
				Type = plan.Type,
				PayoutType = plan.PayoutType,
				Frequency = plan.Frequency,
				ActualCost = arExtension?.UsrTALMETIAActualCost,
				LineOrderNbr = salesOrderLine?.OrderNbr,
				LineOrderType = salesOrderLine?.OrderType,
				LineNbr = salesOrderLine?.LineNbr,
				LineCustomerId = salesOrderLine?.CustomerID,
				LineInventoryId = salesOrderLine?.InventoryID,
				LineOrderDate = salesOrderLine?.OrderDate,
			};
		}

		private ARInvoice GetInvoice(ARTran tran)
		{
			// The invoice is found by reference number, using the line's TranType as the document
			// type.
			return PXSelect<ARInvoice, Where<ARInvoice.refNbr, Equal<Required<ARTran.refNbr>>, And<ARInvoice.docType, Equal<Required<ARTran.tranType>>>>>.Select(Graph, tran?.RefNbr, tran?.TranType);
		}

		private ARAdjust GetAdjust(ARTran tran, ARInvoice invoice)
		{
			// The adjustment is matched on the adjusted document type and reference number, which
			// is the invoice receiving a payment or other application.
			return PXSelect<ARAdjust, 
					Where<ARAdjust.adjdDocType, Equal<Required<ARInvoice.docType>>, 
						And<ARAdjust.adjdRefNbr, Equal<Required<ARTran.refNbr>>>>>
				.Select(Graph, invoice?.DocType, tran?.RefNbr);
		}

		private PMTask GetTask(ARTran tran)
		{
			// The task is looked up by ID alone; a line without a task yields no row, which routes
			// IsCommissionable to the project check.
			return PXSelect<PMTask, Where<PMTask.taskID, Equal<Required<ARTran.taskID>>>>.Select(Graph, tran?.TaskID);
		}

		private PMProject GetProject(ARTran tran)
		{
			// The project is looked up by its contract ID, which is the line's ProjectID.
			return PXSelect<PMProject, Where<PMProject.contractID, Equal<Required<ARTran.projectID>>>>.Select(Graph, tran?.ProjectID);
		}

		private SOLine GetSalesOrderLine(ARTran tran)
		{
			// The sales order line is found by its primary key of order type, order number and
			// line number. A line not tied to an order leaves the Line* fields of the commission
			// empty.
			return SOLine.PK.Find(Graph, tran?.SOOrderType, tran?.SOOrderNbr, tran?.SOOrderLineNbr);
		}
	}
}
