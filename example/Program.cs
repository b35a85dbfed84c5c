// The example host: starts Advanced Commission the way Acumatica does and prints what it did.
using System;
using System.Linq;
using Autofac;
using Autofac.Core;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.Graphs;
using PX.Data;

namespace AdvancedCommission.Example
{
	public static class Program
	{
		public static int Main()
		{
			IContainer container = PXHost.Start(new AdvancedCommissionRegistration());
			Console.WriteLine("Started the host with the AdvancedCommissionRegistration module.");
			foreach (IComponentRegistration registration in container.ComponentRegistry.Registrations)
			{
				foreach (TypedService service in registration.Services.OfType<TypedService>())
				{
					if (service.ServiceType.Namespace?.StartsWith("AdvancedCommission") != true)
						continue;
					container.ResolveService(service);
					Console.WriteLine($"  {service.ServiceType.Name} -> {registration.Activator.LimitType.Name}");
				}
			}

			TALMETIACalculateCommissionsProcess graph = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			Console.WriteLine($"Created {graph.GetType().Name}; injected CalculationProcessorFactory: {graph.CalculationProcessorFactory?.GetType().Name ?? "none"}.");

			Run("Publish", Publish.Run);
			Run("Commission plans", Plans.Run);
			Run("Customer commission splits", CustomerSplits.Run);
			Run("Invoice commission splits", InvoiceSplits.Run);
			Run("Calculate commissions", Calculation.Run);
			Run("Approval, release and processing", Lifecycle.Run);
			Run("Pay commissions", Payment.Run);
			Run("Formula editor", FormulaEditor.Run);
			return 0;
		}

		private static void Run(string title, Action area)
		{
			Console.WriteLine();
			Console.WriteLine($"== {title}");
			area();
		}
	}
}
