// Stand-in for Acumatica: the page's script manager (script modules and script blocks registered by controls).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web.UI;

namespace PX.Web.UI
{
	public class JSManager
	{
		private static readonly ConditionalWeakTable<Page, JSManager> renderers = new ConditionalWeakTable<Page, JSManager>();

		private readonly Dictionary<Type, List<string>> modules = new Dictionary<Type, List<string>>();
		private readonly Dictionary<string, string> scriptBlocks = new Dictionary<string, string>();

		public static JSManager GetRenderer(Page page)
		{
			if (page == null)
			{
				throw new ArgumentNullException(nameof(page));
			}
			return renderers.GetValue(page, p => new JSManager());
		}

		public void RegisterModule(Type key, string resourceName)
		{
			if (!modules.TryGetValue(key, out List<string> list))
			{
				list = new List<string>();
				modules.Add(key, list);
			}
			if (!list.Contains(resourceName))
			{
				list.Add(resourceName);
			}
		}

		public void RegisterClientScriptBlock(Type type, string key, string script, bool addScriptTags)
		{
			string fullKey = type.FullName + "|" + key;
			if (!scriptBlocks.ContainsKey(fullKey))
			{
				scriptBlocks.Add(fullKey, addScriptTags ? "<script type=\"text/javascript\">" + script + "</script>" : script);
			}
		}

		public IReadOnlyList<string> GetModules(Type key)
		{
			return modules.TryGetValue(key, out List<string> list) ? list : new List<string>();
		}

		public string GetClientScriptBlock(Type type, string key)
		{
			return scriptBlocks.TryGetValue(type.FullName + "|" + key, out string script) ? script : null;
		}
	}
}
