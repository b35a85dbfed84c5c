using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Factories.Interfaces;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors.Interfaces;

namespace AdvancedCommission.CW.Factories
{
	public class CalculationProcessorFactory : ICalculationProcessorFactory
	{
		private readonly IEnumerable<ICalculationProcessor> processors;

		public CalculationProcessorFactory(IEnumerable<ICalculationProcessor> processors)
		{
			this.processors = processors;
		}

		public ICalculationProcessor GetCalculationProcessor(TALMETIACommissionPlan plan, TALMETIACalculateCommissionsProcess graph)
		{
			ICalculationProcessor processor = processors.Single(calculationProcessor => calculationProcessor.Type.Contains(plan.TabVisibilityType));
			processor.Graph = graph;
			return processor;
		}
	}
}
