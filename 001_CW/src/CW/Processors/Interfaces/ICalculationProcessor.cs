using System.Collections.Generic;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;

namespace AdvancedCommission.CW.Processors.Interfaces
{
	public interface ICalculationProcessor
	{
		List<string> Type { get; }

		TALMETIACalculateCommissionsProcess Graph { set; }

		IEnumerable<TALMETIACommission> Calculate(TALMETIACommissionPlan plan, IEnumerable<TALMETIASalesPersonCommissionPlan> salesPersons);
	}
}
