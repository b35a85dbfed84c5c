using System;
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.IN;
using PX.Objects.PM;
using AdvancedCommission.Expressions.Retrievals.Interfaces;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class InventoryItemRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(InventoryItem);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.InventoryItem;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var inventoryItem = GetInventoryItem(graph, row);
            
            return inventoryItem == null
                ? null
                : GetValue(fieldName, attribute, graph, inventoryItem, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        private static InventoryItem GetInventoryItem(PXGraph graph, ARTran row)
        {
            return new PXSelect<
                    InventoryItem, 
                        Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>(graph)
                .Select(row.InventoryID);
        }
    }
}
