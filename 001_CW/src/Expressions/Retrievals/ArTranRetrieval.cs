using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.PM;
using AdvancedCommission.Expressions.Retrievals.Interfaces;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class ArTranRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(ARTran);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.ArTran;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();

            return GetValue(fieldName, attribute, graph, row, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();

            var documents = GetTransactions(row, graph)
                .Select(
                    tran => GetValue(fieldName, attribute, graph, tran, EntityType))
                .ToList();

            return documents.Any()
                ? documents 
                : null;
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row) => 
            Retrieve(fieldName, attribute, (Contract) row);

        private static IEnumerable<ARTran> GetTransactions(Contract row, PXGraph graph)
        {
            return new PXSelect<
                ARTran, 
                    Where<ARTran.projectID, Equal<Required<ARTran.projectID>>>>(graph)
                .Select(row.ContractID)
                .FirstTableItems;
        }
    }
}
