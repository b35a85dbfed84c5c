// Stand-in for Acumatica: merging a control assembly's embedded resources into the website.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autofac;

namespace PX.Web.UI
{
	public static class WebsiteResources
	{
		private static readonly object sync = new object();
		private static readonly Dictionary<string, Assembly> resources = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);
		private static readonly List<Assembly> assemblies = new List<Assembly>();

		public static ContainerBuilder MergeAssemblyResourcesIntoWebsite(this ContainerBuilder builder, Assembly assembly)
		{
			if (assembly == null)
			{
				throw new ArgumentNullException(nameof(assembly));
			}
			Merge(assembly);
			return builder;
		}

		public static void Merge(Assembly assembly)
		{
			lock (sync)
			{
				if (assemblies.Contains(assembly))
				{
					return;
				}
				assemblies.Add(assembly);
				foreach (string name in assembly.GetManifestResourceNames())
				{
					resources[name] = assembly;
				}
			}
		}

		public static IReadOnlyList<Assembly> MergedAssemblies
		{
			get
			{
				lock (sync)
				{
					return assemblies.ToArray();
				}
			}
		}

		public static Stream Open(string resourceName)
		{
			Assembly assembly;
			lock (sync)
			{
				if (!resources.TryGetValue(resourceName, out assembly))
				{
					return null;
				}
			}
			return assembly.GetManifestResourceStream(resourceName);
		}
	}
}
