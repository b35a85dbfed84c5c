// Stand-in for Acumatica: PXGraph, the business logic container (views, caches, actions, events, extensions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public enum PXClearOption
	{
		PreserveData,
		PreserveTimeStamp,
		PreserveQueries,
		ClearAll,
		ClearQueriesOnly
	}

	public partial class PXGraph
	{
		internal readonly List<PXGraphExtension> _extensions = new List<PXGraphExtension>();
		internal readonly PXEventRegistry _events;
		private bool _initialized;

		public PXGraph()
		{
			Caches = new PXCacheCollection(this);
			Views = new PXViewCollection(this);
			Actions = new PXActionCollection(this);
			_events = new PXEventRegistry(this);
			FieldDefaulting = new FieldEventCollection<PXFieldDefaulting>(this, PXEventKind.FieldDefaulting);
			FieldUpdating = new FieldEventCollection<PXFieldUpdating>(this, PXEventKind.FieldUpdating);
			FieldVerifying = new FieldEventCollection<PXFieldVerifying>(this, PXEventKind.FieldVerifying);
			FieldUpdated = new FieldEventCollection<PXFieldUpdated>(this, PXEventKind.FieldUpdated);
			FieldSelecting = new FieldEventCollection<PXFieldSelecting>(this, PXEventKind.FieldSelecting);
			ExceptionHandling = new FieldEventCollection<PXExceptionHandling>(this, PXEventKind.ExceptionHandling);
			RowSelecting = new RowEventCollection<PXRowSelecting>(this, PXEventKind.RowSelecting);
			RowSelected = new RowEventCollection<PXRowSelected>(this, PXEventKind.RowSelected);
			RowInserting = new RowEventCollection<PXRowInserting>(this, PXEventKind.RowInserting);
			RowInserted = new RowEventCollection<PXRowInserted>(this, PXEventKind.RowInserted);
			RowUpdating = new RowEventCollection<PXRowUpdating>(this, PXEventKind.RowUpdating);
			RowUpdated = new RowEventCollection<PXRowUpdated>(this, PXEventKind.RowUpdated);
			RowDeleting = new RowEventCollection<PXRowDeleting>(this, PXEventKind.RowDeleting);
			RowDeleted = new RowEventCollection<PXRowDeleted>(this, PXEventKind.RowDeleted);
			RowPersisting = new RowEventCollection<PXRowPersisting>(this, PXEventKind.RowPersisting);
			RowPersisted = new RowEventCollection<PXRowPersisted>(this, PXEventKind.RowPersisted);
			PXGraphBuilder.Build(this);
		}

		public PXCacheCollection Caches { get; }
		public PXViewCollection Views { get; }
		public PXActionCollection Actions { get; }

		public FieldEventCollection<PXFieldDefaulting> FieldDefaulting { get; }
		public FieldEventCollection<PXFieldUpdating> FieldUpdating { get; }
		public FieldEventCollection<PXFieldVerifying> FieldVerifying { get; }
		public FieldEventCollection<PXFieldUpdated> FieldUpdated { get; }
		public FieldEventCollection<PXFieldSelecting> FieldSelecting { get; }
		public FieldEventCollection<PXExceptionHandling> ExceptionHandling { get; }
		public RowEventCollection<PXRowSelecting> RowSelecting { get; }
		public RowEventCollection<PXRowSelected> RowSelected { get; }
		public RowEventCollection<PXRowInserting> RowInserting { get; }
		public RowEventCollection<PXRowInserted> RowInserted { get; }
		public RowEventCollection<PXRowUpdating> RowUpdating { get; }
		public RowEventCollection<PXRowUpdated> RowUpdated { get; }
		public RowEventCollection<PXRowDeleting> RowDeleting { get; }
		public RowEventCollection<PXRowDeleted> RowDeleted { get; }
		public RowEventCollection<PXRowPersisting> RowPersisting { get; }
		public RowEventCollection<PXRowPersisted> RowPersisted { get; }

		public AccessInfo Accessinfo => PXAccessInfoHolder.Current;

		public bool IsContractBasedAPI { get; set; }

		public virtual bool IsDirty => Caches.Values.Any(c => c.IsDirty && !c.NonPersistent);

		public string PrimaryView { get; set; }

		public static TGraph CreateInstance<TGraph>() where TGraph : PXGraph, new()
		{
			return (TGraph)CreateInstance(typeof(TGraph));
		}

		public static PXGraph CreateInstance(Type graphType)
		{
			PXGraph graph;
			try
			{
				graph = (PXGraph)Activator.CreateInstance(graphType, true);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
			graph.FinishInitialization();
			return graph;
		}

		internal void FinishInitialization()
		{
			if (_initialized)
				return;
			_initialized = true;
			PXHost.InjectDependencies(this);
			foreach (PXGraphExtension ext in _extensions)
				PXHost.InjectDependencies(ext);
			foreach (PXGraphExtension ext in _extensions)
				ext.Initialize();
		}

		public virtual void Persist()
		{
			PXOverrideInvoker.Invoke(this, "Persist", new object[0], args =>
			{
				PersistCore();
				return null;
			});
		}

		private void PersistCore()
		{
			if (!Caches.Values.Any(c => c.IsDirty && !c.NonPersistent))
				return;
			// each cache is checked as its turn comes in every pass: handlers make caches dirty while the save runs
			List<PXCache> saved = new List<PXCache>();
			void Pass(PXDBOperation operation, bool reverse)
			{
				List<PXCache> ordered = PXGraphBuilder.OrderForPersist(Caches.Values.Where(c => !c.NonPersistent).ToList());
				foreach (PXCache cache in reverse ? Enumerable.Reverse(ordered) : ordered)
				{
					if (!cache.IsDirty)
						continue;
					if (!saved.Contains(cache))
						saved.Add(cache);
					cache.Persist(operation);
				}
			}
			using (PXTransactionScope ts = new PXTransactionScope())
			{
				try
				{
					Pass(PXDBOperation.Insert, false);
					Pass(PXDBOperation.Update, false);
					Pass(PXDBOperation.Delete, true);
					ts.Complete();
				}
				catch
				{
					foreach (PXCache cache in saved)
						cache.RaisePersistedAll(PXTranStatus.Aborted);
					throw;
				}
			}
			foreach (PXCache cache in saved)
				cache.RaisePersistedAll(PXTranStatus.Completed);
			foreach (PXCache cache in saved)
				cache.Persisted(false);
		}

		public virtual void Persist(Type cacheType, PXDBOperation operation)
		{
			PXCache cache = Caches[cacheType];
			cache.Persist(operation);
			cache.RaisePersistedAll(PXTranStatus.Completed);
			cache.Persisted(false);
		}

		public virtual void Clear()
		{
			Clear(PXClearOption.ClearAll);
		}

		public virtual void Clear(PXClearOption option)
		{
			foreach (PXCache cache in Caches.Values)
				cache.Clear();
		}

		public IQueryable<T> Select<T>() where T : class, new()
		{
			PXView view = new PXView(this, true, BqlCommand.CreateInstance(typeof(Select<>), typeof(T)));
			return view.SelectMulti().Select(r => PXResult.Unwrap<T>(r)).ToList().AsQueryable();
		}

		public TExtension GetExtension<TExtension>() where TExtension : PXGraphExtension
		{
			return _extensions.OfType<TExtension>().FirstOrDefault();
		}

		public IEnumerable<PXGraphExtension> GetExtensions() => _extensions;

		public virtual void Load()
		{
		}

		internal void AddExtension(PXGraphExtension ext) => _extensions.Add(ext);

		protected internal object InvokeOverridable(string methodName, Func<object[], object> baseImpl, params object[] args)
		{
			return PXOverrideInvoker.Invoke(this, methodName, args, baseImpl);
		}
	}
}
