using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using PX.Data;
using PX.Objects.CT;
using PX.Objects.PM;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using PX.Objects.AR;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class ContractDetailRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(ContractDetail);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.ContractDetail;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var tranExt = PXCache<ARTran>.GetExtension<TALMETIAArTranExt>(row);

            var detail = graph
                .Select<ContractDetail>()
                .SingleOrDefault(contractDetail => contractDetail.ContractDetailID == tranExt.UsrTALMETIAContractDetailId);

            if (detail == null) return null;

            return GetValue(fieldName, attribute, graph, detail, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();

            var detailsItems = GetContractDetails(row, graph)
                .Select(detail => GetValue(fieldName, attribute, graph, detail, EntityType))
                .ToList();

            return detailsItems.Any() ? detailsItems : null;
        }

        private IEnumerable<ContractDetail> GetContractDetails(Contract row, PXGraph graph)
        {
            return new PXSelect<
                ContractDetail,
                    Where<ContractDetail.contractID, Equal<Required<ContractDetail.contractID>>>>(graph)
                .Select(row.ContractID)
                .FirstTableItems;
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }
    }
}
