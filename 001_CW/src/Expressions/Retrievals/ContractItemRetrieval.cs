using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Objects.CT;
using PX.Objects.PM;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using PX.Objects.AR;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class ContractItemRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(ContractItem);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.ContractItem;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var details = GetContractDetails(row, graph);

            var detailsItems = GetContractItems(graph, details)
                .Select(item => GetValue(fieldName, attribute, graph, item, EntityType))
                .ToList();

            return detailsItems.Any() ? detailsItems : null;
        }

        private static IEnumerable<ContractItem> GetContractItems(PXGraph graph, IEnumerable<ContractDetail> details)
        {
            return new PXSelect<
                ContractItem,
                    Where<ContractItem.contractItemID, In<Required<ContractItem.contractItemID>>>>(graph)
                .Select(details.Select(detail => detail.ContractItemID).ToArray())
                .FirstTableItems;
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        private IEnumerable<ContractDetail> GetContractDetails(Contract row, PXGraph graph)
        {
            return new PXSelect<
                ContractDetail,
                    Where<ContractDetail.contractID, Equal<Required<ContractDetail.contractID>>>>(graph)
                .Select(row.ContractID)
                .FirstTableItems;
        }
    }
}
