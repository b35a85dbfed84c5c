// Stand-in for Acumatica: runs a BQL command in memory (joins, where, order, aggregates) over the graph's caches and tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	internal static class PXViewEngine
	{
		public static BqlQuery Describe(BqlCommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));
			return command.GetQuery();
		}

		public static Type MainTable(BqlCommand command) => Describe(command).Table;

		public static Type[] Tables(BqlCommand command) => Describe(command).Tables;

		public static List<object> Run(PXView view, BqlCommand command, object[] currents, object[] parameters)
		{
			BqlQuery q = Describe(command);
			return Run(view.Graph, q, currents, parameters, view.IsReadOnly);
		}

		public static List<object> Run(PXGraph graph, BqlQuery q, object[] currents, object[] parameters, bool readOnly)
		{
			ViewContext ctx = new ViewContext(graph, currents, parameters);
			Type[] tables = q.Tables;
			List<object[]> tuples = new List<object[]>();
			foreach (object row in Source(graph, q.Table, readOnly))
			{
				object[] t = new object[tables.Length];
				t[0] = row;
				tuples.Add(t);
			}
			for (int j = 0; j < q.Joins.Count; j++)
			{
				BqlJoinInfo join = q.Joins[j];
				int idx = j + 1;
				List<object> right = Source(graph, join.Table, readOnly);
				List<object[]> next = new List<object[]>();
				foreach (object[] t in tuples)
				{
					bool matched = false;
					foreach (object r in right)
					{
						object[] candidate = (object[])t.Clone();
						candidate[idx] = r;
						ctx.Tables = tables;
						ctx.Tuple = candidate;
						if (join.On == null || join.On.Verify(ctx))
						{
							next.Add(candidate);
							matched = true;
						}
					}
					if (!matched && join.Kind == BqlJoinKind.Left)
					{
						object[] candidate = (object[])t.Clone();
						candidate[idx] = null;
						next.Add(candidate);
					}
				}
				tuples = next;
			}
			if (q.Where != null)
			{
				List<object[]> filtered = new List<object[]>();
				foreach (object[] t in tuples)
				{
					ctx.Tables = tables;
					ctx.Tuple = t;
					if (q.Where.Verify(ctx))
						filtered.Add(t);
				}
				tuples = filtered;
			}
			if (q.Aggregates.Count > 0)
				tuples = Aggregate(q, tables, tuples);
			if (q.OrderBy.Count > 0)
				tuples = Order(q, tables, tuples, ctx);
			else
				tuples = OrderByKeys(graph, tables, tuples);
			List<object> result = new List<object>();
			foreach (object[] t in tuples)
			{
				object[] items = new object[t.Length];
				for (int i = 0; i < t.Length; i++)
				{
					object item = t[i];
					if (item == null)
						item = Activator.CreateInstance(tables[i]);
					else if (graph != null)
					{
						PXCache c = graph.Caches[tables[i]];
						if (!readOnly)
							item = MergeRow(c, item) ?? item;
						else if (!c.IsCachedItem(item))
							c.RaiseRowSelecting(item, true);
					}
					items[i] = item;
				}
				result.Add(PXResult.Create(tables, items));
			}
			return result;
		}

		private static object MergeRow(PXCache cache, object item) => cache.MergeSelected(item);

		public static bool Matches(PXGraph graph, BqlQuery q, object mainRow, object[] currents, object[] parameters)
		{
			ViewContext ctx = new ViewContext(graph, currents, parameters);
			ctx.Tables = new[] { q.Table };
			ctx.Tuple = new[] { mainRow };
			return q.Where == null || q.Where.Verify(ctx);
		}

		public static object MergeIntoCache(PXGraph graph, object row)
		{
			if (row is PXResult res)
			{
				object[] items = res.Items;
				if (items.Length > 0 && items[0] != null && PXDacInfo.IsDac(items[0].GetType()))
				{
					object merged = MergeRow(graph.Caches[items[0].GetType()], items[0]);
					if (merged != null)
						items[0] = merged;
				}
				return res;
			}
			if (PXDacInfo.IsDac(row.GetType()))
				return MergeRow(graph.Caches[row.GetType()], row) ?? row;
			return row;
		}

		private static List<object> Source(PXGraph graph, Type table, bool readOnly)
		{
			if (graph == null || readOnly && !graph.Caches.ContainsKey(table))
				return PXDatabase.ReadAll(table);
			return graph.Caches[table].MergedTable();
		}

		private static List<object[]> Order(BqlQuery q, Type[] tables, List<object[]> tuples, ViewContext ctx)
		{
			IOrderedEnumerable<object[]> ordered = null;
			foreach (BqlSortInfo s in q.OrderBy)
			{
				Func<object[], object> key = t =>
				{
					ctx.Tables = tables;
					ctx.Tuple = t;
					return ctx.GetFieldValue(s.Field);
				};
				if (ordered == null)
					ordered = s.Descending ? tuples.OrderByDescending(key, PXSortComparer.Instance) : tuples.OrderBy(key, PXSortComparer.Instance);
				else
					ordered = s.Descending ? ordered.ThenByDescending(key, PXSortComparer.Instance) : ordered.ThenBy(key, PXSortComparer.Instance);
			}
			return ordered.ToList();
		}

		private static List<object[]> OrderByKeys(PXGraph graph, Type[] tables, List<object[]> tuples)
		{
			if (graph == null || tuples.Count < 2)
				return tuples;
			List<string> keys = graph.Caches[tables[0]].Keys;
			if (keys.Count == 0)
				return tuples;
			IOrderedEnumerable<object[]> ordered = null;
			foreach (string k in keys)
			{
				Func<object[], object> key = t => PXRowExtensions.GetValue(t[0], k);
				ordered = ordered == null ? tuples.OrderBy(key, PXSortComparer.Instance) : ordered.ThenBy(key, PXSortComparer.Instance);
			}
			return ordered.ToList();
		}

		private static List<object[]> Aggregate(BqlQuery q, Type[] tables, List<object[]> tuples)
		{
			List<BqlAggregateInfo> groups = q.Aggregates.Where(a => a.Kind == BqlAggregateKind.GroupBy).ToList();
			Dictionary<string, List<object[]>> byKey = new Dictionary<string, List<object[]>>();
			List<string> order = new List<string>();
			foreach (object[] t in tuples)
			{
				string key = string.Join("\u0001", groups.Select(g => Convert.ToString(ValueOf(tables, t, g.Field))));
				if (!byKey.TryGetValue(key, out List<object[]> list))
				{
					list = new List<object[]>();
					byKey[key] = list;
					order.Add(key);
				}
				list.Add(t);
			}
			List<object[]> result = new List<object[]>();
			foreach (string key in order)
			{
				List<object[]> list = byKey[key];
				object[] first = list[0];
				object[] agg = new object[first.Length];
				for (int i = 0; i < first.Length; i++)
					agg[i] = first[i] == null ? null : PXRowExtensions.Copy(first[i]);
				foreach (BqlAggregateInfo a in q.Aggregates)
				{
					if (a.Field == null || a.Kind == BqlAggregateKind.GroupBy)
						continue;
					int ti = Array.IndexOf(tables, PXDacInfo.DacOfField(a.Field));
					if (ti < 0)
						ti = Array.FindIndex(tables, t => PXDacInfo.DacOfField(a.Field).IsAssignableFrom(t));
					if (ti < 0 || agg[ti] == null)
						continue;
					List<object> values = list.Select(t => ValueOf(tables, t, a.Field)).Where(v => v != null).ToList();
					object value = null;
					switch (a.Kind)
					{
						case BqlAggregateKind.Sum:
							value = values.Count == 0 ? (object)null : values.Sum(v => Convert.ToDecimal(v));
							break;
						case BqlAggregateKind.Avg:
							value = values.Count == 0 ? (object)null : values.Average(v => Convert.ToDecimal(v));
							break;
						case BqlAggregateKind.Max:
							value = values.OrderBy(v => v, PXSortComparer.Instance).LastOrDefault();
							break;
						case BqlAggregateKind.Min:
							value = values.OrderBy(v => v, PXSortComparer.Instance).FirstOrDefault();
							break;
					}
					PXRowExtensions.SetValue(agg[ti], a.Field.Name, value);
				}
				result.Add(agg);
			}
			return result;
		}

		private static object ValueOf(Type[] tables, object[] tuple, Type field)
		{
			Type dac = PXDacInfo.DacOfField(field);
			for (int i = 0; i < tables.Length; i++)
			{
				if (tuple[i] != null && (tables[i] == dac || dac.IsAssignableFrom(tables[i])))
					return PXRowExtensions.GetValue(tuple[i], field.Name);
			}
			return null;
		}

		private sealed class ViewContext : BqlContext
		{
			private readonly PXGraph _graph;
			private readonly object[] _currents;
			private readonly object[] _parameters;

			public ViewContext(PXGraph graph, object[] currents, object[] parameters)
			{
				_graph = graph;
				_currents = currents;
				_parameters = parameters;
			}

			public Type[] Tables;
			public object[] Tuple;

			public override object GetRow(Type table)
			{
				if (Tables == null)
					return null;
				for (int i = 0; i < Tables.Length; i++)
					if (Tables[i] == table)
						return Tuple[i];
				for (int i = 0; i < Tables.Length; i++)
					if (table.IsAssignableFrom(Tables[i]) || Tables[i].IsAssignableFrom(table))
						return Tuple[i];
				return null;
			}

			public override object ReadField(object row, Type field)
			{
				return PXRowExtensions.GetValue(row, field.Name);
			}

			public override bool TryGetParameter(int index, out object value)
			{
				if (_parameters != null && index < _parameters.Length)
				{
					value = _parameters[index];
					return true;
				}
				value = null;
				return false;
			}

			public override object GetCurrentValue(Type field, bool withDefault)
			{
				Type dac = PXDacInfo.DacOfField(field);
				if (_currents != null)
				{
					foreach (object c in _currents)
						if (c != null && dac.IsInstanceOfType(c))
							return PXRowExtensions.GetValue(c, field.Name);
				}
				if (_graph == null)
					return null;
				PXCache cache = _graph.Caches[dac];
				object current = cache.Current;
				if (current != null)
					return cache.GetValue(current, field.Name);
				if (!withDefault)
					return null;
				try
				{
					cache.RaiseFieldDefaulting(field.Name, null, out object def);
					return def;
				}
				catch (NullReferenceException)
				{
					return null;
				}
			}
		}
	}

	internal sealed class PXSortComparer : IComparer<object>
	{
		public static readonly PXSortComparer Instance = new PXSortComparer();

		public int Compare(object x, object y)
		{
			if (x == null || y == null)
				return x == null ? (y == null ? 0 : -1) : 1;
			if (PXValueComparer.IsNumeric(x) && PXValueComparer.IsNumeric(y))
				return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
			if (x is string sx && y is string sy)
				return string.Compare(sx, sy, StringComparison.OrdinalIgnoreCase);
			if (x is IComparable cx && x.GetType() == y.GetType())
				return cx.CompareTo(y);
			return string.Compare(x.ToString(), y.ToString(), StringComparison.Ordinal);
		}
	}
}
