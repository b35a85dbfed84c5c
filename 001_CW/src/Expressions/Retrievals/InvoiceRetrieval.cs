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
    public class InvoiceRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(ARInvoice);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.ArInvoice;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            PXGraph graph = PXGraph.CreateInstance<PXGraph>();
            var invoice = GetInvoice(row, graph);
            
            return invoice != null
                ? GetValue(fieldName, attribute, graph, invoice, EntityType) 
                : null;
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();

            var documents = GetInvoices(row, graph)
                .Select(
                    invoice => GetValue(fieldName, attribute, graph, invoice, EntityType))
                .ToList();

            return documents.Any()
                ? documents 
                : null;
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row) => 
            Retrieve(fieldName, attribute, (Contract) row);

        private IEnumerable<ARInvoice> GetInvoices(Contract row, PXGraph graph)
        {
            return new PXSelect<
                    ARInvoice, 
                        Where<ARInvoice.projectID, Equal<Required<ARInvoice.projectID>>>>(graph)
                .Select(row.ContractID)
                .FirstTableItems;
        }

        private static ARInvoice GetInvoice(ARTran row, PXGraph graph)
        {
            return new PXSelect<ARInvoice,
                Where<ARInvoice.docType, Equal<Required<ARInvoice.docType>>,
                    And<ARInvoice.refNbr, Equal<Required<ARInvoice.refNbr>>>>>(graph)
                .Select(row.TranType, row.RefNbr);
        }
    }
}
