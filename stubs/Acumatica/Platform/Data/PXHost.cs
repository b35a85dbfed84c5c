// Stand-in for Acumatica: the host that starts the package (Autofac container, service locator, session, DI into graphs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core;
using CommonServiceLocator;
using PX.Caching;

namespace PX.Data
{
	public static partial class PXHost
	{
		public static IContainer Container { get; private set; }

		public static CacheControl<PageCache> PageCacheControl { get; private set; } = new CacheControl<PageCache>();

		public static AccessInfo AccessInfo
		{
			get => PXAccessInfoHolder.Current;
			set => PXAccessInfoHolder.Current = value;
		}

		public static IContainer Start(params IModule[] modules) => Start(null, modules);

		public static IContainer Start(Action<ContainerBuilder> configure, params IModule[] modules)
		{
			ContainerBuilder builder = new ContainerBuilder();
			PageCacheControl = new CacheControl<PageCache>();
			builder.RegisterInstance(PageCacheControl).As<ICacheControl<PageCache>>().AsSelf();
			foreach (IModule module in modules)
				builder.RegisterModule(module);
			configure?.Invoke(builder);
			Container = builder.Build();
			IContainer container = Container;
			ServiceLocator.SetLocatorProvider(() => new AutofacServiceLocator(container));
			return Container;
		}

		public static void InjectDependencies(object target)
		{
			if (target == null || Container == null)
				return;
			for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!p.IsDefined(typeof(InjectDependencyAttribute), true))
						continue;
					MethodInfo setter = p.GetSetMethod(true);
					if (setter == null)
						continue;
					if (Container.TryResolve(p.PropertyType, out object service))
						setter.Invoke(target, new[] { service });
				}
			}
		}

		public static void Reset()
		{
			PXDatabase.Reset();
			PXTrace.Clear();
			PX.Common.PXContext.ClearSlots();
		}
	}

	internal sealed class AutofacServiceLocator : ServiceLocatorImplBase
	{
		private readonly IComponentContext _container;

		public AutofacServiceLocator(IComponentContext container)
		{
			_container = container;
		}

		protected override object DoGetInstance(Type serviceType, string key)
		{
			return key == null ? _container.Resolve(serviceType) : _container.ResolveNamed(key, serviceType);
		}

		protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
		{
			Type enumerable = typeof(IEnumerable<>).MakeGenericType(serviceType);
			return ((System.Collections.IEnumerable)_container.Resolve(enumerable)).Cast<object>();
		}
	}
}
