// Stand-in for Acumatica: PXSelectorAttribute, PXDimensionSelectorAttribute and PXRestrictorAttribute (lookups of a field's allowed rows).
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXSelectorAttribute : PXEventSubscriberAttribute, IPXFieldSelectingSubscriber, IPXFieldUpdatingSubscriber, IPXFieldVerifyingSubscriber
	{
		protected Type _Type;

		public PXSelectorAttribute(Type type)
			: this(type, new Type[0])
		{
		}

		public PXSelectorAttribute(Type type, params Type[] fieldList)
		{
			_Type = type ?? throw new ArgumentNullException(nameof(type));
		}

		public Type Type
		{
			get { return _Type; }
		}

		public Type SubstituteKey { get; set; }

		public Type DescriptionField { get; set; }

		public PXSelectorMode SelectorMode { get; set; }

		public bool Filterable { get; set; }

		public bool CacheGlobal { get; set; }

		public Type SearchField
		{
			get { return PXSubstitution.SearchField(_Type); }
		}

		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
		{
			if (SubstituteKey != null)
			{
				PXSubstitution.ToSubstitute(sender, e, SearchField, SubstituteKey);
			}
		}

		public virtual void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e)
		{
			if (SubstituteKey != null)
			{
				PXSubstitution.FromSubstitute(sender, e, SearchField, SubstituteKey, _FieldName);
			}
		}

		public virtual void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
		{
			PXSubstitution.Verify(sender, e, _Type, SearchField, _FieldName);
		}
	}

	public class PXDimensionSelectorAttribute : PXEventSubscriberAttribute, IPXFieldSelectingSubscriber, IPXFieldUpdatingSubscriber, IPXFieldVerifyingSubscriber
	{
		protected Type _Type;
		protected Type _SubstituteKey;

		public PXDimensionSelectorAttribute(string dimension, Type type, Type substituteKey)
		{
			_Type = type;
			_SubstituteKey = substituteKey;
		}

		public Type Type
		{
			get { return _Type; }
		}

		public Type SubstituteKey
		{
			get { return _SubstituteKey; }
		}

		public Type DescriptionField { get; set; }

		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
		{
			if (_SubstituteKey != null)
			{
				PXSubstitution.ToSubstitute(sender, e, PXSubstitution.SearchField(_Type), _SubstituteKey);
			}
		}

		public virtual void FieldUpdating(PXCache sender, PXFieldUpdatingEventArgs e)
		{
			if (_SubstituteKey != null)
			{
				PXSubstitution.FromSubstitute(sender, e, PXSubstitution.SearchField(_Type), _SubstituteKey, _FieldName);
			}
		}

		public virtual void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
		{
			PXSubstitution.Verify(sender, e, _Type, PXSubstitution.SearchField(_Type), _FieldName);
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = true)]
	public class PXRestrictorAttribute : PXEventSubscriberAttribute, IPXFieldVerifyingSubscriber
	{
		protected Type _Where;
		protected string _Message;
		protected Type[] _MessageArgs;

		public PXRestrictorAttribute(Type where, string message, params Type[] pars)
		{
			_Where = where;
			_Message = message;
			_MessageArgs = pars ?? new Type[0];
		}

		public Type Where
		{
			get { return _Where; }
		}

		public string Message
		{
			get { return _Message; }
		}

		public virtual void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
		{
			if (e.NewValue == null || e.Row == null)
			{
				return;
			}
			List<PXEventSubscriberAttribute> attributes = sender.GetAttributes(_FieldName);
			PXSelectorAttribute selector = attributes.OfType<PXSelectorAttribute>().FirstOrDefault();
			PXDimensionSelectorAttribute dimension = attributes.OfType<PXDimensionSelectorAttribute>().FirstOrDefault();
			Type type = selector?.Type ?? dimension?.Type;
			if (type == null)
			{
				throw new PXException("The field {0} has no selector to restrict.", _FieldName);
			}
			Type searchField = PXSubstitution.SearchField(type);
			BqlCommand search = typeof(IBqlField).IsAssignableFrom(type)
				? AttributeBql.SelectWhereEqual(PXDacInfo.DacOfField(searchField), new Type[0])
				: (BqlCommand)Activator.CreateInstance(type);
			object unrestricted = PXSubstitution.FindResult(sender.Graph, new PXView(sender.Graph, true, search), e.Row, searchField, e.NewValue);
			if (unrestricted == null)
			{
				return;
			}
			if (PXSubstitution.FindResult(sender.Graph, new PXView(sender.Graph, true, search.WhereAnd(_Where)), e.Row, searchField, e.NewValue) != null)
			{
				return;
			}
			object[] args = _MessageArgs
				.Select(field =>
				{
					Type table = PXDacInfo.DacOfField(field);
					object item = AttributeBql.Item(unrestricted, table);
					return item == null ? null : sender.Graph.Caches[table].GetValue(item, field.Name);
				})
				.ToArray();
			throw new PXSetPropertyException(_Message, args);
		}
	}
}

namespace PX.Data
{
	internal static class PXSubstitution
	{
		internal static Type SearchField(Type type)
		{
			if (typeof(IBqlField).IsAssignableFrom(type))
			{
				return type;
			}
			if (typeof(BqlCommand).IsAssignableFrom(type))
			{
				Type field = ((BqlCommand)Activator.CreateInstance(type)).GetQuery().SearchField;
				if (field != null)
				{
					return field;
				}
			}
			throw new NotSupportedException("The selector type " + type.FullName + " is not supported.");
		}

		private static object Find(PXGraph graph, Type field, object value)
		{
			Type table = PXDacInfo.DacOfField(field);
			BqlCommand select = AttributeBql.SelectWhereEqual(table, new[] { field });
			object result = new PXView(graph, true, select).SelectSingle(value);
			return result == null ? null : AttributeBql.Item(result, table);
		}

		internal static void ToSubstitute(PXCache sender, PXFieldSelectingEventArgs e, Type searchField, Type substituteKey)
		{
			PXFieldState state = e.ReturnValue as PXFieldState;
			object value = state != null ? state.Value : e.ReturnValue;
			if (value == null || e.Row == null)
			{
				return;
			}
			object row = Find(sender.Graph, searchField, value);
			if (row == null)
			{
				return;
			}
			object substitute = sender.Graph.Caches[PXDacInfo.DacOfField(substituteKey)].GetValue(row, substituteKey.Name);
			if (state != null)
			{
				state.Value = substitute;
			}
			else
			{
				e.ReturnValue = substitute;
			}
		}

		internal static void Verify(PXCache sender, PXFieldVerifyingEventArgs e, Type type, Type searchField, string fieldName)
		{
			if (e.NewValue == null || e.Row == null)
			{
				return;
			}
			Type table = PXDacInfo.DacOfField(searchField);
			if (table.IsAssignableFrom(sender.GetItemType()) && (sender.Keys.Contains(fieldName, StringComparer.OrdinalIgnoreCase) || string.Equals(searchField.Name, fieldName, StringComparison.OrdinalIgnoreCase)))
			{
				return;
			}
			BqlCommand search = typeof(IBqlField).IsAssignableFrom(type)
				? AttributeBql.SelectWhereEqual(table, new Type[0])
				: (BqlCommand)Activator.CreateInstance(type);
			bool found = Found(sender.Graph, new PXView(sender.Graph, true, search), e.Row, searchField, e.NewValue);
			if (!found)
			{
				string displayName = sender.GetAttributes(e.Row, fieldName).OfType<PXUIFieldAttribute>().Select(a => a.DisplayName).FirstOrDefault() ?? fieldName;
				throw new PXSetPropertyException("'{0}' cannot be found in the system.", displayName);
			}
		}

		private static bool Found(PXGraph graph, PXView view, object row, Type searchField, object value)
		{
			return FindResult(graph, view, row, searchField, value) != null;
		}

		internal static object FindResult(PXGraph graph, PXView view, object row, Type searchField, object value)
		{
			Type table = PXDacInfo.DacOfField(searchField);
			PXCache cache = graph.Caches[table];
			foreach (object result in view.SelectMultiBound(new[] { row }))
			{
				object item = AttributeBql.Item(result, table);
				if (item != null && BqlValues.AreEqual(cache.GetValue(item, searchField.Name), value))
				{
					return result;
				}
			}
			return null;
		}

		internal static void FromSubstitute(PXCache sender, PXFieldUpdatingEventArgs e, Type searchField, Type substituteKey, string fieldName)
		{
			if (!(e.NewValue is string key) || searchField == substituteKey)
			{
				return;
			}
			object row = Find(sender.Graph, substituteKey, key);
			if (row == null)
			{
				if (BqlFieldInfo.GetProperty(searchField)?.PropertyType == typeof(string) && Find(sender.Graph, searchField, key) != null)
				{
					return;
				}
				string displayName = sender.GetAttributes(e.Row, fieldName).OfType<PXUIFieldAttribute>().Select(a => a.DisplayName).FirstOrDefault() ?? fieldName;
				throw new PXSetPropertyException("'{0}' cannot be found in the system.", displayName);
			}
			e.NewValue = sender.Graph.Caches[PXDacInfo.DacOfField(searchField)].GetValue(row, searchField.Name);
		}
	}
}
