using System;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.IN;
using PX.Objects.PM;
using CommonServiceLocator;
using AdvancedCommission.Expressions.Retrievals.Interfaces;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class ContractRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(Contract);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.Contract;

#pragma warning disable S1172, S1481
        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            
            var contract = GetContract(row, graph);
            
            if (contract == null) return null;
            
            return GetValue(fieldName, attribute, graph, contract, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            
            return GetValue(fieldName, attribute, graph, row, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        private static Contract GetContract(ILSMaster row, PXGraph graph)
        {
            return new PXSelect<Contract,
                        Where<Contract.contractID, Equal<Required<Contract.contractID>>>>
                        (graph).SelectSingle(row.ProjectID);
        }
#pragma warning restore S1172, S1481
    }
}
