using System.Collections.Generic;
using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Repositories.Interfaces
{
	public interface ICommissionRuleRepository
	{
		List<TALMETIACommissionRule> GetCommissionRulesByPlan(PXGraph graph, TALMETIACommissionPlan plan);
	}
}
