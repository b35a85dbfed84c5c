/*
 * Reads the commission rules that belong to one plan, in the plan's own order.
 */
using PX.Data;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Repositories.Interfaces;

namespace AdvancedCommission.CW.Repositories
{
    public class CommissionRuleRepository : ICommissionRuleRepository
    {
        /// <summary>
        /// Rules are matched on the plan's CommissionPlanId and sorted ascending by SortOrder, so
        /// callers get them in the sequence the plan defines. A plan with no rules yields an empty
        /// list.
        /// </summary>
        public List<TALMETIACommissionRule> GetCommissionRulesByPlan(PXGraph graph, TALMETIACommissionPlan plan)
        {
            // LINQ here is fine because it'll go into SQL
#pragma warning disable PX1043 // Consider not using LINQ to BQL compiler.
            return graph.Select<TALMETIACommissionRule>()
                     .Where(rule => rule.CommissionPlanId == plan.CommissionPlanId)
                     .OrderBy(rule => rule.SortOrder).ToList();
#pragma warning restore PX1043 // Consider not using LINQ to BQL compiler.
        }
    }
}
