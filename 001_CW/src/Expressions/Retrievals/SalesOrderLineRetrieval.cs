/*
 * Reads a field or attribute value from sales order lines linked to an invoice line or a contract.
 * An invoice line maps to one order line by its order type, order number and order line number; a
 * contract maps to every order line whose project ID equals the contract ID, giving a list of
 * values. Project rows are rejected with an exception.
 */
using PX.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.Expressions.Retrievals
{
	public class SalesOrderLineRetrieval : RetrievalBase, Interfaces.IRetrieval
	{
		public Type EntityType => typeof(PX.Objects.SO.SOLine);
		public CommissionObjectType CommissionObjectType => CommissionObjectType.SoLine;

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.AR.ARTran row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var salesOrderLine = GetSalesOrderLine(row, graph);
			// An invoice line with no matching order line yields null rather than an exception.
			if (salesOrderLine is null) return null;

			return GetValue(fieldName, attribute, graph, salesOrderLine, EntityType);
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.CT.Contract row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();

			// Every line is read through the same graph, one value per line, so two matching lines
			// give a two-item list.
			var result = GetSalesOrderLines(row, graph).Select(salesOrderLine => GetValue(fieldName, attribute, graph, salesOrderLine, EntityType)).ToList();

			// No matching lines yields null rather than an empty list.
			if (!result.Any()) return null;
			return result;
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.PM.PMProject row)
		{
			throw new PXException("System could not interpret the value for Target Condition");
		}

		private static IEnumerable<PX.Objects.SO.SOLine> GetSalesOrderLines(PX.Objects.CT.Contract row, PXGraph graph)
		{
			return PXSelect<PX.Objects.SO.SOLine, Where<PX.Objects.SO.SOLine.projectID, Equal<Required<PX.Objects.CT.Contract.contractID>>>>.Select(graph, row.ContractID).FirstTableItems;
		}

		private static PX.Objects.SO.SOLine GetSalesOrderLine(PX.Objects.AR.ARTran row, PXGraph graph)
		{
			return PXSelect<PX.Objects.SO.SOLine, Where<PX.Objects.SO.SOLine.orderType, Equal<Required<PX.Objects.AR.ARTran.sOOrderType>>,
													And<PX.Objects.SO.SOLine.orderNbr, Equal<Required<PX.Objects.AR.ARTran.sOOrderNbr>>,
													And<PX.Objects.SO.SOLine.lineNbr, Equal<Required<PX.Objects.AR.ARTran.sOOrderLineNbr>>>>>>.Select(graph, row.SOOrderType, row.SOOrderNbr, row.SOOrderLineNbr);
		}
	}
}
