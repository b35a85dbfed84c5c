// Stand-in for Acumatica: processing views (PXProcessing*, PXFilteredProcessing*) and the per-item PXProcessing messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PX.Data
{
	public class PXProcessingMessage
	{
		public PXProcessingMessage(PXErrorLevel errorLevel, string message)
		{
			ErrorLevel = errorLevel;
			Message = message;
		}

		public PXErrorLevel ErrorLevel { get; }
		public string Message { get; }

		public override string ToString() => Message;
	}

	public static class PXProcessing
	{
		[ThreadStatic]
		private static Dictionary<int, PXProcessingMessage> _messages;
		[ThreadStatic]
		private static IList _items;

		[ThreadStatic]
		private static Exception _lastError;

		internal static void Begin(IList items)
		{
			_items = items;
			_messages = new Dictionary<int, PXProcessingMessage>();
			_lastError = null;
		}

		public static Exception LastError => _lastError;

		internal static void Fail(Exception ex)
		{
			_lastError = ex;
			if (_items == null)
				return;
			for (int i = 0; i < _items.Count; i++)
				if (_messages == null || !_messages.ContainsKey(i))
					SetError(i, ex);
		}

		public static IReadOnlyDictionary<int, PXProcessingMessage> Messages => _messages ?? new Dictionary<int, PXProcessingMessage>();

		public static IList Items => _items;

		private static void Set(int index, PXErrorLevel level, string message)
		{
			if (_messages == null)
				_messages = new Dictionary<int, PXProcessingMessage>();
			_messages[index] = new PXProcessingMessage(level, message);
		}

		public static void SetError(int index, string message) => Set(index, PXErrorLevel.RowError, message);
		public static void SetError(int index, Exception exception) => Set(index, PXErrorLevel.RowError, exception?.Message);
		public static void SetWarning(int index, string message) => Set(index, PXErrorLevel.RowWarning, message);
		public static void SetInfo(int index, string message) => Set(index, PXErrorLevel.Undefined, message);
	}

	public abstract class PXProcessingBase<Table> : PXSelectBase<Table>
		where Table : class, new()
	{
		public delegate void ProcessListDelegate(List<Table> list);
		public delegate void ProcessItemDelegate(Table item);

		private Delegate _process;

		internal override void Initialize(PXGraph graph, Delegate handler)
		{
			base.Initialize(graph, handler);
			graph.Actions.AddIfMissing("Process", new PXProcessAction<Table>(graph, "Process", this, false));
			graph.Actions.AddIfMissing("ProcessAll", new PXProcessAction<Table>(graph, "ProcessAll", this, true));
		}

		public void SetProcessDelegate(ProcessListDelegate handler) => _process = handler;
		public void SetProcessDelegate(ProcessItemDelegate handler) => _process = handler;
		public void SetProcessDelegate<Graph>(Action<Graph, Table> handler) where Graph : PXGraph, new() => _process = handler;

		public void Process(bool all)
		{
			List<Table> items = Select().FirstTableItems.Where(r => all || Equals(Cache.GetValue(r, "Selected"), true)).ToList();
			PXProcessing.Begin(items);
			if (_process == null)
				throw new PXException("The processing delegate is not set.");
			PXLongOperation.Run(View.Graph, () =>
			{
				switch (_process)
				{
					case ProcessListDelegate list:
						try
						{
							list(items);
						}
						catch (Exception ex)
						{
							PXProcessing.Fail(ex);
						}
						break;
					case ProcessItemDelegate item:
						for (int i = 0; i < items.Count; i++)
						{
							try
							{
								item(items[i]);
							}
							catch (Exception ex)
							{
								PXProcessing.SetError(i, ex);
							}
						}
						break;
					default:
						Type graphType = _process.GetType().GetGenericArguments()[0];
						for (int i = 0; i < items.Count; i++)
						{
							try
							{
								_process.DynamicInvoke(PXGraph.CreateInstance(graphType), items[i]);
							}
							catch (System.Reflection.TargetInvocationException ex)
							{
								PXProcessing.SetError(i, ex.InnerException ?? ex);
							}
						}
						break;
				}
			});
		}

		public void ProcessAll() => Process(true);

		public static void SetError(int index, string message) => PXProcessing.SetError(index, message);
		public static void SetWarning(int index, string message) => PXProcessing.SetWarning(index, message);
	}

	public class PXProcessAction<Table> : PXAction<Table>
		where Table : class, new()
	{
		private readonly PXProcessingBase<Table> _view;
		private readonly bool _all;

		public PXProcessAction(PXGraph graph, string name, PXProcessingBase<Table> view, bool all)
			: base(graph, name)
		{
			_view = view;
			_all = all;
		}

		public override IEnumerable Press(PXAdapter adapter)
		{
			_view.Process(_all);
			return adapter.Get();
		}
	}

	public abstract class PXFilteredProcessingBase<Table, FilterTable> : PXProcessingBase<Table>
		where Table : class, new()
		where FilterTable : class, new()
	{
		internal override void Initialize(PXGraph graph, Delegate handler)
		{
			base.Initialize(graph, handler);
			graph.Caches[typeof(FilterTable)].NonPersistent = true;
		}
	}

	public class PXProcessing<Table> : PXProcessingBase<Table>
		where Table : class, new()
	{
		public PXProcessing()
		{
		}

		public PXProcessing(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXProcessing(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override BqlCommand CreateCommand() => new Select<Table>();
	}

	public class PXProcessingJoin<Table, Join, Where> : PXProcessingBase<Table>
		where Table : class, new()
	{
		public PXProcessingJoin()
		{
		}

		public PXProcessingJoin(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXProcessingJoin(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override BqlCommand CreateCommand() => new Select2<Table, Join, Where>();
	}

	public class PXFilteredProcessing<Table, FilterTable> : PXFilteredProcessingBase<Table, FilterTable>
		where Table : class, new()
		where FilterTable : class, new()
	{
		public PXFilteredProcessing()
		{
		}

		public PXFilteredProcessing(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXFilteredProcessing(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override BqlCommand CreateCommand() => new Select<Table>();
	}

	public class PXFilteredProcessingJoin<Table, FilterTable, Join> : PXFilteredProcessingBase<Table, FilterTable>
		where Table : class, new()
		where FilterTable : class, new()
	{
		public PXFilteredProcessingJoin()
		{
		}

		public PXFilteredProcessingJoin(PXGraph graph)
		{
			Initialize(graph, null);
		}

		public PXFilteredProcessingJoin(PXGraph graph, Delegate handler)
		{
			Initialize(graph, handler);
		}

		internal override BqlCommand CreateCommand() => new Select2<Table, Join>();
	}
}
