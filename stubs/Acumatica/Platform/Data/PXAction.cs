// Stand-in for Acumatica: PXAction<T>, the standard actions (Save, Cancel, Insert, Delete, navigation, copy-paste) and PXAdapter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public delegate IEnumerable PXButtonDelegate(PXAdapter adapter);

	public class PXAdapter
	{
		public PXAdapter(PXView view)
		{
			View = view;
		}

		public PXView View { get; }

		public string Menu { get; set; }

		public IEnumerable Get()
		{
			List<object> list = new List<object>();
			object current = View?.Cache.Current;
			if (current != null)
				list.Add(current);
			return list;
		}

		public IEnumerable<T> Get<T>() where T : class => Get().Cast<object>().Select(o => PXResult.Unwrap<T>(o)).Where(o => o != null).ToList();
	}

	public class ButtonMenu
	{
		public ButtonMenu(string command, string text, int imageIndex)
		{
			Command = command;
		}

		public string Command { get; }
	}

	public abstract class PXAction
	{
		protected PXAction(PXGraph graph, string name)
		{
			Graph = graph;
			Name = name;
		}

		public PXGraph Graph { get; internal set; }
		public string Name { get; internal set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public List<PXAction> MenuActions { get; } = new List<PXAction>();
		public bool MenuAutoOpen { get; set; }

		public void SetEnabled(bool enabled) => Enabled = enabled;
		public void SetVisible(bool visible) => Visible = visible;
		public bool GetEnabled() => Enabled;
		public bool GetVisible() => Visible;

		public void AddMenuAction(PXAction action) => MenuActions.Add(action);

		public void AddMenuAction(PXAction action, string insertAfter, bool insertBefore) => MenuActions.Add(action);

		public abstract Type GetRowType();

		internal PXView ActionView()
		{
			Type t = GetRowType();
			if (Graph.PrimaryView != null && Graph.Views.ContainsKey(Graph.PrimaryView) && Graph.Views[Graph.PrimaryView].GetItemType() == t)
				return Graph.Views[Graph.PrimaryView];
			foreach (PXView v in Graph.Views.Values)
				if (v.GetItemType() == t)
					return v;
			return new PXView(Graph, false, BqlCommand.CreateInstance(typeof(Select<>), t));
		}

		public IEnumerable Press()
		{
			return Press(new PXAdapter(ActionView()));
		}

		public abstract IEnumerable Press(PXAdapter adapter);
	}

	public class PXAction<TNode> : PXAction
		where TNode : class, new()
	{
		private Delegate _handler;

		public PXAction(PXGraph graph, string name)
			: base(graph, name)
		{
		}

		public PXAction(PXGraph graph, Delegate handler)
			: base(graph, handler?.Method.Name)
		{
			_handler = handler;
		}

		public PXAction(PXGraph graph, string name, Delegate handler)
			: base(graph, name)
		{
			_handler = handler;
		}

		internal void SetHandler(Delegate handler) => _handler = handler;

		public override Type GetRowType() => typeof(TNode);

		public override IEnumerable Press(PXAdapter adapter)
		{
			if (!(_handler is Delegate h))
				return adapter.Get();
			MethodInfo m = h.Method;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 1 && ps[0].ParameterType == typeof(PXAdapter) ? new object[] { adapter } : new object[0];
			object result = PXOverrideInvoker.Invoke(Graph, m.Name, args, a =>
			{
				try
				{
					return h.DynamicInvoke(a);
				}
				catch (TargetInvocationException ex) when (ex.InnerException != null)
				{
					System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
					throw;
				}
			});
			IEnumerable rows = result as IEnumerable ?? adapter.Get();
			List<object> list = rows.Cast<object>().ToList();
			return list;
		}
	}

	public class PXSave<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		public PXSave(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			Graph.Persist();
			return adapter.Get();
		}
	}

	public class PXCancel<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		public PXCancel(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			PXCache cache = Graph.Caches[typeof(TNode)];
			object current = cache.Current;
			Graph.Clear();
			if (current != null)
			{
				PXDbRow r = PXDatabase.Find(typeof(TNode), current, cache.Keys);
				if (r != null)
					cache.Current = cache.MergeSelected(PXDatabase.Materialize(typeof(TNode), r));
			}
			return adapter.Get();
		}
	}

	public class PXInsert<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		public PXInsert(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			Graph.Clear();
			Graph.Caches[typeof(TNode)].Insert();
			return adapter.Get();
		}
	}

	public class PXDelete<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		public PXDelete(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			PXCache cache = Graph.Caches[typeof(TNode)];
			if (cache.Current != null)
			{
				cache.Delete(cache.Current);
				Graph.Persist();
			}
			return adapter.Get();
		}
	}

	public abstract class PXNavigationAction<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		protected PXNavigationAction(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		internal abstract int Target(int currentIndex, int count);

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			List<object> rows = adapter.View.SelectMulti().Select(r => (object)PXResult.Unwrap<TNode>(r)).Where(r => r != null).ToList();
			if (rows.Count == 0)
				return adapter.Get();
			PXCache cache = Graph.Caches[typeof(TNode)];
			int index = cache.Current == null ? -1 : rows.FindIndex(r => cache.ObjectsEqual(r, cache.Current));
			int target = Math.Max(0, Math.Min(rows.Count - 1, Target(index, rows.Count)));
			cache.Current = rows[target];
			return adapter.Get();
		}
	}

	public class PXFirst<TNode> : PXNavigationAction<TNode>
		where TNode : class, new()
	{
		public PXFirst(PXGraph graph, string name) : base(graph, name) { }

		internal override int Target(int currentIndex, int count) => 0;
	}

	public class PXPrevious<TNode> : PXNavigationAction<TNode>
		where TNode : class, new()
	{
		public PXPrevious(PXGraph graph, string name) : base(graph, name) { }

		internal override int Target(int currentIndex, int count) => currentIndex < 0 ? count - 1 : currentIndex - 1;
	}

	public class PXNext<TNode> : PXNavigationAction<TNode>
		where TNode : class, new()
	{
		public PXNext(PXGraph graph, string name) : base(graph, name) { }

		internal override int Target(int currentIndex, int count) => currentIndex + 1;
	}

	public class PXLast<TNode> : PXNavigationAction<TNode>
		where TNode : class, new()
	{
		public PXLast(PXGraph graph, string name) : base(graph, name) { }

		internal override int Target(int currentIndex, int count) => count - 1;
	}

	public class PXCopyPasteAction<TNode> : PXAction<TNode>
		where TNode : class, new()
	{
		protected ButtonMenu bmCopy = new ButtonMenu("Copy", "Copy", -1);
		protected ButtonMenu bmPaste = new ButtonMenu("Paste", "Paste", -1);

		public PXCopyPasteAction(PXGraph graph, string name)
			: base(graph, name)
		{
			SetHandler(new PXButtonDelegate(Handler));
		}

		protected virtual IEnumerable Handler(PXAdapter adapter)
		{
			return adapter.Get();
		}
	}
}
