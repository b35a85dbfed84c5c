// Stand-in for Acumatica: builds a graph: its extensions, views, actions, event handlers and CacheAttached changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

namespace PX.Data
{
	internal static class PXGraphBuilder
	{
		private const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		private sealed class CacheAttachedEntry
		{
			public Type Table;
			public string Field;
			public MethodInfo Method;
		}

		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<PXGraph, List<CacheAttachedEntry>> _cacheAttached = new System.Runtime.CompilerServices.ConditionalWeakTable<PXGraph, List<CacheAttachedEntry>>();
		private static readonly Dictionary<Type, List<MethodInfo>> _methods = new Dictionary<Type, List<MethodInfo>>();
		private static List<Type> _graphExtensions;
		private static Dictionary<string, List<Type>> _dacsByName;
		private static readonly object _lock = new object();

		public static void Build(PXGraph graph)
		{
			List<PXGraphExtension> extensions = CreateExtensions(graph);
			List<object> owners = new List<object> { graph };
			owners.AddRange(extensions);
			lock (_lock)
				_cacheAttached.Add(graph, new List<CacheAttachedEntry>());
			foreach (object owner in owners)
				CollectCacheAttached(graph, owner.GetType());
			foreach (object owner in owners)
				CreateMembers(graph, owner, owners);
			foreach (object owner in owners)
				RegisterHandlers(graph, owner);
			SetPrimaryView(graph);
		}

		// --- extensions ---

		private static List<Type> AllGraphExtensions()
		{
			lock (_lock)
			{
				if (_graphExtensions == null)
					_graphExtensions = PXTypeScanner.AllTypes().Where(t => !t.IsAbstract && typeof(PXGraphExtension).IsAssignableFrom(t) && !t.ContainsGenericParameters).ToList();
				return _graphExtensions;
			}
		}

		internal static void ForgetTypes()
		{
			lock (_lock)
			{
				_graphExtensions = null;
				_dacsByName = null;
			}
		}

		private static Type ExtendedGraph(Type ext, out int level)
		{
			level = 0;
			for (Type t = ext; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.Namespace == "PX.Data" && t.Name.StartsWith("PXGraphExtension`"))
				{
					Type[] a = t.GetGenericArguments();
					level = a.Length;
					return a[a.Length - 1];
				}
			}
			return null;
		}

		private static List<PXGraphExtension> CreateExtensions(PXGraph graph)
		{
			List<Type> types = new List<Type>();
			Dictionary<Type, int> levels = new Dictionary<Type, int>();
			foreach (Type ext in AllGraphExtensions())
			{
				Type target = ExtendedGraph(ext, out int level);
				if (target == null || !target.IsAssignableFrom(graph.GetType()))
					continue;
				if (!PXDacInfo.IsExtensionActive(ext))
					continue;
				types.Add(ext);
				levels[ext] = level;
			}
			types = types.OrderBy(t => levels[t]).ThenBy(t => t.FullName, StringComparer.Ordinal).ToList();
			List<Type> sorted = types.ToList();
			PXBuildManager.RaiseSortExtensions(sorted);
			types = sorted.OrderBy(t => levels[t]).ThenBy(t => sorted.IndexOf(t)).ToList();
			List<PXGraphExtension> result = new List<PXGraphExtension>();
			foreach (Type t in types)
			{
				PXGraphExtension ext = (PXGraphExtension)Activator.CreateInstance(t, true);
				ext.Bind(graph, result);
				result.Add(ext);
				graph.AddExtension(ext);
			}
			return result;
		}

		// --- views and actions ---

		private static IEnumerable<FieldInfo> MemberFields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(PXGraph) && t != typeof(PXGraphExtension) && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			foreach (Type t in chain)
				foreach (FieldInfo f in t.GetFields(InstanceAll | BindingFlags.DeclaredOnly))
					yield return f;
		}

		private static IEnumerable<MethodInfo> MemberMethods(Type type)
		{
			lock (_methods)
			{
				if (!_methods.TryGetValue(type, out List<MethodInfo> list))
				{
					list = ComputeMemberMethods(type).ToList();
					_methods[type] = list;
				}
				return list;
			}
		}

		private static IEnumerable<MethodInfo> ComputeMemberMethods(Type type)
		{
			HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
			MethodInfo[] all = type.GetMethods(InstanceAll);
			for (Type t = type; t != null && t != typeof(PXGraph) && t != typeof(PXGraphExtension) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(InstanceAll | BindingFlags.DeclaredOnly))
				{
					MethodInfo baseDef = m.GetBaseDefinition();
					MethodInfo most = all.FirstOrDefault(x => x.Name == m.Name && x.GetBaseDefinition() == baseDef) ?? m;
					if (seen.Add(most))
						yield return most;
				}
			}
		}

		private static MethodInfo FindMethod(IEnumerable<object> owners, string name, Func<MethodInfo, bool> filter, out object target)
		{
			target = null;
			MethodInfo found = null;
			foreach (object owner in owners)
			{
				foreach (MethodInfo m in MemberMethods(owner.GetType()))
				{
					if (string.Equals(m.Name, name, StringComparison.OrdinalIgnoreCase) && filter(m))
					{
						found = m;
						target = owner;
					}
				}
			}
			return found;
		}

		private static bool IsViewDelegate(MethodInfo m) => typeof(IEnumerable).IsAssignableFrom(m.ReturnType) && m.ReturnType != typeof(string) && !m.GetParameters().Any(p => p.ParameterType == typeof(PXAdapter)) && m.GetCustomAttributes(typeof(PXButtonAttribute), true).Length == 0;

		private static bool IsActionHandler(MethodInfo m)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && ps[0].ParameterType == typeof(PXAdapter))
				return true;
			return ps.Length == 0 && (m.GetCustomAttributes(typeof(PXButtonAttribute), true).Length > 0 || m.GetCustomAttributes(typeof(PXUIFieldAttribute), true).Length > 0);
		}

		private static void CreateMembers(PXGraph graph, object owner, List<object> owners)
		{
			foreach (FieldInfo f in MemberFields(owner.GetType()))
			{
				Type ft = f.FieldType;
				if (typeof(PXSelectBase).IsAssignableFrom(ft))
				{
					PXSelectBase view = (PXSelectBase)f.GetValue(owner);
					MethodInfo handlerMethod = FindMethod(owners, f.Name, IsViewDelegate, out object handlerTarget);
					Delegate handler = handlerMethod == null ? null : MethodDelegate(handlerMethod, handlerTarget);
					if (view == null)
					{
						if (ft.IsAbstract)
							continue;
						view = (PXSelectBase)CreateObject(ft, graph, handler);
						if (view == null)
							continue;
						f.SetValue(owner, view);
					}
					if (view.View == null)
						view.Initialize(graph, handler);
					else if (handler != null && view.View.Delegate == null)
						view.View = new PXView(graph, view.View.IsReadOnly, view.View.BqlSelect, handler);
					view.View.Name = f.Name;
					graph.Views[f.Name] = view.View;
					// the cache exists as soon as the view does
					PXCache unused = graph.Caches[view.View.GetItemType()];
				}
				else if (typeof(PXAction).IsAssignableFrom(ft))
				{
					PXAction action = (PXAction)f.GetValue(owner);
					if (action == null)
					{
						if (ft.IsAbstract)
							continue;
						action = (PXAction)Activator.CreateInstance(ft, graph, f.Name);
						f.SetValue(owner, action);
					}
					action.Graph = graph;
					action.Name = f.Name;
					MethodInfo handler = FindMethod(owners, f.Name, IsActionHandler, out object target);
					if (handler != null)
					{
						MethodInfo setHandler = action.GetType().GetMethod("SetHandler", InstanceAll);
						bool builtIn = ft.IsGenericType && ft.GetGenericTypeDefinition() != typeof(PXAction<>) && ft.Namespace == "PX.Data";
						if (setHandler != null && !builtIn)
							setHandler.Invoke(action, new object[] { MethodDelegate(handler, target) });
					}
					graph.Actions[f.Name] = action;
				}
			}
		}

		private static object CreateObject(Type type, PXGraph graph, Delegate handler)
		{
			ConstructorInfo c2 = type.GetConstructor(InstanceAll, null, new[] { typeof(PXGraph), typeof(Delegate) }, null);
			if (c2 != null)
				return c2.Invoke(new object[] { graph, handler });
			ConstructorInfo c1 = type.GetConstructor(InstanceAll, null, new[] { typeof(PXGraph) }, null);
			if (c1 != null)
				return c1.Invoke(new object[] { graph });
			ConstructorInfo c0 = type.GetConstructor(InstanceAll, null, Type.EmptyTypes, null);
			return c0?.Invoke(new object[0]);
		}

		private static Delegate MethodDelegate(MethodInfo m, object target)
		{
			Type[] types = m.GetParameters().Select(p => p.ParameterType).Concat(new[] { m.ReturnType }).ToArray();
			Type delegateType = System.Linq.Expressions.Expression.GetDelegateType(types);
			return Delegate.CreateDelegate(delegateType, target, m);
		}

		private static void SetPrimaryView(PXGraph graph)
		{
			Type primary = null;
			for (Type t = graph.GetType(); t != null && t != typeof(PXGraph); t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PXGraph<,>))
				{
					primary = t.GetGenericArguments()[1];
					break;
				}
			}
			foreach (PXView v in graph.Views.Values)
			{
				if (primary == null || v.GetItemType() == primary)
				{
					graph.PrimaryView = v.Name;
					return;
				}
			}
		}

		// --- event handlers ---

		private static void RegisterHandlers(PXGraph graph, object owner)
		{
			foreach (MethodInfo m in MemberMethods(owner.GetType()))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					continue;
				Type p0 = ps[0].ParameterType;
				if (p0.IsGenericType && p0.DeclaringType == typeof(Events) && typeof(Events.EventBase).IsAssignableFrom(p0))
				{
					RegisterGenericHandler(graph, owner, m, ps);
				}
				else if (p0 == typeof(PXCache) && ps.Length >= 2 && typeof(PXEventArgsBase).IsAssignableFrom(ps[1].ParameterType))
				{
					RegisterNamedHandler(graph, owner, m, ps);
				}
			}
		}

		private static bool TryKind(string name, out PXEventKind kind) => Enum.TryParse(name, out kind);

		private static void RegisterGenericHandler(PXGraph graph, object owner, MethodInfo m, ParameterInfo[] ps)
		{
			Type p0 = ps[0].ParameterType;
			string kindName = p0.Name.Substring(0, p0.Name.IndexOf('`'));
			if (!TryKind(kindName, out PXEventKind kind) || kind == PXEventKind.CacheAttached)
				return;
			Type[] a = p0.GetGenericArguments();
			Type table;
			string field = null;
			if (kindName.StartsWith("Row"))
			{
				table = a[0];
			}
			else if (a.Length == 1)
			{
				table = PXDacInfo.DacOfField(a[0]);
				field = a[0].Name;
			}
			else
			{
				table = a[0];
				field = a[1].Name;
			}
			if (table == null)
				return;
			Func<PXCache, object, object> makeArgs = (c, args) =>
			{
				Events.EventBase e = (Events.EventBase)Activator.CreateInstance(p0, true);
				e.Init(c, args);
				return e;
			};
			if (ps.Length == 1)
			{
				graph._events.Add(table, field, kind, (c, args) => PXReflection.Invoke(m, owner, new[] { makeArgs(c, args) }), m);
			}
			else if (ps.Length == 2 && typeof(Delegate).IsAssignableFrom(ps[1].ParameterType))
			{
				Type delegateType = ps[1].ParameterType;
				graph._events.AddChained(table, field, kind, (c, args, next) =>
				{
					Delegate baseHandler = BaseHandler(delegateType, next);
					PXReflection.Invoke(m, owner, new[] { makeArgs(c, args), baseHandler });
				}, m);
			}
		}

		private static Delegate BaseHandler(Type delegateType, Action<PXCache, object> next)
		{
			return PXReflection.MakeDelegate(delegateType, x =>
			{
				PXCache c = x.Length > 0 ? x[0] as PXCache : null;
				object args = x.Length > 1 ? x[1] : null;
				if (x.Length == 1 && x[0] is Events.EventBase eb)
				{
					c = eb.Cache;
					args = eb.RawArgs;
				}
				next(c, args);
				return null;
			});
		}

		private static void RegisterNamedHandler(PXGraph graph, object owner, MethodInfo m, ParameterInfo[] ps)
		{
			string[] parts = m.Name.Split('_');
			if (parts.Length < 2 || !TryKind(parts[parts.Length - 1], out PXEventKind kind) || kind == PXEventKind.CacheAttached)
				return;
			string expectedArgs = "PX" + kind + "EventArgs";
			if (ps[1].ParameterType.Name != expectedArgs)
				return;
			Type table = FindDac(graph, parts[0]);
			if (table == null)
				return;
			string field = parts.Length >= 3 ? string.Join("_", parts.Skip(1).Take(parts.Length - 2)) : null;
			if (kind.ToString().StartsWith("Row"))
				field = null;
			if (ps.Length == 2)
			{
				graph._events.Add(table, field, kind, (c, args) => PXReflection.Invoke(m, owner, new[] { c, args }), m);
			}
			else if (ps.Length == 3 && typeof(Delegate).IsAssignableFrom(ps[2].ParameterType))
			{
				Type delegateType = ps[2].ParameterType;
				graph._events.AddChained(table, field, kind, (c, args, next) =>
				{
					PXReflection.Invoke(m, owner, new[] { c, args, BaseHandler(delegateType, next) });
				}, m);
			}
		}

		private static Type FindDac(PXGraph graph, string name)
		{
			foreach (PXView v in graph.Views.Values)
				foreach (Type t in v.GetItemTypes())
					if (t.Name == name)
						return t;
			lock (_lock)
			{
				if (_dacsByName == null)
				{
					_dacsByName = new Dictionary<string, List<Type>>();
					foreach (Type t in PXTypeScanner.AllTypes())
					{
						if (!PXDacInfo.IsDac(t))
							continue;
						if (!_dacsByName.TryGetValue(t.Name, out List<Type> list))
						{
							list = new List<Type>();
							_dacsByName[t.Name] = list;
						}
						list.Add(t);
					}
				}
				return _dacsByName.TryGetValue(name, out List<Type> found) ? found[0] : null;
			}
		}

		// --- CacheAttached: a graph's changes to field attributes ---

		private static void CollectCacheAttached(PXGraph graph, Type ownerType)
		{
			_cacheAttached.TryGetValue(graph, out List<CacheAttachedEntry> list);
			foreach (MethodInfo m in MemberMethods(ownerType))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length != 1)
					continue;
				Type p0 = ps[0].ParameterType;
				if (p0.IsGenericType && p0.DeclaringType == typeof(Events) && p0.GetGenericTypeDefinition() == typeof(Events.CacheAttached<>))
				{
					Type fieldType = p0.GetGenericArguments()[0];
					list.Add(new CacheAttachedEntry { Table = PXDacInfo.DacOfField(fieldType), Field = fieldType.Name, Method = m });
				}
				else if (p0 == typeof(PXCache) && m.Name.EndsWith("_CacheAttached"))
				{
					string[] parts = m.Name.Split('_');
					if (parts.Length != 3)
						continue;
					Type table = FindDac(graph, parts[0]);
					if (table != null)
						list.Add(new CacheAttachedEntry { Table = table, Field = parts[1], Method = m });
				}
			}
		}

		public static List<PXEventSubscriberAttribute> ApplyCacheAttached(PXGraph graph, Type table, string field, List<PXEventSubscriberAttribute> attributes)
		{
			List<CacheAttachedEntry> entries;
			lock (_lock)
			{
				if (!_cacheAttached.TryGetValue(graph, out entries))
					return attributes;
			}
			List<PXEventSubscriberAttribute> result = attributes;
			foreach (CacheAttachedEntry e in entries)
			{
				if (e.Table == null || !e.Table.IsAssignableFrom(table) || !string.Equals(e.Field, field, StringComparison.OrdinalIgnoreCase))
					continue;
				object[] methodAttributes = e.Method.GetCustomAttributes(true);
				List<PXEventSubscriberAttribute> added = methodAttributes.OfType<PXEventSubscriberAttribute>().ToList();
				PXMergeAttributesAttribute merge = methodAttributes.OfType<PXMergeAttributesAttribute>().FirstOrDefault();
				MergeMethod method = merge?.Method ?? MergeMethod.Replace;
				if (merge == null && added.Count == 0)
					method = MergeMethod.Append;
				switch (method)
				{
					case MergeMethod.Replace:
						result = added.ToList();
						break;
					case MergeMethod.Append:
						result = result.Concat(added).ToList();
						break;
					case MergeMethod.Merge:
						List<PXEventSubscriberAttribute> merged = new List<PXEventSubscriberAttribute>();
						foreach (PXEventSubscriberAttribute a in result)
							if (!added.Any(n => n.GetType() == a.GetType()))
								merged.Add(a);
						merged.AddRange(added);
						result = merged;
						break;
				}
				foreach (PXRemoveBaseAttributeAttribute remove in methodAttributes.OfType<PXRemoveBaseAttributeAttribute>())
					result = result.Where(a => added.Contains(a) || !remove.AttributeType.IsInstanceOfType(a)).ToList(); // the base's, not the handler's own
				foreach (PXCustomizeBaseAttributeAttribute customize in methodAttributes.OfType<PXCustomizeBaseAttributeAttribute>())
				{
					for (int i = 0; i < result.Count; i++)
					{
						if (!customize.AttributeType.IsInstanceOfType(result[i]))
							continue;
						PXEventSubscriberAttribute copy = result[i].Clone(PXAttributeLevel.Type);
						PropertyInfo p = copy.GetType().GetProperty(customize.PropertyName, InstanceAll);
						if (p != null && p.CanWrite)
							p.SetValue(copy, PXConvert.ChangeType(customize.Value, p.PropertyType));
						result[i] = copy;
					}
				}
			}
			return result;
		}

		// --- caches: parent-child links (PXParent) ---

		public static void CacheCreated(PXGraph graph, PXCache cache)
		{
			Type child = cache.GetItemType();
			if (child == typeof(AccessInfo))
			{
				cache.Current = PXAccessInfoHolder.Current;
				cache.NonPersistent = true;
				return;
			}
			foreach (string field in cache.Fields)
			{
				foreach (PXParentAttribute parent in cache.GetAttributes(field).OfType<PXParentAttribute>())
				{
					Type parentType = parent.ParentType;
					if (parentType == null)
						continue;
					Type selectParent = parent.SelectParent;
					graph._events.Add(parentType, null, PXEventKind.RowDeleted, (c, args) => DeleteChildren(graph, child, selectParent, ((PXRowDeletedEventArgs)args).Row), parent);
				}
			}
		}

		private static void DeleteChildren(PXGraph graph, Type child, Type selectParent, object parentRow)
		{
			if (parentRow == null)
				return;
			PXCache childCache = graph.Caches[child];
			BqlQuery q = PXViewEngine.Describe((BqlCommand)Activator.CreateInstance(selectParent));
			if (q.Table == null || !q.Table.IsInstanceOfType(parentRow))
				return;
			foreach (object row in childCache.MergedTable())
			{
				if (PXViewEngine.Matches(graph, q, parentRow, new[] { row }, null))
				{
					object located = childCache.Locate(row) ?? childCache.MergeSelected(row);
					if (located != null)
						childCache.Delete(located);
				}
			}
		}

		public static List<PXCache> OrderForPersist(List<PXCache> caches)
		{
			List<PXCache> result = new List<PXCache>();
			HashSet<PXCache> visiting = new HashSet<PXCache>();
			void Visit(PXCache c)
			{
				if (result.Contains(c) || !visiting.Add(c))
					return;
				foreach (string field in c.Fields)
					foreach (PXParentAttribute parent in c.GetAttributes(field).OfType<PXParentAttribute>())
						foreach (PXCache p in caches)
							if (p != c && parent.ParentType != null && parent.ParentType.IsAssignableFrom(p.GetItemType()))
								Visit(p);
				result.Add(c);
			}
			foreach (PXCache c in caches)
				Visit(c);
			return result;
		}
	}
}
