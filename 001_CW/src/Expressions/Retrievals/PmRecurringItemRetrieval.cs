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
    public class PmRecurringItemRetrieval : RetrievalBase, IRetrieval
    {
        public Type EntityType => typeof(PMRecurringItem);

        public CommissionObjectType CommissionObjectType => CommissionObjectType.PmRecurringItem;
        
        protected override object Retrieve(string fieldName, string attribute, ARTran row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        protected override object Retrieve(string fieldName, string attribute, Contract row)
        {
            throw new PXException("System could not interpret the value for Target Condition");
        }

        protected override object Retrieve(string fieldName, string attribute, PMProject row)
        {
            var graph = PXGraph.CreateInstance<PXGraph>();
            var tasks = GetProjectTasks(row, graph);
            var recurringItems = GetRecurringItems(graph, tasks)
                .Select(item => GetValue(fieldName, attribute, graph, item, EntityType))
                .ToList();

            return recurringItems.Any() ? recurringItems : null;
        }
        
        private static IEnumerable<PMRecurringItem> GetRecurringItems(PXGraph graph, IEnumerable<PMTask> tasks)
        {
            return new PXSelect<
                PMRecurringItem,
                Where<PMRecurringItem.taskID, In<Required<PMRecurringItem.taskID>>>>(graph)
                .Select(tasks.Select(task => task.TaskID).ToArray())
                .FirstTableItems;
        }

        private static IEnumerable<PMTask> GetProjectTasks(Contract row, PXGraph graph)
        {
            return new PXSelect<
                PMTask,
                Where<PMTask.projectID, Equal<Required<PMTask.projectID>>>>(graph)
                .Select(row.ContractID)
                .FirstTableItems;
        }
    }
}
