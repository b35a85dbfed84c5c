// Stand-in for Acumatica: PXDefaultAttribute, PXUnboundDefaultAttribute and PXDBDefaultAttribute (field defaults and persisting checks).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PX.Data
{
	public class PXDefaultAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		protected object _Constant;
		protected Type _SourceType;
		protected PXPersistingCheck _PersistingCheck = PXPersistingCheck.Null;

		public PXDefaultAttribute()
		{
		}

		public PXDefaultAttribute(object converted)
		{
			_Constant = converted;
		}

		public PXDefaultAttribute(TypeCode converter, string value)
		{
			_Constant = value == null ? null : Convert.ChangeType(value, converter, CultureInfo.InvariantCulture);
		}

		public PXDefaultAttribute(Type sourceType)
		{
			_SourceType = sourceType;
		}

		public PXPersistingCheck PersistingCheck
		{
			get { return _PersistingCheck; }
			set { _PersistingCheck = value; }
		}

		public object Constant
		{
			get { return _Constant; }
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			if (_SourceType == null)
			{
				if (_Constant != null)
				{
					e.NewValue = _Constant;
				}
				return;
			}
			object value = PXDefaultSource.GetValue(sender, e.Row, _SourceType);
			if (value != null)
			{
				e.NewValue = value;
			}
		}

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (_PersistingCheck == PXPersistingCheck.Nothing || e.Operation == PXDBOperation.Delete || e.Operation == PXDBOperation.Select)
			{
				return;
			}
			PXDefaultSource.CheckNotEmpty(sender, e.Row, _FieldName, _PersistingCheck);
		}

		public static void SetPersistingCheck<Field>(PXCache cache, object data, PXPersistingCheck check)
			where Field : IBqlField
		{
			SetPersistingCheck(cache, typeof(Field).Name, data, check);
		}

		public static void SetPersistingCheck(PXCache cache, string name, object data, PXPersistingCheck check)
		{
			foreach (PXDefaultAttribute attribute in cache.GetAttributes(data, name).OfType<PXDefaultAttribute>())
			{
				attribute.PersistingCheck = check;
			}
		}
	}

	public class PXUnboundDefaultAttribute : PXDefaultAttribute, IPXRowSelectingSubscriber
	{
		public PXUnboundDefaultAttribute()
		{
			_PersistingCheck = PXPersistingCheck.Nothing;
		}

		public PXUnboundDefaultAttribute(object converted)
			: base(converted)
		{
			_PersistingCheck = PXPersistingCheck.Nothing;
		}

		public PXUnboundDefaultAttribute(TypeCode converter, string value)
			: base(converter, value)
		{
			_PersistingCheck = PXPersistingCheck.Nothing;
		}

		public PXUnboundDefaultAttribute(Type sourceType)
			: base(sourceType)
		{
			_PersistingCheck = PXPersistingCheck.Nothing;
		}

		public virtual void RowSelecting(PXCache sender, PXRowSelectingEventArgs e)
		{
			if (e.Row == null || sender.GetValue(e.Row, _FieldName) != null)
			{
				return;
			}
			object value = _SourceType == null ? _Constant : PXDefaultSource.GetValue(sender, e.Row, _SourceType);
			if (value != null)
			{
				sender.SetValue(e.Row, _FieldName, value);
			}
		}
	}

	public class PXDBDefaultAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXRowPersistingSubscriber
	{
		protected Type _SourceType;
		protected PXPersistingCheck _PersistingCheck = PXPersistingCheck.Null;

		public PXDBDefaultAttribute(Type sourceType)
		{
			_SourceType = sourceType;
		}

		public PXPersistingCheck PersistingCheck
		{
			get { return _PersistingCheck; }
			set { _PersistingCheck = value; }
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			object value = PXDefaultSource.GetValue(sender, e.Row, _SourceType);
			if (value != null)
			{
				e.NewValue = value;
			}
		}

		private List<KeyValuePair<object, object>> _sourceKeys = new List<KeyValuePair<object, object>>();

		public override void CacheAttached(PXCache sender)
		{
			base.CacheAttached(sender);
			if (sender.Graph != null && typeof(IBqlField).IsAssignableFrom(_SourceType) && _SourceType.DeclaringType != sender.GetItemType())
			{
				sender.Graph.RowPersisting.AddHandler(_SourceType.DeclaringType, (PXRowPersisting)((cache, e) =>
				{
					if (e.Operation == PXDBOperation.Insert)
						_sourceKeys.Add(new KeyValuePair<object, object>(e.Row, cache.GetValue(e.Row, _SourceType.Name)));
				}));
				sender.Graph.RowPersisted.AddHandler(_SourceType.DeclaringType, (PXRowPersisted)((cache, e) =>
				{
					if (e.TranStatus != PXTranStatus.Open)
						_sourceKeys.Clear();
				}));
			}
		}

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation == PXDBOperation.Insert)
			{
				object value = sender.GetValue(e.Row, _FieldName);
				foreach (KeyValuePair<object, object> source in _sourceKeys)
				{
					if (value != null && Equals(value, source.Value))
					{
						sender.SetValue(e.Row, _FieldName, sender.Graph.Caches[_SourceType.DeclaringType].GetValue(source.Key, _SourceType.Name));
						break;
					}
				}
			}
			if (_PersistingCheck == PXPersistingCheck.Nothing || e.Operation == PXDBOperation.Delete || e.Operation == PXDBOperation.Select)
			{
				return;
			}
			PXDefaultSource.CheckNotEmpty(sender, e.Row, _FieldName, _PersistingCheck);
		}
	}
}
