/*
 * Reads a field or attribute value from sales orders linked to an invoice line or a contract. An
 * invoice line maps to its order by order type and number; a contract maps to every order whose
 * project ID equals the contract ID, and the per-order values come back as a list. Project rows
 * are rejected with an exception.
 */
using PX.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.Expressions.Retrievals
{
	public class SalesOrderRetrieval : RetrievalBase, Interfaces.IRetrieval
	{
		public Type EntityType => typeof(PX.Objects.SO.SOOrder);
		public CommissionObjectType CommissionObjectType => CommissionObjectType.SoOrder;

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.AR.ARTran row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var salesOrder = GetSalesOrder(row, graph);
			// An invoice line with no matching order yields null.
			if (salesOrder is null) return null;

			return GetValue(fieldName, attribute, graph, salesOrder, EntityType);
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.CT.Contract row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();

			// Each order is read through the same graph, one value per order, so three orders give
			// a three-item list.
			var result = GetSalesOrders(row, graph).Select(order => GetValue(fieldName, attribute, graph, order, EntityType)).ToList();

			// An empty order set yields null, not an empty list.
			if (!result.Any()) return null;
			return result;
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.PM.PMProject row)
		{
			throw new PXException("System could not interpret the value for Target Condition");
		}

		private static PX.Objects.SO.SOOrder GetSalesOrder(PX.Objects.AR.ARTran row, PXGraph graph)
		{
			return PXSelect<PX.Objects.SO.SOOrder,
										Where<PX.Objects.SO.SOOrder.orderType, Equal<Required<PX.Objects.AR.ARTran.sOOrderType>>,
											And<PX.Objects.SO.SOOrder.orderNbr, Equal<Required<PX.Objects.AR.ARTran.sOOrderNbr>>>>>
				.Select(graph, row.SOOrderType, row.SOOrderNbr);
		}

		private static IEnumerable<PX.Objects.SO.SOOrder> GetSalesOrders(PX.Objects.CT.Contract row, PXGraph graph)
		{
			return PXSelect<PX.Objects.SO.SOOrder, Where<PX.Objects.SO.SOOrder.projectID, Equal<Required<PX.Objects.CT.Contract.contractID>>>>.Select(graph, row.ContractID).FirstTableItems;
		}
	}
}
