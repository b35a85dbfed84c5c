// Stand-in for Acumatica: helpers of the attributes that build and read BQL types at run time (key selects, parent relations).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	internal static class AttributeBql
	{
		internal static BqlCommand SelectWhereEqual(Type table, Type[] fields)
		{
			Type where = null;
			for (int i = fields.Length - 1; i >= 0; i--)
			{
				Type comparison = typeof(Equal<>).MakeGenericType(typeof(Required<>).MakeGenericType(fields[i]));
				if (i == 0)
				{
					where = where == null
						? typeof(Where<,>).MakeGenericType(fields[i], comparison)
						: typeof(Where<,,>).MakeGenericType(fields[i], comparison, where);
				}
				else
				{
					where = where == null
						? typeof(And<,>).MakeGenericType(fields[i], comparison)
						: typeof(And<,,>).MakeGenericType(fields[i], comparison, where);
				}
			}
			Type select = where == null ? typeof(Select<>).MakeGenericType(table) : typeof(Select<,>).MakeGenericType(table, where);
			return (BqlCommand)Activator.CreateInstance(select);
		}

		internal static List<KeyValuePair<Type, Type>> ParentFieldPairs(Type selectParent)
		{
			if (!selectParent.IsGenericType || selectParent.GetGenericTypeDefinition() != typeof(Select<,>))
			{
				throw new NotSupportedException("The parent select " + selectParent.FullName + " is not supported.");
			}
			List<KeyValuePair<Type, Type>> pairs = new List<KeyValuePair<Type, Type>>();
			CollectPairs(selectParent.GetGenericArguments()[1], pairs, selectParent);
			return pairs;
		}

		private static void CollectPairs(Type node, List<KeyValuePair<Type, Type>> pairs, Type selectParent)
		{
			Type definition = node.IsGenericType ? node.GetGenericTypeDefinition() : null;
			if (definition != typeof(Where<,>) && definition != typeof(Where<,,>) && definition != typeof(And<,>) && definition != typeof(And<,,>))
			{
				throw new NotSupportedException("The parent select " + selectParent.FullName + " is not supported.");
			}
			Type[] arguments = node.GetGenericArguments();
			Type comparison = arguments[1];
			if (!comparison.IsGenericType || comparison.GetGenericTypeDefinition() != typeof(Equal<>))
			{
				throw new NotSupportedException("The parent select " + selectParent.FullName + " is not supported.");
			}
			Type value = comparison.GetGenericArguments()[0];
			Type childField = null;
			if (value.IsGenericType && (value.GetGenericTypeDefinition() == typeof(Current<>) || value.GetGenericTypeDefinition() == typeof(Current2<>) || value.Name == "FromCurrent"))
			{
				childField = value.GetGenericArguments()[0];
			}
			if (childField == null || !typeof(IBqlField).IsAssignableFrom(arguments[0]))
			{
				throw new NotSupportedException("The parent select " + selectParent.FullName + " is not supported.");
			}
			pairs.Add(new KeyValuePair<Type, Type>(arguments[0], childField));
			if (arguments.Length == 3)
			{
				CollectPairs(arguments[2], pairs, selectParent);
			}
		}

		internal static object Item(object result, Type table)
		{
			return result is PXResult tuple ? tuple[table] : result;
		}

		internal static object Scalar(PXGraph graph, object outerRow, Type search)
		{
			BqlCommand command = (BqlCommand)Activator.CreateInstance(search);
			BqlQuery query = command.GetQuery();
			if (query.SearchField == null || query.Joins.Count > 0 || query.Aggregates.Count > 0 || query.OrderBy.Count > 0)
			{
				throw new NotSupportedException("The scalar search " + search.FullName + " is not supported.");
			}
			BqlCommand all = (BqlCommand)Activator.CreateInstance(typeof(Select<>).MakeGenericType(query.Table));
			List<object> rows = new PXView(graph, true, all).SelectMulti().Select(result => Item(result, query.Table)).Where(row => row != null).ToList();
			PXCache cache = graph.Caches[query.Table];
			foreach (object row in rows)
			{
				if (query.Where == null || query.Where.Verify(new RowContext(graph, outerRow, query.Table, row)))
				{
					return cache.GetValue(row, query.SearchField.Name);
				}
			}
			return null;
		}

		internal static bool Verify(PXCache cache, object row, Type condition)
		{
			IBqlConditionNode node = new BqlBuilder().Condition(condition);
			return node.Verify(new RowContext(cache.Graph, row));
		}

		private sealed class RowContext : BqlContext
		{
			private readonly PXGraph _graph;
			private readonly object _row;
			private readonly Type _table;
			private readonly object _tableRow;

			public RowContext(PXGraph graph, object row, Type table = null, object tableRow = null)
			{
				_graph = graph;
				_row = row;
				_table = table;
				_tableRow = tableRow;
			}

			public override object GetRow(Type table)
			{
				if (_table != null && (table.IsAssignableFrom(_table) || _table.IsAssignableFrom(table)))
				{
					return _tableRow;
				}
				return table.IsInstanceOfType(_row) ? _row : null;
			}

			public override object ReadField(object row, Type field) => _table == null ? PXRowExtensions.GetValue(row, field.Name) : base.ReadField(row, field);

			public override bool TryGetParameter(int index, out object value)
			{
				value = null;
				return false;
			}

			public override object GetCurrentValue(Type field, bool withDefault)
			{
				Type dac = PXDacInfo.DacOfField(field);
				if (dac.IsInstanceOfType(_row))
				{
					return _graph.Caches[dac].GetValue(_row, field.Name);
				}
				PXCache cache = _graph.Caches[dac];
				return cache.Current == null ? null : cache.GetValue(cache.Current, field.Name);
			}
		}
	}
}
