// Stand-in for Acumatica: PXCache<TNode>, the in-memory cache engine (statuses, events in Acumatica's order, persisting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace PX.Data
{
	internal sealed class PXReferenceComparer : IEqualityComparer<object>
	{
		public static readonly PXReferenceComparer Instance = new PXReferenceComparer();

		public new bool Equals(object x, object y) => ReferenceEquals(x, y);

		public int GetHashCode(object obj) => RuntimeHelpers.GetHashCode(obj);
	}

	public partial class PXCache<TNode> : PXCache
		where TNode : class, new()
	{
		private readonly List<object> _items = new List<object>();
		private readonly Dictionary<object, PXEntryStatus> _status = new Dictionary<object, PXEntryStatus>(PXReferenceComparer.Instance);
		private readonly Dictionary<object, Dictionary<string, object>> _last = new Dictionary<object, Dictionary<string, object>>(PXReferenceComparer.Instance);
		private readonly Dictionary<object, Dictionary<string, object>> _original = new Dictionary<object, Dictionary<string, object>>(PXReferenceComparer.Instance);
		private readonly Dictionary<object, Dictionary<string, PXSetPropertyException>> _errors = new Dictionary<object, Dictionary<string, PXSetPropertyException>>(PXReferenceComparer.Instance);
		private readonly Dictionary<object, Dictionary<string, List<PXEventSubscriberAttribute>>> _rowAttributes = new Dictionary<object, Dictionary<string, List<PXEventSubscriberAttribute>>>(PXReferenceComparer.Instance);
		private readonly Dictionary<string, List<PXEventSubscriberAttribute>> _attributes = new Dictionary<string, List<PXEventSubscriberAttribute>>(StringComparer.OrdinalIgnoreCase);
		private readonly List<KeyValuePair<object, PXDBOperation>> _persisted = new List<KeyValuePair<object, PXDBOperation>>();
		private readonly PXDacInfo _info;
		private readonly PXFieldCollection _fields;
		private List<string> _keys;

		public PXCache(PXGraph graph)
			: base(graph)
		{
			_info = PXDacInfo.Get(typeof(TNode));
			_fields = new PXFieldCollection(_info.FieldNames);
			BuildAttributes();
		}

		private void BuildAttributes()
		{
			int ordinal = 0;
			foreach (string field in _info.FieldNames)
			{
				PropertyInfo p = _info.Properties[field];
				List<PXEventSubscriberAttribute> list = new List<PXEventSubscriberAttribute>();
				foreach (object a in p.GetCustomAttributes(false))
				{
					if (a is PXEventSubscriberAttribute attr)
						list.Add(attr);
				}
				if (Graph != null)
					list = PXGraphBuilder.ApplyCacheAttached(Graph, typeof(TNode), field, list);
				List<PXEventSubscriberAttribute> copies = new List<PXEventSubscriberAttribute>();
				foreach (PXEventSubscriberAttribute a in list)
				{
					PXEventSubscriberAttribute c = a.Clone(PXAttributeLevel.Cache);
					c.FieldName = field;
					c.FieldOrdinal = ordinal;
					c.BqlTable = _info.FieldOwner[field] is Type owner && typeof(PXCacheExtension).IsAssignableFrom(owner) ? typeof(TNode) : p.DeclaringType;
					copies.Add(c);
				}
				_attributes[field] = copies;
				ordinal++;
			}
			foreach (List<PXEventSubscriberAttribute> list in _attributes.Values.ToList())
				foreach (PXEventSubscriberAttribute a in list)
					a.CacheAttached(this);
		}

		public override Type GetItemType() => typeof(TNode);

		private object _current;

		public override object Current
		{
			get => _current ?? (_current = SetupCurrent?.Invoke());
			set => _current = value;
		}

		public override bool IsDirty { get; set; }

		public override PXFieldCollection Fields => _fields;

		public override List<string> Keys => _keys ?? (_keys = _fields.Where(f => _attributes[f].Any(IsKeyAttribute)).ToList());

		private static bool IsKeyAttribute(PXEventSubscriberAttribute a)
		{
			PropertyInfo p = a.GetType().GetProperty("IsKey", BindingFlags.Public | BindingFlags.Instance);
			if (p != null && p.PropertyType == typeof(bool) && (bool)p.GetValue(a))
				return true;
			if (a is PXAggregateAttribute agg)
				return agg.GetAggregatedAttributes().Any(IsKeyAttribute);
			return false;
		}

		private IEnumerable<object> ItemsWith(params PXEntryStatus[] statuses) => _items.Where(i => statuses.Contains(_status[i])).ToList();

		public override IEnumerable Cached => _items.Where(i => _status[i] != PXEntryStatus.InsertedDeleted).ToList();
		public override IEnumerable Inserted => ItemsWith(PXEntryStatus.Inserted);
		public override IEnumerable Updated => ItemsWith(PXEntryStatus.Updated);
		public override IEnumerable Deleted => ItemsWith(PXEntryStatus.Deleted);

		// --- lookups ---

		private bool KeysEqual(object a, object b)
		{
			// a table without key fields holds one row: any two of its rows are that row
			if (Keys.Count == 0)
				return true;
			foreach (string k in Keys)
			{
				if (!PXValueComparer.AreEqual(GetValue(a, k), GetValue(b, k)))
					return false;
			}
			return true;
		}

		private bool KeysAreNull(object a) => Keys.Any(k => GetValue(a, k) == null);

		public override bool ObjectsEqual(object a, object b)
		{
			if (a == null || b == null)
				return a == null && b == null;
			return KeysEqual(a, b);
		}

		public override object Locate(object item)
		{
			if (item == null)
				return null;
			if (_status.ContainsKey(item) && _status[item] != PXEntryStatus.InsertedDeleted)
				return item;
			if (KeysAreNull(item))
				return null;
			foreach (object i in _items)
			{
				if (_status[i] != PXEntryStatus.InsertedDeleted && KeysEqual(i, item))
					return i;
			}
			return null;
		}

		private object ReadFromDatabase(object item)
		{
			if (KeysAreNull(item))
				return null;
			PXDbRow r = PXDatabase.Find(typeof(TNode), item, Keys);
			if (r == null)
				return null;
			return PXDatabase.Materialize(typeof(TNode), r);
		}

		internal override object MergeSelected(object dbRow)
		{
			// the rows a view delegate makes for a table without key fields (no table holds them) stay as they are
			object located = Keys.Count == 0 && PXDatabase.OriginOf(dbRow) == null ? null : Locate(dbRow);
			if (located != null)
			{
				PXEntryStatus st = _status[located];
				if (st == PXEntryStatus.Notchanged)
					Refresh(located, dbRow);
				return st == PXEntryStatus.Deleted || st == PXEntryStatus.InsertedDeleted ? null : located;
			}
			object row = dbRow;
			if (!(dbRow is TNode))
			{
				row = PXRowExtensions.Copy(dbRow, typeof(TNode));
				PXDbRow origin = PXDatabase.OriginOf(dbRow);
				if (origin != null)
					PXDatabase.SetOrigin(row, origin);
			}
			if (!RaiseRowSelecting(row, false))
				return null;
			_items.Add(row);
			_status[row] = PXEntryStatus.Notchanged;
			_last[row] = PXRowExtensions.Snapshot(row);
			_original[row] = PXRowExtensions.Snapshot(row);
			// a row read from a table keeps the row as stored as its original, though a view delegate changed it in place
			PXDbRow stored = PXDatabase.OriginOf(row);
			if (stored != null)
				foreach (KeyValuePair<string, object> kv in PXRowExtensions.Snapshot(PXDatabase.Materialize(typeof(TNode), stored), true))
					_original[row][kv.Key] = kv.Value;
			return row;
		}

		internal override List<object> MergedTable()
		{
			List<object> result = new List<object>();
			foreach (PXDbRow r in PXDatabase.Table(typeof(TNode)).ToList())
			{
				if (!r.IsVisibleAs(typeof(TNode)))
					continue;
				object dbRow = PXDatabase.Materialize(typeof(TNode), r);
				object located = Locate(dbRow);
				if (located != null && _status[located] == PXEntryStatus.Notchanged)
					Refresh(located, dbRow);
				if (located == null)
					result.Add(dbRow);
				else if (_status[located] != PXEntryStatus.Deleted && _status[located] != PXEntryStatus.InsertedDeleted)
					result.Add(located);
			}
			foreach (object i in _items)
				if (_status[i] == PXEntryStatus.Inserted)
					result.Add(i);
			return result;
		}

		private void Refresh(object located, object dbRow)
		{
			if (ReferenceEquals(located, dbRow) || !_last.TryGetValue(located, out Dictionary<string, object> last))
				return;
			Dictionary<string, object> now = PXRowExtensions.Snapshot(located);
			foreach (KeyValuePair<string, object> kv in now)
			{
				last.TryGetValue(kv.Key, out object lv);
				if (!PXValueComparer.AreEqual(lv, kv.Value))
					return;
			}
			Dictionary<string, object> fresh = PXRowExtensions.Snapshot(dbRow, true);
			PXRowExtensions.Fill(located, fresh);
			_last[located] = PXRowExtensions.Snapshot(located);
			_original[located] = PXRowExtensions.Snapshot(located);
		}

		internal override bool IsCachedItem(object row) => _status.ContainsKey(row);

		internal override bool RaiseRowSelecting(object row, bool isReadOnly)
		{
			PXRowSelectingEventArgs e = new PXRowSelectingEventArgs(row, isReadOnly);
			RaiseRow(PXEventKind.RowSelecting, row, e);
			return !e.Cancel;
		}

		public override object CreateInstance() => new TNode();

		public override object CreateCopy(object item)
		{
			if (item == null)
				return null;
			return PXRowExtensions.Copy(item, typeof(TNode));
		}

		public TNode CreateCopy(TNode item) => (TNode)CreateCopy((object)item);

		public override object GetOriginal(object data)
		{
			object located = Locate(data) ?? data;
			if (_original.TryGetValue(located, out Dictionary<string, object> values))
			{
				TNode copy = new TNode();
				PXRowExtensions.Fill(copy, values);
				return copy;
			}
			object db = ReadFromDatabase(located);
			return db;
		}

		public override PXEntryStatus GetStatus(object item)
		{
			object located = item == null ? null : Locate(item);
			if (located == null)
			{
				if (item != null && _status.TryGetValue(item, out PXEntryStatus s))
					return s;
				return PXEntryStatus.Notchanged;
			}
			return _status[located];
		}

		public override void SetStatus(object item, PXEntryStatus status)
		{
			object located = Locate(item);
			if (located == null)
			{
				located = item;
				_items.Add(located);
				_last[located] = PXRowExtensions.Snapshot(located);
			}
			_status[located] = status;
			if (status != PXEntryStatus.Notchanged)
				IsDirty = true;
		}

		public override void MarkUpdated(object data)
		{
			object located = Locate(data);
			if (located == null)
			{
				located = MergeSelected(data) ?? data;
			}
			if (_status.TryGetValue(located, out PXEntryStatus s) && s == PXEntryStatus.Notchanged)
			{
				_status[located] = PXEntryStatus.Updated;
				IsDirty = true;
			}
		}

		// --- values ---

		public override object GetValue(object data, string fieldName)
		{
			if (data == null || fieldName == null)
				return null;
			return PXRowExtensions.GetValue(data, fieldName);
		}

		public override void SetValue(object data, string fieldName, object value)
		{
			if (data == null || fieldName == null)
				return;
			PXRowExtensions.SetValue(data, fieldName, value);
		}

		public override object GetValueExt(object data, string fieldName)
		{
			object value = GetValue(data, fieldName);
			RaiseFieldSelecting(fieldName, data, ref value, false);
			return value;
		}

		public override object GetStateExt(object data, string fieldName)
		{
			object value = GetValue(data, fieldName);
			RaiseFieldSelecting(fieldName, data, ref value, true);
			if (value is PXFieldState)
				return value;
			Type t = _info.Properties.TryGetValue(fieldName, out PropertyInfo p) ? p.PropertyType : typeof(object);
			return PXFieldState.CreateInstance(value, t, fieldName);
		}

		public override void SetValueExt(object data, string fieldName, object value)
		{
			if (data == null)
				return;
			object oldValue = GetValue(data, fieldName);
			object newValue = value is PXFieldState st ? st.Value : value;
			ClearError(data, fieldName);
			AssignExt(data, fieldName, oldValue, newValue);
		}

		private void AssignExt(object data, string fieldName, object oldValue, object newValue)
		{
			try
			{
				RaiseFieldUpdating(fieldName, data, ref newValue);
				RaiseFieldVerifying(fieldName, data, ref newValue);
			}
			catch (PXSetPropertyException ex)
			{
				if (RaiseExceptionHandling(fieldName, data, newValue, ex))
					throw;
				return;
			}
			SetValue(data, fieldName, newValue);
			RaiseFieldUpdated(fieldName, data, oldValue);
		}

		public override void SetDefaultExt(object data, string fieldName)
		{
			if (data == null)
				return;
			object oldValue = GetValue(data, fieldName);
			RaiseFieldDefaulting(fieldName, data, out object newValue);
			AssignExt(data, fieldName, oldValue, newValue);
		}

		// --- attributes ---

		public override List<PXEventSubscriberAttribute> GetAttributes(string name)
		{
			if (name == null)
				return _attributes.Values.SelectMany(l => l).ToList();
			return _attributes.TryGetValue(name, out List<PXEventSubscriberAttribute> list) ? list.ToList() : new List<PXEventSubscriberAttribute>();
		}

		public override List<PXEventSubscriberAttribute> GetAttributes(object data, string name)
		{
			if (data == null)
				return GetAttributes(name);
			if (name == null)
				return _fields.SelectMany(f => RowAttributes(data, f, true)).ToList();
			return RowAttributes(data, name, true).ToList();
		}

		private List<PXEventSubscriberAttribute> RowAttributes(object data, string name, bool create)
		{
			if (!_attributes.TryGetValue(name, out List<PXEventSubscriberAttribute> cacheLevel))
				return new List<PXEventSubscriberAttribute>();
			if (!_rowAttributes.TryGetValue(data, out Dictionary<string, List<PXEventSubscriberAttribute>> byField))
			{
				if (!create)
					return cacheLevel;
				byField = new Dictionary<string, List<PXEventSubscriberAttribute>>(StringComparer.OrdinalIgnoreCase);
				_rowAttributes[data] = byField;
			}
			if (!byField.TryGetValue(name, out List<PXEventSubscriberAttribute> list))
			{
				if (!create)
					return cacheLevel;
				list = cacheLevel.Select(a => a.Clone(PXAttributeLevel.Item)).ToList();
				byField[name] = list;
			}
			return list;
		}

		private IEnumerable<PXEventSubscriberAttribute> EventAttributes(object row, string field)
		{
			if (row == null)
				return _attributes.TryGetValue(field, out List<PXEventSubscriberAttribute> l) ? l : Enumerable.Empty<PXEventSubscriberAttribute>();
			return RowAttributes(row, field, false);
		}

		// --- event raising ---

		private static bool IsCancelled(object args)
		{
			switch (args)
			{
				case PXFieldDefaultingEventArgs a: return a.Cancel;
				case PXFieldUpdatingEventArgs a: return a.Cancel;
				case PXFieldVerifyingEventArgs a: return a.Cancel;
				case PXExceptionHandlingEventArgs a: return a.Cancel;
				case PXRowInsertingEventArgs a: return a.Cancel;
				case PXRowUpdatingEventArgs a: return a.Cancel;
				case PXRowDeletingEventArgs a: return a.Cancel;
				case PXRowPersistingEventArgs a: return a.Cancel;
				default: return false;
			}
		}

		private void RaiseAttributes(PXEventKind kind, IEnumerable<PXEventSubscriberAttribute> attrs, object args)
		{
			foreach (PXEventSubscriberAttribute a in PXDacInfo.Flatten(attrs.ToList()).ToList())
			{
				if (PXEventRegistry.IsBeforeEvent(kind) && IsCancelled(args))
					return;
				switch (kind)
				{
					case PXEventKind.FieldDefaulting: (a as IPXFieldDefaultingSubscriber)?.FieldDefaulting(this, (PXFieldDefaultingEventArgs)args); break;
					case PXEventKind.FieldUpdating: (a as IPXFieldUpdatingSubscriber)?.FieldUpdating(this, (PXFieldUpdatingEventArgs)args); break;
					case PXEventKind.FieldVerifying: (a as IPXFieldVerifyingSubscriber)?.FieldVerifying(this, (PXFieldVerifyingEventArgs)args); break;
					case PXEventKind.FieldUpdated: (a as IPXFieldUpdatedSubscriber)?.FieldUpdated(this, (PXFieldUpdatedEventArgs)args); break;
					case PXEventKind.FieldSelecting: (a as IPXFieldSelectingSubscriber)?.FieldSelecting(this, (PXFieldSelectingEventArgs)args); break;
					case PXEventKind.ExceptionHandling: (a as IPXExceptionHandlingSubscriber)?.ExceptionHandling(this, (PXExceptionHandlingEventArgs)args); break;
					case PXEventKind.RowSelecting: (a as IPXRowSelectingSubscriber)?.RowSelecting(this, (PXRowSelectingEventArgs)args); break;
					case PXEventKind.RowSelected: (a as IPXRowSelectedSubscriber)?.RowSelected(this, (PXRowSelectedEventArgs)args); break;
					case PXEventKind.RowInserting: (a as IPXRowInsertingSubscriber)?.RowInserting(this, (PXRowInsertingEventArgs)args); break;
					case PXEventKind.RowPersisting: (a as IPXRowPersistingSubscriber)?.RowPersisting(this, (PXRowPersistingEventArgs)args); break;
					case PXEventKind.RowPersisted: (a as IPXRowPersistedSubscriber)?.RowPersisted(this, (PXRowPersistedEventArgs)args); break;
				}
			}
		}

		// the attributes are read when they are called: a graph handler may have changed the row's attributes just before

		private void RaiseField(PXEventKind kind, string field, object row, object args)
		{
			if (PXEventRegistry.IsBeforeEvent(kind))
			{
				Graph?._events.Raise(this, typeof(TNode), kind, field, args);
				if (!IsCancelled(args))
					RaiseAttributes(kind, EventAttributes(row, field), args);
			}
			else
			{
				RaiseAttributes(kind, EventAttributes(row, field), args);
				Graph?._events.Raise(this, typeof(TNode), kind, field, args);
			}
		}

		private void RaiseRow(PXEventKind kind, object row, object args)
		{
			if (PXEventRegistry.IsBeforeEvent(kind))
			{
				Graph?._events.Raise(this, typeof(TNode), kind, null, args);
				if (!IsCancelled(args))
					RaiseAttributes(kind, _fields.SelectMany(f => EventAttributes(row, f)).ToList(), args);
			}
			else
			{
				RaiseAttributes(kind, _fields.SelectMany(f => EventAttributes(row, f)).ToList(), args);
				Graph?._events.Raise(this, typeof(TNode), kind, null, args);
			}
		}

		public override bool RaiseFieldDefaulting(string name, object data, out object newValue)
		{
			PXFieldDefaultingEventArgs e = new PXFieldDefaultingEventArgs(data, null);
			RaiseField(PXEventKind.FieldDefaulting, name, data, e);
			newValue = e.NewValue;
			return !e.Cancel;
		}

		public override void RaiseFieldUpdating(string name, object data, ref object newValue)
		{
			PXFieldUpdatingEventArgs e = new PXFieldUpdatingEventArgs(data, newValue);
			RaiseField(PXEventKind.FieldUpdating, name, data, e);
			newValue = e.NewValue;
		}

		public override void RaiseFieldVerifying(string name, object data, ref object newValue)
		{
			PXFieldVerifyingEventArgs e = new PXFieldVerifyingEventArgs(data, newValue);
			RaiseField(PXEventKind.FieldVerifying, name, data, e);
			newValue = e.NewValue;
		}

		public override void RaiseFieldUpdated(string name, object data, object oldValue)
		{
			RaiseField(PXEventKind.FieldUpdated, name, data, new PXFieldUpdatedEventArgs(data, oldValue));
		}

		public override void RaiseFieldSelecting(string name, object data, ref object returnValue, bool forceState)
		{
			PXFieldSelectingEventArgs e = new PXFieldSelectingEventArgs(data, returnValue);
			e.IsAltered = forceState;
			RaiseField(PXEventKind.FieldSelecting, name, data, e);
			returnValue = e.ReturnValue;
		}

		public override bool RaiseExceptionHandling(string name, object data, object newValue, Exception exception)
		{
			PXExceptionHandlingEventArgs e = new PXExceptionHandlingEventArgs(data, newValue, exception);
			RaiseField(PXEventKind.ExceptionHandling, name, data, e);
			if (data != null && name != null)
			{
				if (e.Exception is PXSetPropertyException spe)
					StoreError(data, name, spe);
				else if (e.Exception == null)
					ClearError(data, name);
				else
					StoreError(data, name, new PXSetPropertyException(e.Exception.Message, PXErrorLevel.Error));
			}
			return !e.Cancel && e.Exception != null;
		}

		public override void RaiseRowSelected(object item)
		{
			RaiseRow(PXEventKind.RowSelected, item, new PXRowSelectedEventArgs(item));
		}

		public override void RaiseRowInserted(object item)
		{
			RaiseRow(PXEventKind.RowInserted, item, new PXRowInsertedEventArgs(item));
		}

		// --- errors ---

		private void StoreError(object data, string field, PXSetPropertyException ex)
		{
			if (_info.Properties.TryGetValue(field, out PropertyInfo prop))
				field = prop.Name;
			if (!_errors.TryGetValue(data, out Dictionary<string, PXSetPropertyException> d))
			{
				d = new Dictionary<string, PXSetPropertyException>(StringComparer.OrdinalIgnoreCase);
				_errors[data] = d;
			}
			d[field] = ex;
		}

		private void ClearError(object data, string field)
		{
			if (_errors.TryGetValue(data, out Dictionary<string, PXSetPropertyException> d))
				d.Remove(field);
		}

		public override PXSetPropertyException GetException(object data, string fieldName)
		{
			if (data != null && _errors.TryGetValue(data, out Dictionary<string, PXSetPropertyException> d) && d.TryGetValue(fieldName, out PXSetPropertyException ex))
				return ex;
			return null;
		}

		public override string GetError(object data, string fieldName) => GetException(data, fieldName)?.Message;

		// --- insert / update / delete ---

		public override object Insert() => Insert(new TNode());

		// given a PXResult, Insert, Update and Delete act on its row of this cache's type
		public override object Insert(object data)
		{
			if (data is PXResult result)
				data = result[typeof(TNode)];
			if (data == null)
				return null;
			bool selected = _status.TryGetValue(data, out PXEntryStatus was) && was == PXEntryStatus.Notchanged;
			object row = data is TNode && !selected ? data : PXRowExtensions.Copy(data, typeof(TNode));
			foreach (string f in _fields.ToList())
			{
				object value = GetValue(row, f);
				try
				{
					if (value == null)
					{
						RaiseFieldDefaulting(f, row, out value);
					}
					RaiseFieldUpdating(f, row, ref value);
					RaiseFieldVerifying(f, row, ref value);
					SetValue(row, f, value);
				}
				catch (PXSetPropertyException ex)
				{
					if (RaiseExceptionHandling(f, row, value, ex))
						throw;
				}
			}
			PXRowInsertingEventArgs ins = new PXRowInsertingEventArgs(row);
			RaiseRow(PXEventKind.RowInserting, row, ins);
			if (ins.Cancel)
				return null;
			AssignIdentities(row);
			object existing = Locate(row);
			if (existing != null && !ReferenceEquals(existing, row))
			{
				PXEntryStatus st = _status[existing];
				if (st != PXEntryStatus.Deleted)
					return null;
				_items.Remove(existing);
				_status.Remove(existing);
				_items.Add(row);
				_status[row] = PXEntryStatus.Updated;
				_original[row] = _original.TryGetValue(existing, out Dictionary<string, object> o) ? o : null;
			}
			else if (existing == null)
			{
				if (!KeysAreNull(row) && PXDatabase.Find(typeof(TNode), row, Keys) != null)
					return null;
				_items.Add(row);
				_status[row] = PXEntryStatus.Inserted;
			}
			_last[row] = PXRowExtensions.Snapshot(row);
			IsDirty = true;
			Current = row;
			RaiseRow(PXEventKind.RowInserted, row, new PXRowInsertedEventArgs(row));
			_last[row] = PXRowExtensions.Snapshot(row);
			Current = row;
			return row;
		}

		private void AssignIdentities(object row)
		{
			foreach (string f in _fields)
			{
				foreach (PXEventSubscriberAttribute a in PXDacInfo.Flatten(_attributes[f]))
				{
					if (a.GetType().Name.IndexOf("Identity", StringComparison.OrdinalIgnoreCase) >= 0)
					{
						object v = GetValue(row, f);
						if (v == null || Convert.ToInt64(v) <= 0)
							SetValue(row, f, PXDatabase.NextIdentity(typeof(TNode), f));
						break;
					}
				}
			}
		}

		public override object Update(object data)
		{
			if (data is PXResult result)
				data = result[typeof(TNode)];
			if (data == null)
				return null;
			object located = Locate(data);
			if (located == null)
			{
				object db = ReadFromDatabase(data);
				if (db == null)
					return Insert(data);
				located = MergeSelected(db);
				if (located == null)
					return null;
			}
			// the old values are the cached row as it stands; a row changed in place is compared with its last insert or update
			Dictionary<string, object> oldValues = ReferenceEquals(data, located) && _last.TryGetValue(located, out Dictionary<string, object> lv) ? lv : PXRowExtensions.Snapshot(located);
			Dictionary<string, object> newValues = PXRowExtensions.Snapshot(data);
			TNode oldRow = new TNode();
			PXRowExtensions.Fill(oldRow, oldValues);
			// the cached row goes back to its old values; the changed fields are then set one by one through their events
			PXRowExtensions.Fill(located, oldValues);
			List<string> changed = new List<string>();
			foreach (string f in _fields)
			{
				oldValues.TryGetValue(f, out object ov);
				newValues.TryGetValue(f, out object nv);
				if (PXValueComparer.AreEqual(ov, nv))
					continue;
				ClearError(located, f);
				try
				{
					RaiseFieldUpdating(f, located, ref nv);
					RaiseFieldVerifying(f, located, ref nv);
					SetValue(located, f, nv);
					changed.Add(f);
				}
				catch (PXSetPropertyException ex)
				{
					if (RaiseExceptionHandling(f, located, nv, ex))
					{
						PXRowExtensions.Fill(located, oldValues);
						throw;
					}
				}
			}
			PXRowUpdatingEventArgs upd = new PXRowUpdatingEventArgs(oldRow);
			try
			{
				RaiseRow(PXEventKind.RowUpdating, located, upd);
			}
			catch (Exception)
			{
				PXRowExtensions.Fill(located, oldValues);
				throw;
			}
			if (upd.Cancel)
			{
				PXRowExtensions.Fill(located, oldValues);
				return null;
			}
			if (_status[located] == PXEntryStatus.Notchanged)
				_status[located] = PXEntryStatus.Updated;
			IsDirty = true;
			foreach (string f in changed)
			{
				RaiseFieldUpdated(f, located, oldValues.TryGetValue(f, out object ov) ? ov : null);
			}
			RaiseRow(PXEventKind.RowUpdated, located, new PXRowUpdatedEventArgs(located, oldRow));
			_last[located] = PXRowExtensions.Snapshot(located);
			Current = located;
			return located;
		}

		public override object Delete(object data)
		{
			if (data is PXResult result)
				data = result[typeof(TNode)];
			if (data == null)
				return null;
			object located = Locate(data);
			if (located == null)
			{
				object db = ReadFromDatabase(data);
				if (db == null)
					return null;
				located = MergeSelected(db);
				if (located == null)
					return null;
			}
			PXEntryStatus st = _status[located];
			if (st == PXEntryStatus.Deleted || st == PXEntryStatus.InsertedDeleted)
				return located;
			PXRowDeletingEventArgs del = new PXRowDeletingEventArgs(located);
			RaiseRow(PXEventKind.RowDeleting, located, del);
			if (del.Cancel)
				return null;
			if (st == PXEntryStatus.Inserted)
				_status[located] = PXEntryStatus.InsertedDeleted;
			else
				_status[located] = PXEntryStatus.Deleted;
			IsDirty = true;
			RaiseRow(PXEventKind.RowDeleted, located, new PXRowDeletedEventArgs(located));
			if (ReferenceEquals(Current, located))
				Current = null;
			return located;
		}

		public override void Clear()
		{
			_items.Clear();
			_status.Clear();
			_last.Clear();
			_original.Clear();
			_errors.Clear();
			_rowAttributes.Clear();
			Current = null;
			IsDirty = false;
		}

		// --- persisting ---

		public override void Persist(PXDBOperation operation)
		{
			PXEntryStatus wanted = operation == PXDBOperation.Insert ? PXEntryStatus.Inserted : operation == PXDBOperation.Update ? PXEntryStatus.Updated : PXEntryStatus.Deleted;
			foreach (object item in _items.ToList())
			{
				if (!_status.TryGetValue(item, out PXEntryStatus st) || st != wanted)
					continue;
				try
				{
					Persist(item, operation);
				}
				catch
				{
					// the row that stops the save gets RowPersisted with the aborted transaction too
					_persisted.Add(new KeyValuePair<object, PXDBOperation>(item, operation));
					throw;
				}
			}
		}

		public override int Persist(object row, PXDBOperation operation)
		{
			object item = Locate(row) ?? row;
			PXRowPersistingEventArgs e = new PXRowPersistingEventArgs(item, operation);
			try
			{
				RaiseRow(PXEventKind.RowPersisting, item, e);
			}
			catch (PXRowPersistingException ex)
			{
				RaiseExceptionHandling(ex.FieldName, item, ex.Value, new PXSetPropertyException(ex.Message, PXErrorLevel.Error));
			}
			Dictionary<string, string> errors = operation == PXDBOperation.Delete ? new Dictionary<string, string>() : ErrorsOnly(item);
			if (errors.Count > 0)
				throw new PXOuterException(errors, typeof(TNode), item, PXMessages.LocalizeFormatNoPrefix("{0} '{1}' record raised at least one error. Please review the errors.", operation == PXDBOperation.Insert ? "Inserting" : "Updating", typeof(TNode).Name));
			if (e.Cancel)
				return 0;
			switch (e.Operation)
			{
				case PXDBOperation.Insert:
					AssignIdentities(item);
					// a new row never writes over a row the table holds with its key
					if (PXDatabase.Find(typeof(TNode), item, Keys) != null)
						throw new PXException(PXMessages.LocalizeFormatNoPrefix("The '{0}' record cannot be inserted: the table already holds a record with its key.", typeof(TNode).Name));
					PXDatabase.InsertRow(typeof(TNode), item);
					break;
				case PXDBOperation.Update:
					if (!PXDatabase.UpdateRow(typeof(TNode), item, Keys))
						PXDatabase.InsertRow(typeof(TNode), item);
					break;
				case PXDBOperation.Delete:
					PXDatabase.DeleteRow(typeof(TNode), item, Keys);
					break;
			}
			RaiseRow(PXEventKind.RowPersisted, item, new PXRowPersistedEventArgs(item, operation, PXTranStatus.Open));
			_persisted.Add(new KeyValuePair<object, PXDBOperation>(item, operation));
			if (_status.ContainsKey(item))
			{
				if (operation == PXDBOperation.Delete)
				{
					_items.Remove(item);
					_status.Remove(item);
				}
				else
				{
					_status[item] = PXEntryStatus.Notchanged;
					_original[item] = PXRowExtensions.Snapshot(item);
					_last[item] = PXRowExtensions.Snapshot(item);
				}
			}
			return 1;
		}

		private Dictionary<string, string> ErrorsOnly(object item)
		{
			Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			if (_errors.TryGetValue(item, out Dictionary<string, PXSetPropertyException> d))
				foreach (KeyValuePair<string, PXSetPropertyException> kv in d)
					if (kv.Value.ErrorLevel == PXErrorLevel.Error || kv.Value.ErrorLevel == PXErrorLevel.RowError)
						result[kv.Key] = kv.Value.Message;
			return result;
		}

		public override void PersistUpdated(object row) => Persist(row, PXDBOperation.Update);

		internal override void RaisePersistedAll(PXTranStatus status)
		{
			List<KeyValuePair<object, PXDBOperation>> persisted = _persisted.ToList();
			if (status == PXTranStatus.Aborted)
			{
				// the transaction rolled the tables back: the rows are again waiting to be saved
				_persisted.Clear();
				foreach (KeyValuePair<object, PXDBOperation> kv in persisted)
				{
					if (!_status.ContainsKey(kv.Key))
						_items.Add(kv.Key);
					_status[kv.Key] = kv.Value == PXDBOperation.Insert ? PXEntryStatus.Inserted : kv.Value == PXDBOperation.Update ? PXEntryStatus.Updated : PXEntryStatus.Deleted;
				}
				if (persisted.Count > 0)
					IsDirty = true;
			}
			foreach (KeyValuePair<object, PXDBOperation> kv in persisted)
				RaiseRow(PXEventKind.RowPersisted, kv.Key, new PXRowPersistedEventArgs(kv.Key, kv.Value, status));
		}

		public override void Persisted(bool isAborted)
		{
			_persisted.Clear();
			foreach (object item in _items.ToList())
			{
				PXEntryStatus st = _status[item];
				if (st == PXEntryStatus.InsertedDeleted)
				{
					_items.Remove(item);
					_status.Remove(item);
				}
			}
			IsDirty = _items.Any(i => _status[i] != PXEntryStatus.Notchanged);
		}

		public static TExtension GetExtension<TExtension>(TNode item) where TExtension : PXCacheExtension
		{
			if (item == null)
				return null;
			return (TExtension)PXRowExtensions.Get(item, typeof(TExtension));
		}

		public TNode Insert(TNode item) => (TNode)Insert((object)item);
		public TNode Update(TNode item) => (TNode)Update((object)item);
		public TNode Delete(TNode item) => (TNode)Delete((object)item);
		public TNode Locate(TNode item) => (TNode)Locate((object)item);
	}
}
