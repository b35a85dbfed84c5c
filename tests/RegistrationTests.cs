using System.Linq;
using Autofac;
using Autofac.Core;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.Factories;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.CW.Validators;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using CommonServiceLocator;
using ObleTra.UserControls;
using PX.Data;
using PX.Objects.AR;
using PX.Web.UI;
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
			Assert.Contains(typeof(TALMETIAExpressionPanel).Assembly, WebsiteResources.MergedAssemblies);
		}

		[Fact]
		public void PackageExtensionsComeAfterOtherExtensionsAndGetTheirDependencies()
		{
			TestSetup.Start(new System.DateTime(2026, 3, 1), s => s.EnableCommissionsFromSO = true);
			ThirdParty.OtherCustomerMaintExt.Active = true;
			try
			{
				var graph = PXGraph.CreateInstance<CustomerMaint>();
				Assert.Equal(new[] { typeof(ThirdParty.OtherCustomerMaintExt), typeof(TALMETIACustomerMaintExt) }, graph.GetExtensions().Select(e => e.GetType()));
				Assert.IsType<CommissionSplitValidator>(typeof(TALMETIACustomerMaintExt).GetProperty("CommissionSplitValidator").GetValue(graph.GetExtension<TALMETIACustomerMaintExt>()));
				Assert.Equal(new[] { typeof(TALMETIAArInvoiceEntryExt), typeof(AdvancedCommission.SO.GraphExtensions.CWACSOInvoiceEntryExt) },
					PXGraph.CreateInstance<PX.Objects.SO.SOInvoiceEntry>().GetExtensions().Select(e => e.GetType()));
			}
			finally
			{
				ThirdParty.OtherCustomerMaintExt.Active = false;
			}
		}
	}
}

namespace ThirdParty
{
	// Another vendor's extension of the same screen (its name sorts after the package's).
	public class OtherCustomerMaintExt : PXGraphExtension<CustomerMaint>
	{
		internal static bool Active;
		public static bool IsActive() => Active;
	}
}
