// Stand-in for Acumatica: PXParentAttribute, PXFormulaAttribute, PXUIEnabledAttribute and PXUIVisibleAttribute.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXParentAttribute : PXEventSubscriberAttribute
	{
		protected Type _SelectParent;

		public PXParentAttribute(Type selectParent)
		{
			_SelectParent = selectParent ?? throw new ArgumentNullException(nameof(selectParent));
		}

		public Type SelectParent
		{
			get { return _SelectParent; }
		}

		public Type ParentType
		{
			get
			{
				return _SelectParent.IsGenericType ? _SelectParent.GetGenericArguments()[0] : null;
			}
		}

		public override void CacheAttached(PXCache sender)
		{
			base.CacheAttached(sender);
			if (sender.Graph != null && ParentType != null)
			{
				sender.Graph.RowDeleted.AddHandler(ParentType, (PXRowDeleted)((cache, e) => DeleteChildren(sender, e.Row)));
			}
		}

		public virtual List<object> SelectChildren(PXCache childCache, object parent)
		{
			List<KeyValuePair<Type, Type>> pairs = AttributeBql.ParentFieldPairs(_SelectParent);
			PXCache parentCache = childCache.Graph.Caches[ParentType];
			object[] values = pairs.Select(pair => parentCache.GetValue(parent, pair.Key.Name)).ToArray();
			if (values.Any(value => value == null))
			{
				return new List<object>();
			}
			BqlCommand select = AttributeBql.SelectWhereEqual(childCache.GetItemType(), pairs.Select(pair => pair.Value).ToArray());
			return new PXView(childCache.Graph, false, select).SelectMulti(values)
				.Select(result => AttributeBql.Item(result, childCache.GetItemType()))
				.Where(row => row != null)
				.ToList();
		}

		public virtual void DeleteChildren(PXCache childCache, object parent)
		{
			foreach (object child in SelectChildren(childCache, parent))
			{
				childCache.Delete(child);
			}
		}
	}

	public class PXFormulaAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowSelectingSubscriber
	{
		protected Type _Formula;

		public PXFormulaAttribute(Type formula)
		{
			_Formula = formula;
		}

		public Type Formula
		{
			get { return _Formula; }
		}

		protected bool IsDefault
		{
			get { return _Formula != null && _Formula.IsGenericType && _Formula.GetGenericTypeDefinition() == typeof(Default<>); }
		}

		protected bool IsSelector
		{
			get { return _Formula != null && _Formula.IsGenericType && _Formula.GetGenericTypeDefinition() == typeof(Selector<,>); }
		}

		protected bool IsField
		{
			get { return _Formula != null && typeof(IBqlField).IsAssignableFrom(_Formula); }
		}

		protected Type[] Dependencies
		{
			get
			{
				if (IsDefault || IsSelector)
				{
					return new[] { _Formula.GetGenericArguments()[0] };
				}
				if (IsField)
				{
					return new[] { _Formula };
				}
				return new Type[0];
			}
		}

		public override void CacheAttached(PXCache sender)
		{
			base.CacheAttached(sender);
			if (sender.Graph == null)
			{
				return;
			}
			foreach (Type dependency in Dependencies)
			{
				sender.Graph.FieldUpdated.AddHandler(sender.GetItemType(), dependency.Name, (PXFieldUpdated)((cache, e) => Recalculate(cache, e.Row)));
			}
		}

		public virtual void Recalculate(PXCache sender, object row)
		{
			if (row == null)
			{
				return;
			}
			if (IsDefault)
			{
				sender.SetDefaultExt(row, _FieldName);
				return;
			}
			sender.SetValueExt(row, _FieldName, Calculate(sender, row));
		}

		public virtual object Calculate(PXCache sender, object row)
		{
			if (IsField)
			{
				return sender.GetValue(row, _Formula.Name);
			}
			if (IsSelector)
			{
				Type[] arguments = _Formula.GetGenericArguments();
				return SelectorValue(sender, row, arguments[0], arguments[1]);
			}
			throw new NotSupportedException("The formula " + _Formula.FullName + " is not supported.");
		}

		protected static object SelectorValue(PXCache sender, object row, Type keyField, Type foreignField)
		{
			object key = sender.GetValue(row, keyField.Name);
			if (key == null)
			{
				return null;
			}
			PXSelectorAttribute selector = sender.GetAttributes(keyField.Name).OfType<PXSelectorAttribute>().FirstOrDefault();
			if (selector == null)
			{
				throw new PXException("The field {0} has no selector.", keyField.Name);
			}
			Type searchField = selector.SearchField;
			Type searchTable = PXDacInfo.DacOfField(searchField);
			Type foreignTable = PXDacInfo.DacOfField(foreignField);
			BqlCommand search = typeof(IBqlField).IsAssignableFrom(selector.Type)
				? (BqlCommand)Activator.CreateInstance(typeof(Select<>).MakeGenericType(searchTable))
				: (BqlCommand)Activator.CreateInstance(selector.Type);
			PXCache searchCache = sender.Graph.Caches[searchTable];
			foreach (object result in new PXView(sender.Graph, true, search).SelectMultiBound(new[] { row }))
			{
				object item = AttributeBql.Item(result, searchTable);
				if (item != null && BqlValues.AreEqual(searchCache.GetValue(item, searchField.Name), key))
				{
					object foreign = AttributeBql.Item(result, foreignTable) ?? (foreignTable.IsInstanceOfType(item) ? item : null);
					return foreign == null ? null : sender.Graph.Caches[foreignTable].GetValue(foreign, foreignField.Name);
				}
			}
			return null;
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			if (e.Row == null || IsDefault || !(IsField || IsSelector))
			{
				return;
			}
			object value = Calculate(sender, e.Row);
			if (value != null)
			{
				e.NewValue = value;
			}
		}

		public virtual void RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
		{
			if (e.Row == null || IsDefault || !(IsField || IsSelector))
			{
				return;
			}
			List<PXEventSubscriberAttribute> attributes = sender.GetAttributes(_FieldName);
			if (attributes.Any(a => a is PXDBFieldAttribute || a is PXDBScalarAttribute))
			{
				return;
			}
			sender.SetValue(e.Row, _FieldName, Calculate(sender, e.Row));
		}
	}

	public class PXUIEnabledAttribute : PXEventSubscriberAttribute, IPXRowSelectedSubscriber
	{
		protected Type _Condition;

		public PXUIEnabledAttribute(Type conditionType)
		{
			_Condition = conditionType;
		}

		public Type Condition
		{
			get { return _Condition; }
		}

		public virtual void RowSelected(PXCache sender, PXRowSelectedEventArgs e)
		{
			if (e.Row != null)
			{
				PXUIFieldAttribute.SetEnabled(sender, e.Row, _FieldName, AttributeBql.Verify(sender, e.Row, _Condition));
			}
		}
	}

	public class PXUIVisibleAttribute : PXEventSubscriberAttribute, IPXRowSelectedSubscriber
	{
		protected Type _Condition;

		public PXUIVisibleAttribute(Type conditionType)
		{
			_Condition = conditionType;
		}

		public Type Condition
		{
			get { return _Condition; }
		}

		public virtual void RowSelected(PXCache sender, PXRowSelectedEventArgs e)
		{
			if (e.Row != null)
			{
				PXUIFieldAttribute.SetVisible(sender, e.Row, _FieldName, AttributeBql.Verify(sender, e.Row, _Condition));
			}
		}
	}
}
