// Stand-in for Acumatica: PXCache, the graph's set of inserted/updated/deleted rows of one DAC over its table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public abstract partial class PXCache
	{
		protected PXCache(PXGraph graph)
		{
			Graph = graph;
		}

		public PXGraph Graph { get; }

		public abstract Type GetItemType();

		public virtual Type BqlTable => PXDacInfo.GetTableType(GetItemType());

		public abstract object Current { get; set; }

		internal Func<object> SetupCurrent { get; set; }

		public bool AllowInsert { get; set; } = true;
		public bool AllowUpdate { get; set; } = true;
		public bool AllowDelete { get; set; } = true;
		public bool AllowSelect { get; set; } = true;
		public string DisplayName { get; set; }

		public abstract bool IsDirty { get; set; }

		internal bool NonPersistent { get; set; }

		public abstract PXFieldCollection Fields { get; }
		public abstract List<string> Keys { get; }

		public abstract IEnumerable Cached { get; }
		public abstract IEnumerable Inserted { get; }
		public abstract IEnumerable Updated { get; }
		public abstract IEnumerable Deleted { get; }

		public abstract object Insert();
		public abstract object Insert(object data);
		public abstract object Update(object data);
		public abstract object Delete(object data);
		public abstract object Locate(object item);
		public abstract object CreateInstance();
		public abstract object CreateCopy(object item);
		public abstract object GetOriginal(object data);
		public abstract PXEntryStatus GetStatus(object item);
		public abstract void SetStatus(object item, PXEntryStatus status);
		public abstract void MarkUpdated(object data);
		public abstract void Clear();
		public void ClearQueryCache()
		{
		}
		public abstract void Persist(PXDBOperation operation);
		public abstract int Persist(object row, PXDBOperation operation);
		public abstract void PersistUpdated(object row);
		public abstract void Persisted(bool isAborted);
		internal abstract void RaisePersistedAll(PXTranStatus status);
		internal abstract object MergeSelected(object dbRow);
		internal abstract List<object> MergedTable();
		internal abstract bool IsCachedItem(object row);
		internal abstract bool RaiseRowSelecting(object row, bool isReadOnly);
		public abstract bool ObjectsEqual(object a, object b);

		public abstract object GetValue(object data, string fieldName);
		public abstract void SetValue(object data, string fieldName, object value);
		public abstract object GetValueExt(object data, string fieldName);
		public abstract void SetValueExt(object data, string fieldName, object value);
		public abstract object GetStateExt(object data, string fieldName);
		public abstract void SetDefaultExt(object data, string fieldName);

		public abstract List<PXEventSubscriberAttribute> GetAttributes(string name);
		public abstract List<PXEventSubscriberAttribute> GetAttributes(object data, string name);

		public void SetValue<Field>(object data, object value) => SetValue(data, typeof(Field).Name, value);
		public void SetValueExt<Field>(object data, object value) => SetValueExt(data, typeof(Field).Name, value);
		public object GetStateExt<Field>(object data) => GetStateExt(data, typeof(Field).Name);
		public void SetDefaultExt<Field>(object data) => SetDefaultExt(data, typeof(Field).Name);
		public List<PXEventSubscriberAttribute> GetAttributes<Field>(object data) => GetAttributes(data, typeof(Field).Name);

		public TExtension GetExtension<TExtension>(object item) where TExtension : PXCacheExtension
		{
			if (item == null)
				return null;
			return (TExtension)PXRowExtensions.Get(item, typeof(TExtension));
		}

		// --- events ---

		public abstract bool RaiseFieldDefaulting(string name, object data, out object newValue);
		public abstract void RaiseFieldUpdating(string name, object data, ref object newValue);
		public abstract void RaiseFieldVerifying(string name, object data, ref object newValue);
		public abstract void RaiseFieldUpdated(string name, object data, object oldValue);
		public abstract void RaiseFieldSelecting(string name, object data, ref object returnValue, bool forceState);
		public abstract bool RaiseExceptionHandling(string name, object data, object newValue, Exception exception);
		public abstract void RaiseRowSelected(object item);
		public abstract void RaiseRowInserted(object item);

		public void RaiseFieldUpdated<Field>(object data, object oldValue) => RaiseFieldUpdated(typeof(Field).Name, data, oldValue);
		public void RaiseFieldSelecting<Field>(object data, ref object returnValue, bool forceState) => RaiseFieldSelecting(typeof(Field).Name, data, ref returnValue, forceState);
		public bool RaiseExceptionHandling<Field>(object data, object newValue, Exception exception) => RaiseExceptionHandling(typeof(Field).Name, data, newValue, exception);

		// --- errors raised on fields ---

		public abstract string GetError(object data, string fieldName);
		public abstract PXSetPropertyException GetException(object data, string fieldName);
		public string GetError<Field>(object data) => GetError(data, typeof(Field).Name);
	}

	public class PXFieldCollection : List<string>
	{
		public PXFieldCollection()
			: base()
		{
		}

		public PXFieldCollection(IEnumerable<string> names)
			: base(names)
		{
		}
	}
}
