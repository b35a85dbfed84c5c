// Stand-in for Acumatica: the graph's event handler lists and the [PXOverride] chaining of graph methods.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace PX.Data
{
	internal sealed class PXEventRegistry
	{
		private sealed class Entry
		{
			public Type Table;
			public string Field;
			public PXEventKind Kind;
			public Action<PXCache, object> Simple;
			public Action<PXCache, object, Action<PXCache, object>> Chained;
			public object Source;
		}

		private readonly PXGraph _graph;
		private readonly List<Entry> _entries = new List<Entry>();

		public PXEventRegistry(PXGraph graph)
		{
			_graph = graph;
		}

		internal static bool IsBeforeEvent(PXEventKind kind)
		{
			switch (kind)
			{
				case PXEventKind.FieldDefaulting:
				case PXEventKind.FieldUpdating:
				case PXEventKind.FieldVerifying:
				case PXEventKind.ExceptionHandling:
				case PXEventKind.RowInserting:
				case PXEventKind.RowUpdating:
				case PXEventKind.RowDeleting:
				case PXEventKind.RowPersisting:
					return true;
				default:
					return false;
			}
		}

		private static bool AddsToFront(PXEventKind kind) => kind == PXEventKind.RowSelecting || IsBeforeEvent(kind);

		private void Insert(Entry e)
		{
			if (AddsToFront(e.Kind))
				_entries.Insert(0, e);
			else
				_entries.Add(e);
		}

		public void Add(Type table, string field, PXEventKind kind, Action<PXCache, object> handler, object source)
		{
			Insert(new Entry { Table = table, Field = field, Kind = kind, Simple = handler, Source = source });
		}

		public void AddChained(Type table, string field, PXEventKind kind, Action<PXCache, object, Action<PXCache, object>> handler, object source)
		{
			Insert(new Entry { Table = table, Field = field, Kind = kind, Chained = handler, Source = source });
		}

		public void Remove(Type table, string field, PXEventKind kind, object source)
		{
			_entries.RemoveAll(e => e.Table == table && e.Kind == kind && string.Equals(e.Field, field, StringComparison.OrdinalIgnoreCase) && Equals(e.Source, source));
		}

		public void Raise(PXCache cache, Type itemType, PXEventKind kind, string field, object args)
		{
			List<Entry> list = _entries.Where(e => e.Kind == kind && e.Table != null && e.Table.IsAssignableFrom(itemType) && string.Equals(e.Field, field, StringComparison.OrdinalIgnoreCase)).ToList();
			if (list.Count > 0)
				Invoke(list, 0, cache, args);
		}

		private static void Invoke(List<Entry> list, int index, PXCache cache, object args)
		{
			for (int i = index; i < list.Count; i++)
			{
				Entry e = list[i];
				if (e.Chained != null)
				{
					int next = i + 1;
					e.Chained(cache, args, (c, a) => Invoke(list, next, c, a));
					return;
				}
				e.Simple(cache, args);
			}
		}

		public static Action<PXCache, object> Wrap(Delegate d)
		{
			return (c, a) => PXReflection.Invoke(d.Method, d.Target, new[] { c, a });
		}
	}

	internal static class PXReflection
	{
		public static object Invoke(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
		}

		public static Delegate MakeDelegate(Type delegateType, Func<object[], object> body)
		{
			MethodInfo invoke = delegateType.GetMethod("Invoke");
			ParameterExpression[] ps = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
			Expression args = Expression.NewArrayInit(typeof(object), ps.Select(p => (Expression)Expression.Convert(p, typeof(object))));
			Expression call = Expression.Invoke(Expression.Constant(body), args);
			Expression result;
			if (invoke.ReturnType == typeof(void))
				result = call;
			else
				result = Expression.Convert(call, invoke.ReturnType);
			return Expression.Lambda(delegateType, result, ps).Compile();
		}
	}

	internal static class PXOverrideInvoker
	{
		[ThreadStatic]
		private static HashSet<string> _running;

		public static object Invoke(PXGraph graph, string methodName, object[] args, Func<object[], object> baseImpl)
		{
			if (graph == null || methodName == null)
				return baseImpl(args);
			string key = System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(graph) + ":" + methodName;
			if (_running == null)
				_running = new HashSet<string>();
			if (_running.Contains(key))
				return baseImpl(args);
			Func<object[], object> chain = baseImpl;
			foreach (PXGraphExtension ext in graph._extensions)
			{
				foreach (MethodInfo m in ext.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (m.Name != methodName || !m.GetCustomAttributes(typeof(PXOverrideAttribute), true).Any())
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == args.Length + 1 && typeof(Delegate).IsAssignableFrom(ps[ps.Length - 1].ParameterType) && Matches(ps, args))
					{
						Func<object[], object> previous = chain;
						PXGraphExtension target = ext;
						MethodInfo method = m;
						Type delegateType = ps[ps.Length - 1].ParameterType;
						chain = a =>
						{
							Delegate baseDelegate = delegateType == typeof(Delegate) || delegateType == typeof(MulticastDelegate)
								? (Delegate)(Func<object[], object>)(x => previous(x))
								: PXReflection.MakeDelegate(delegateType, previous);
							return PXReflection.Invoke(method, target, a.Concat(new object[] { baseDelegate }).ToArray());
						};
					}
					else if (ps.Length == args.Length && Matches(ps, args))
					{
						PXGraphExtension target = ext;
						MethodInfo method = m;
						chain = a => PXReflection.Invoke(method, target, a);
					}
				}
			}
			if (ReferenceEquals(chain, baseImpl))
				return baseImpl(args);
			_running.Add(key);
			try
			{
				return chain(args);
			}
			finally
			{
				_running.Remove(key);
			}
		}

		private static bool Matches(ParameterInfo[] ps, object[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] != null && !ps[i].ParameterType.IsInstanceOfType(args[i]))
					return false;
			}
			return true;
		}
	}
}
