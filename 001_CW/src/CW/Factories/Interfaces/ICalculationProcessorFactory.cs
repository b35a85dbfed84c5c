using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors.Interfaces;

namespace AdvancedCommission.CW.Factories.Interfaces
{
	public interface ICalculationProcessorFactory
	{
		ICalculationProcessor GetCalculationProcessor(TALMETIACommissionPlan plan, TALMETIACalculateCommissionsProcess graph);
	}
}
