// Stand-in for Acumatica: PXView, a graph's query (BQL command or view delegate) run over the caches and the in-memory tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PX.Data
{
	public enum WebDialogResult
	{
		None = 0,
		OK = 1,
		Cancel = 2,
		Abort = 3,
		Retry = 4,
		Ignore = 5,
		Yes = 6,
		No = 7
	}

	public enum MessageButtons
	{
		OK,
		OKCancel,
		AbortRetryIgnore,
		YesNoCancel,
		YesNo,
		RetryCancel,
		None
	}

	public enum MessageIcon
	{
		None,
		Error,
		Question,
		Warning,
		Information
	}

	public static class WebDialogResultExtensions
	{
		public static bool IsPositive(this WebDialogResult result) => result == WebDialogResult.OK || result == WebDialogResult.Yes;

		public static bool IsNegative(this WebDialogResult result) => result == WebDialogResult.No || result == WebDialogResult.Cancel || result == WebDialogResult.Abort;
	}

	public class PXFilterRow
	{
	}

	public partial class PXView
	{
		[ThreadStatic]
		private static int _startRow;

		private readonly Delegate _handler;

		public PXView(PXGraph graph, bool isReadOnly, BqlCommand select)
		{
			Graph = graph;
			IsReadOnly = isReadOnly;
			BqlSelect = select;
		}

		public PXView(PXGraph graph, bool isReadOnly, BqlCommand select, Delegate handler)
			: this(graph, isReadOnly, select)
		{
			_handler = handler;
		}

		public PXGraph Graph { get; }
		public bool IsReadOnly { get; }
		public BqlCommand BqlSelect { get; private set; }
		public string Name { get; internal set; }

		public WebDialogResult Answer { get; set; }

		public virtual Type GetItemType() => PXViewEngine.MainTable(BqlSelect);

		public PXCache Cache => Graph.Caches[GetItemType()];

		public Type[] GetItemTypes() => PXViewEngine.Tables(BqlSelect);

		public Delegate Delegate => _handler;

		// --- the ambient select arguments Acumatica passes to view delegates ---

		public static object[] Currents => null;
		public static object[] Searches => null;
		public static string[] SortColumns => new string[0];
		public static bool[] Descendings => new bool[0];
		public static PXFilterRow[] Filters => new PXFilterRow[0];

		public static int StartRow
		{
			get => _startRow;
			set => _startRow = value;
		}

		public static int MaximumRows => 0;

		public void WhereAnd<TWhere>()
			where TWhere : IBqlWhere, new()
		{
			BqlSelect = BqlSelect.WhereAnd<TWhere>();
		}

		public void WhereAnd(Type where)
		{
			BqlSelect = BqlSelect.WhereAnd(where);
		}

		public List<object> SelectMulti(params object[] parameters)
		{
			int start = 0;
			int total = 0;
			return Plain(Select(null, parameters, null, null, null, null, ref start, 0, ref total));
		}

		// as in Acumatica, a view over one table gives its rows themselves, not one-item results
		private static List<object> Plain(List<object> rows) => rows.Select(r => r is PXResult pr && pr.Items.Length == 1 ? pr.Items[0] : r).ToList();

		public object SelectSingle(params object[] parameters)
		{
			return SelectMulti(parameters).FirstOrDefault();
		}

		public List<object> SelectMultiBound(object[] currents, params object[] parameters)
		{
			int start = 0;
			int total = 0;
			return Plain(Select(currents, parameters, null, null, null, null, ref start, 0, ref total));
		}

		public object SelectSingleBound(object[] currents, params object[] parameters)
		{
			return SelectMultiBound(currents, parameters).FirstOrDefault();
		}

		public virtual List<object> Select(object[] currents, object[] parameters, object[] searches, string[] sortcolumns, bool[] descendings, PXFilterRow[] filters, ref int startRow, int maximumRows, ref int totalRows)
		{
			List<object> rows;
			if (_handler != null)
				rows = InvokeDelegate(parameters);
			else
				rows = PXViewEngine.Run(this, BqlSelect, currents, parameters);
			totalRows = rows.Count;
			if (startRow > 0 || maximumRows > 0)
			{
				IEnumerable<object> page = rows.Skip(Math.Max(startRow, 0));
				if (maximumRows > 0)
					page = page.Take(maximumRows);
				rows = page.ToList();
			}
			return rows;
		}

		private List<object> InvokeDelegate(object[] parameters)
		{
			MethodInfo m = _handler.Method;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
				args[i] = parameters != null && i < parameters.Length ? parameters[i] : null;
			object result;
			try
			{
				result = _handler.DynamicInvoke(args);
			}
			catch (TargetInvocationException ex) when (ex.InnerException != null)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
				throw;
			}
			List<object> rows = new List<object>();
			if (result is IEnumerable e)
			{
				foreach (object o in e)
				{
					if (o == null)
						continue;
					rows.Add(IsReadOnly ? o : PXViewEngine.MergeIntoCache(Graph, o));
				}
			}
			return rows;
		}

		public void RequestRefresh()
		{
		}

		// --- dialogs: the answer is the one set beforehand on the view (Answer) ---

		public WebDialogResult Ask(object row, string header, string message, MessageButtons buttons, MessageIcon icon) => Answer;
		public WebDialogResult Ask(string message, MessageButtons buttons) => Answer;
		public WebDialogResult AskExt(bool refreshRequired) => Answer;
	}
}
