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
    public class InventoryItemClassRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(INItemClass);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.InItemClass;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var itemClass = GetItemClass(graph, row);
            
            return itemClass == null 
                ? null 
                : GetValue(fieldName, attribute, graph, itemClass, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        private static INItemClass GetItemClass(PXGraph graph, ARTran row)
        {
            return new PXSelectJoin<INItemClass,
                        InnerJoin<InventoryItem, On<InventoryItem.itemClassID, Equal<INItemClass.itemClassID>>>,
                        Where<InventoryItem.inventoryID, Equal<Required<InventoryItem.inventoryID>>>>(graph)
                .Select(row.InventoryID);
        }
    }
}
