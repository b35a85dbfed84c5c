using System.Linq;
using Autofac;
using Autofac.Core;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.Factories;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using CommonServiceLocator;
using PX.Data;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdvancedCommission.Tests
{
	public class RegistrationTests
	{
		[Fact]
		public void EveryRegisteredServiceResolvesAndGraphsGetTheirDependencies()
		{
			IContainer container = PXHost.Start(new AdvancedCommissionRegistration());
			var services = container.ComponentRegistry.Registrations
				.SelectMany(r => r.Services.OfType<TypedService>())
				.Where(s => s.ServiceType.Namespace.StartsWith("AdvancedCommission"))
				.ToList();
			Assert.Equal(15, services.Select(s => s.ServiceType).Distinct().Count());
			foreach (TypedService service in services)
				Assert.NotNull(ServiceLocator.Current.GetInstance(service.ServiceType));
			Assert.Equal(13, ServiceLocator.Current.GetAllInstances<IRetrieval>().Count());
			Assert.Equal(3, ServiceLocator.Current.GetAllInstances<ICalculationProcessor>().Count());

			var graph = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			Assert.IsType<CalculationProcessorFactory>(graph.CalculationProcessorFactory);
		}
	}
}
