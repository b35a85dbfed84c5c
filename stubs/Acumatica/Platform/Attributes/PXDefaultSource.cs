// Stand-in for Acumatica: helper of the default attributes (reads a default's source value; checks a field is not empty on persist).
using System;
using System.Linq;

namespace PX.Data
{
	internal static class PXDefaultSource
	{
		internal static Type GetTable(Type field)
		{
			return PXDacInfo.DacOfField(field);
		}

		internal static object GetValue(PXCache sender, object row, Type source)
		{
			if (typeof(IBqlField).IsAssignableFrom(source))
			{
				Type table = GetTable(source);
				if (row != null && table != null && table.IsInstanceOfType(row))
				{
					return sender.GetValue(row, source.Name);
				}
				return GetCurrentValue(sender.Graph, source);
			}
			if (typeof(BqlCommand).IsAssignableFrom(source))
			{
				return Search(sender.Graph, row, source);
			}
			if (typeof(IBqlValueNode).IsAssignableFrom(source))
			{
				IBqlValueNode node = (IBqlValueNode)Activator.CreateInstance(source);
				node.Build(new BqlBuilder());
				return node.GetValue(new DefaultContext(sender.Graph, row));
			}
			throw new NotSupportedException("The default source " + source.FullName + " is not supported.");
		}

		internal static object Search(PXGraph graph, object row, Type search)
		{
			BqlCommand command = (BqlCommand)Activator.CreateInstance(search);
			Type field = command.GetQuery().SearchField;
			if (field == null)
			{
				throw new NotSupportedException("The default source " + search.FullName + " is not a search.");
			}
			PXView view = new PXView(graph, true, command);
			object result = view.SelectSingleBound(row == null ? null : new object[] { row });
			if (result == null)
			{
				return null;
			}
			Type table = GetTable(field);
			object item = result is PXResult tuple ? tuple[table] : result;
			return item == null ? null : graph.Caches[table].GetValue(item, field.Name);
		}

		internal static object GetCurrentValue(PXGraph graph, Type field)
		{
			PXCache cache = graph.Caches[GetTable(field)];
			object current = cache.Current;
			return current == null ? null : cache.GetValue(current, field.Name);
		}

		internal static void CheckNotEmpty(PXCache sender, object row, string fieldName, PXPersistingCheck check)
		{
			object value = sender.GetValue(row, fieldName);
			bool empty = value == null || (check == PXPersistingCheck.NullOrBlank && value is string text && text.Trim().Length == 0);
			if (!empty)
			{
				return;
			}
			string displayName = sender.GetAttributes(row, fieldName).OfType<PXUIFieldAttribute>().Select(a => a.DisplayName).FirstOrDefault() ?? fieldName;
			string message = string.Format("'{0}' cannot be empty.", displayName);
			if (sender.RaiseExceptionHandling(fieldName, row, null, new PXSetPropertyException(message, PXErrorLevel.Error)))
			{
				throw new PXRowPersistingException(fieldName, null, message);
			}
		}

		private sealed class DefaultContext : BqlContext
		{
			private readonly PXGraph _graph;
			private readonly object _row;

			public DefaultContext(PXGraph graph, object row)
			{
				_graph = graph;
				_row = row;
			}

			public override object GetRow(Type table)
			{
				return null;
			}

			public override bool TryGetParameter(int index, out object value)
			{
				value = null;
				return false;
			}

			public override object GetCurrentValue(Type field, bool withDefault)
			{
				Type dac = GetTable(field);
				PXCache cache = _graph.Caches[dac];
				if (_row != null && dac.IsInstanceOfType(_row))
				{
					return cache.GetValue(_row, field.Name);
				}
				object current = cache.Current;
				if (current != null)
				{
					return cache.GetValue(current, field.Name);
				}
				if (!withDefault)
				{
					return null;
				}
				cache.RaiseFieldDefaulting(field.Name, null, out object value);
				return value;
			}
		}
	}
}
