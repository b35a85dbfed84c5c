using System;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.PM;
using AdvancedCommission.Expressions.Retrievals.Interfaces;

namespace AdvancedCommission.Expressions.Retrievals
{
    public class CustomerRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(Customer);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.Customer;

        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var customer = GetCustomer(row.CustomerID, graph);
            
            return customer == null 
                ? null 
                : GetValue(fieldName, attribute, graph, customer, EntityType);
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var customer = GetCustomer(row.CustomerID, graph);
            
            return customer == null 
                ? null
                : GetValue(fieldName, attribute, graph, customer, EntityType) ;
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            return Retrieve(fieldName, attribute, (Contract) row);
        }

        private static Customer GetCustomer(int? customerId, PXGraph graph)
        {
            return new PXSelect<
                    Customer, 
                        Where<Customer.bAccountID, Equal<Required<Customer.bAccountID>>>>(graph)
                .Select(customerId);
        }
    }
}
