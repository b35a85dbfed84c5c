// Stand-in for Acumatica: the graph's Caches, Views and Actions collections and its event handler collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXCacheCollection : IEnumerable<KeyValuePair<Type, PXCache>>
	{
		private readonly PXGraph _graph;
		private readonly Dictionary<Type, PXCache> _caches = new Dictionary<Type, PXCache>();
		private readonly List<Type> _order = new List<Type>();

		internal PXCacheCollection(PXGraph graph)
		{
			_graph = graph;
		}

		public PXCache this[Type itemType]
		{
			get
			{
				if (itemType == null)
					throw new ArgumentNullException(nameof(itemType));
				if (typeof(PXCacheExtension).IsAssignableFrom(itemType))
					itemType = PXDacInfo.ExtendedDac(itemType);
				if (!_caches.TryGetValue(itemType, out PXCache cache))
				{
					cache = (PXCache)Activator.CreateInstance(typeof(PXCache<>).MakeGenericType(itemType), _graph);
					_caches[itemType] = cache;
					_order.Add(itemType);
					PXGraphBuilder.CacheCreated(_graph, cache);
				}
				return cache;
			}
			set
			{
				if (!_caches.ContainsKey(itemType))
					_order.Add(itemType);
				_caches[itemType] = value;
			}
		}

		public bool ContainsKey(Type itemType) => _caches.ContainsKey(itemType);

		public bool TryGetValue(Type itemType, out PXCache cache) => _caches.TryGetValue(itemType, out cache);

		public IEnumerable<PXCache> Values => _order.Select(t => _caches[t]).ToList();

		public IEnumerable<Type> Keys => _order.ToList();

		public int Count => _caches.Count;

		public IEnumerator<KeyValuePair<Type, PXCache>> GetEnumerator() => _order.Select(t => new KeyValuePair<Type, PXCache>(t, _caches[t])).ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class PXViewCollection : IEnumerable<KeyValuePair<string, PXView>>
	{
		private readonly PXGraph _graph;
		private readonly Dictionary<string, PXView> _views = new Dictionary<string, PXView>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _order = new List<string>();

		internal PXViewCollection(PXGraph graph)
		{
			_graph = graph;
		}

		public PXView this[string name]
		{
			get => name != null && _views.TryGetValue(name, out PXView v) ? v : null;
			set
			{
				if (!_views.ContainsKey(name))
					_order.Add(name);
				_views[name] = value;
				if (value != null && value.Name == null)
					value.Name = name;
			}
		}

		public bool ContainsKey(string name) => name != null && _views.ContainsKey(name);

		public bool TryGetValue(string name, out PXView view) => _views.TryGetValue(name, out view);

		public IEnumerable<PXView> Values => _order.Select(n => _views[n]).ToList();

		public IEnumerable<string> Keys => _order.ToList();

		public IEnumerable<string> Caches => Values.Select(v => v.GetItemType().Name).Distinct().ToList();

		public int Count => _views.Count;

		public IEnumerator<KeyValuePair<string, PXView>> GetEnumerator() => _order.Select(n => new KeyValuePair<string, PXView>(n, _views[n])).ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class PXActionCollection : IEnumerable<PXAction>
	{
		private readonly PXGraph _graph;
		private readonly Dictionary<string, PXAction> _actions = new Dictionary<string, PXAction>(StringComparer.OrdinalIgnoreCase);
		private readonly List<string> _order = new List<string>();

		internal PXActionCollection(PXGraph graph)
		{
			_graph = graph;
		}

		public PXAction this[string name]
		{
			get => name != null && _actions.TryGetValue(name, out PXAction a) ? a : null;
			set
			{
				if (!_actions.ContainsKey(name))
					_order.Add(name);
				_actions[name] = value;
			}
		}

		internal void AddIfMissing(string name, PXAction action)
		{
			if (!_actions.ContainsKey(name))
				this[name] = action;
		}

		public bool Contains(string name) => _actions.ContainsKey(name);

		public IEnumerable<string> Keys => _order.ToList();

		public int Count => _actions.Count;

		public void PressSave()
		{
			PXAction save = this["Save"];
			if (save != null)
				save.Press();
			else
				_graph.Persist();
		}

		public IEnumerator<PXAction> GetEnumerator() => _order.Select(n => _actions[n]).ToList().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	public class FieldEventCollection<TDelegate>
		where TDelegate : class
	{
		private readonly PXGraph _graph;
		private readonly PXEventKind _kind;

		internal FieldEventCollection(PXGraph graph, PXEventKind kind)
		{
			_graph = graph;
			_kind = kind;
		}

		public void AddHandler<Field>(TDelegate handler)
		{
			_graph._events.Add(PXDacInfo.DacOfField(typeof(Field)), typeof(Field).Name, _kind, PXEventRegistry.Wrap((Delegate)(object)handler), handler);
		}

		public void AddHandler<Table, Field>(TDelegate handler)
		{
			_graph._events.Add(typeof(Table), typeof(Field).Name, _kind, PXEventRegistry.Wrap((Delegate)(object)handler), handler);
		}

		public void AddHandler(Type table, string field, TDelegate handler)
		{
			_graph._events.Add(table, field, _kind, PXEventRegistry.Wrap((Delegate)(object)handler), handler);
		}

		public void AddHandler(string viewName, string field, TDelegate handler)
		{
			Type table = _graph.Views[viewName]?.GetItemType() ?? throw new PXException("The view {0} does not exist.", viewName);
			AddHandler(table, field, handler);
		}

		public void RemoveHandler<Field>(TDelegate handler)
		{
			_graph._events.Remove(PXDacInfo.DacOfField(typeof(Field)), typeof(Field).Name, _kind, handler);
		}

		public void RemoveHandler(Type table, string field, TDelegate handler)
		{
			_graph._events.Remove(table, field, _kind, handler);
		}

		public void RemoveHandler(string viewName, string field, TDelegate handler)
		{
			Type table = _graph.Views[viewName]?.GetItemType();
			if (table != null)
				RemoveHandler(table, field, handler);
		}
	}

	public class RowEventCollection<TDelegate>
		where TDelegate : class
	{
		private readonly PXGraph _graph;
		private readonly PXEventKind _kind;

		internal RowEventCollection(PXGraph graph, PXEventKind kind)
		{
			_graph = graph;
			_kind = kind;
		}

		public void AddHandler<Table>(TDelegate handler)
		{
			AddHandler(typeof(Table), handler);
		}

		public void AddHandler(Type table, TDelegate handler)
		{
			_graph._events.Add(table, null, _kind, PXEventRegistry.Wrap((Delegate)(object)handler), handler);
		}

		public void AddHandler(string viewName, TDelegate handler)
		{
			Type table = _graph.Views[viewName]?.GetItemType() ?? throw new PXException("The view {0} does not exist.", viewName);
			AddHandler(table, handler);
		}

		public void RemoveHandler<Table>(TDelegate handler)
		{
			_graph._events.Remove(typeof(Table), null, _kind, handler);
		}

		public void RemoveHandler(Type table, TDelegate handler)
		{
			_graph._events.Remove(table, null, _kind, handler);
		}

		public void RemoveHandler(string viewName, TDelegate handler)
		{
			Type table = _graph.Views[viewName]?.GetItemType();
			if (table != null)
				RemoveHandler(table, handler);
		}
	}
}
