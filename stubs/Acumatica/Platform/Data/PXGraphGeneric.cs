// Stand-in for Acumatica: PXGraph<TGraph>, PXGraph<TGraph, TPrimary>, graph extensions and cache extensions.
using System;
using System.Collections.Generic;

namespace PX.Data
{
	public class PXGraph<TGraph> : PXGraph
		where TGraph : PXGraph
	{
		public PXGraph()
		{
		}
	}

	public class PXGraph<TGraph, TPrimary> : PXGraph<TGraph>
		where TGraph : PXGraph
		where TPrimary : class, new()
	{
		public PXSave<TPrimary> Save;
		public PXCancel<TPrimary> Cancel;
		public PXInsert<TPrimary> Insert;
		public PXDelete<TPrimary> Delete;
		public PXCopyPasteAction<TPrimary> CopyPaste;
		public PXFirst<TPrimary> First;
		public PXPrevious<TPrimary> Previous;
		public PXNext<TPrimary> Next;
		public PXLast<TPrimary> Last;

		public PXGraph()
		{
		}
	}

	public static class PXGraphCacheExtensions
	{
		public static PXCache<T> Caches<T>(this PXGraph graph) where T : class, new()
		{
			return (PXCache<T>)graph.Caches[typeof(T)];
		}
	}

	public abstract class PXGraphExtension
	{
		internal PXGraph _graph;

		public virtual void Initialize()
		{
		}

		internal abstract void Bind(PXGraph graph, IList<PXGraphExtension> earlier);
	}

	public abstract class PXGraphExtension<TGraph> : PXGraphExtension
		where TGraph : PXGraph
	{
		public TGraph Base { get; private set; }

		internal override void Bind(PXGraph graph, IList<PXGraphExtension> earlier)
		{
			_graph = graph;
			Base = (TGraph)graph;
		}
	}

	public abstract class PXGraphExtension<TExtension1, TGraph> : PXGraphExtension
		where TExtension1 : PXGraphExtension<TGraph>
		where TGraph : PXGraph
	{
		public TGraph Base { get; private set; }
		public TExtension1 Base1 { get; private set; }

		internal override void Bind(PXGraph graph, IList<PXGraphExtension> earlier)
		{
			_graph = graph;
			Base = (TGraph)graph;
			foreach (PXGraphExtension e in earlier)
				if (e is TExtension1 b)
					Base1 = b;
		}
	}

	public abstract class PXCacheExtension
	{
		internal object _base;
	}

	public abstract class PXCacheExtension<Table> : PXCacheExtension
		where Table : class
	{
		public Table Base => (Table)_base;
	}

	public abstract class PXCacheExtension<Extension1, Table> : PXCacheExtension
		where Extension1 : PXCacheExtension<Table>
		where Table : class
	{
		public Table Base => (Table)_base;
	}
}
