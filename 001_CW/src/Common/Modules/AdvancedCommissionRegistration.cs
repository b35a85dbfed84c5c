/*
 * Autofac module that wires the commission services into the container. Each interface gets one
 * implementation, except IRetrieval and ICalculationProcessor, which get several: resolving an
 * IEnumerable of either yields all of them, while resolving a single instance yields the last one
 * registered. Load also merges the web resources of the assembly that holds
 * TALMETIAExpressionPanel into the site. Creating ExtensionSorting hooks a comparer into
 * PXBuildManager.SortExtensions that moves this product's extension types to the end of the
 * extension list.
 */
using Autofac;
using PX.Web.UI;
using ObleTra.UserControls;
using System.Web.Compilation;
using System;
using System.Collections.Generic;

using AdvancedCommission.CW.Repositories;
using AdvancedCommission.CW.Repositories.Interfaces;
using AdvancedCommission.Common.Initializers;
using AdvancedCommission.Common.Initializers.Interfaces;
using AdvancedCommission.Expressions.Retrievals.Factories;
using AdvancedCommission.Expressions.Retrievals.Interfaces;
using AdvancedCommission.Expressions.Retrievals;
using AdvancedCommission.CW.Factories;
using AdvancedCommission.CW.Factories.Interfaces;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.CW.Processors;
using AdvancedCommission.CW.Validators;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.Common.Modules
{
	public class AdvancedCommissionRegistration : Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			base.Load(builder);
			// Constructing the object only subscribes the sorting delegate; the instance itself is
			// not kept.
			new ExtensionSorting();
			builder.MergeAssemblyResourcesIntoWebsite(typeof(TALMETIAExpressionPanel).Assembly);
			builder.RegisterType<CommissionRuleRepository>().As<ICommissionRuleRepository>();
			builder.RegisterType<NumberingSequenceInitializer>().As<INumberingSequenceInitializer>();
			builder.RegisterType<ReasonCodesInitializer>().As<IReasonCodesInitializer>();
			builder.RegisterType<RolesInitializer>().As<IRolesInitializer>();
			builder.RegisterType<SchedulerInitializer>().As<ISchedulerInitializer>();
			builder.RegisterType<RetrievalFactory>().As<IRetrievalFactory>();
			builder.RegisterType<CalculationProcessorFactory>().As<ICalculationProcessorFactory>();
			builder.RegisterType<MultiReferencedFormulaSplitter>().As<IMultiReferencedFormulaSplitter>();
			builder.RegisterType<InquiryValidator>().As<IInquiryValidator>();
			builder.RegisterType<CommissionSplitValidator>().As<ICommissionSplitValidator>();
			builder.RegisterType<CommissionSplitInitializer>().As<ICommissionSplitInitializer>();
			builder.RegisterType<DefaultDocumentSplitValidator>().As<IDefaultDocumentSplitValidator>();
			builder.RegisterType<DefaultDocumentSplitInitializer>().As<IDefaultDocumentSplitInitializer>();
			RegisterExpressionRetrievals(builder);
			RegisterCalculationProcessors(builder);
			
		}

		/// <summary>
		/// All three processors share one interface, so resolving a single ICalculationProcessor
		/// yields QuotaCalculationProcessor, the last one added.
		/// </summary>
		private static void RegisterCalculationProcessors(ContainerBuilder builder)
		{
			builder.RegisterType<FlatRateCalculationProcessor>().As<ICalculationProcessor>();
			builder.RegisterType<FlatRateInquiryCalculationProcessor>().As<ICalculationProcessor>();
			builder.RegisterType<QuotaCalculationProcessor>().As<ICalculationProcessor>();
		}

		/// <summary>
		/// Thirteen retrievals share IRetrieval, and any one added here becomes part of every
		/// resolved IRetrieval collection.
		/// </summary>
		private static void RegisterExpressionRetrievals(ContainerBuilder builder)
		{
			builder.RegisterType<ArTranRetrieval>().As<IRetrieval>();
			builder.RegisterType<ContractDetailRetrieval>().As<IRetrieval>();
			builder.RegisterType<ContractItemRetrieval>().As<IRetrieval>();
			builder.RegisterType<ContractRetrieval>().As<IRetrieval>();
			builder.RegisterType<CustomerRetrieval>().As<IRetrieval>();
			builder.RegisterType<InventoryItemClassRetrieval>().As<IRetrieval>();
			builder.RegisterType<InventoryItemRetrieval>().As<IRetrieval>();
			builder.RegisterType<InvoiceRetrieval>().As<IRetrieval>();
			builder.RegisterType<PmRecurringItemRetrieval>().As<IRetrieval>();
			builder.RegisterType<ProjectRetrieval>().As<IRetrieval>();
			builder.RegisterType<ProjectTaskRetrieval>().As<IRetrieval>();
			builder.RegisterType<SalesOrderLineRetrieval>().As<IRetrieval>();
			builder.RegisterType<SalesOrderRetrieval>().As<IRetrieval>();
		}

		private class ExtensionSorting
		{
			public ExtensionSorting()
			{
				try
				{
					PXBuildManager.SortExtensions += delegate (List<Type> list)
					{
						// A type whose full name contains "AdvancedCommission" sorts after one
						// whose name does not, and two types on the same side sort by full name
						// using invariant-culture comparison. For example, with a =
						// PX.Objects.SO.SomeExt and b = AdvancedCommission.CW.SomeExt, the first
						// test fails and the second returns -1, so the PX type comes first.
						list.Sort(delegate (Type a, Type b)
						{
							// The null-conditional check treats a type with a null FullName as not
							// belonging to this product.
							if (a.FullName != null && a.FullName.Contains("AdvancedCommission") && b.FullName?.Contains("AdvancedCommission") != true)
							{
								return 1;
							}
							if (b.FullName != null && b.FullName.Contains("AdvancedCommission") && a.FullName?.Contains("AdvancedCommission") != true)
							{
								return -1;
							}

							return string.Compare(a.FullName, b.FullName, StringComparison.InvariantCulture);
						});
					};
				}
				catch (Exception exception)
				{
					throw exception;
				}
			}
		}
	}
}
