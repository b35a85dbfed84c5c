// Stand-in for Acumatica: the views of fluent BQL statements (FbqlSelect<,>.View, View.ReadOnly, ProcessingView) and the static Select.
using System;

namespace PX.Data.BQL.Fluent
{
	public abstract partial class FbqlSelect<TCommand, TTable>
	{
		public static PXResultset<TTable> Select(PXGraph graph, params object[] parameters)
		{
			return View.Select(graph, parameters);
		}

		public class View : PXSelectBase<TTable, TCommand>
		{
			public View()
			{
			}

			public View(PXGraph graph)
			{
				Initialize(graph, null);
			}

			public View(PXGraph graph, Delegate handler)
			{
				Initialize(graph, handler);
			}

			public class ReadOnly : View
			{
				public ReadOnly()
				{
				}

				public ReadOnly(PXGraph graph) : base(graph)
				{
				}

				public ReadOnly(PXGraph graph, Delegate handler) : base(graph, handler)
				{
				}

				internal override bool IsReadOnlyView => true;

				public static new PXResultset<TTable> Select(PXGraph graph, params object[] pars)
				{
					return RunStatic(graph, (BqlCommand)Activator.CreateInstance(typeof(TCommand)), true, null, pars);
				}

				public static new PXResultset<TTable> SelectSingleBound(PXGraph graph, object[] currents, params object[] pars)
				{
					return RunStatic(graph, (BqlCommand)Activator.CreateInstance(typeof(TCommand)), true, currents, pars);
				}

				public static new PXResultset<TTable> SelectMultiBound(PXGraph graph, object[] currents, params object[] pars)
				{
					return RunStatic(graph, (BqlCommand)Activator.CreateInstance(typeof(TCommand)), true, currents, pars);
				}
			}
		}

		public class ProcessingView : PXProcessingBase<TTable>
		{
			public ProcessingView()
			{
			}

			public ProcessingView(PXGraph graph)
			{
				Initialize(graph, null);
			}

			public ProcessingView(PXGraph graph, Delegate handler)
			{
				Initialize(graph, handler);
			}

			internal override BqlCommand CreateCommand() => (BqlCommand)Activator.CreateInstance(typeof(TCommand));
		}
	}
}
