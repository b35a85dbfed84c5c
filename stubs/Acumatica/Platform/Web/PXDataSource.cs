// Stand-in for Acumatica: the page's data source, which names the graph (screen) the page works with.
using System;
using System.Reflection;
using System.Web.UI;
using PX.Data;

namespace PX.Web.UI
{
	public abstract class PXBaseDataSource : Control
	{
		private PXGraph dataGraph;

		public PXGraph DataGraph
		{
			get
			{
				if (dataGraph == null)
				{
					dataGraph = CreateDataGraph();
				}
				return dataGraph;
			}
		}

		protected abstract PXGraph CreateDataGraph();
	}

	public class PXDataSource : PXBaseDataSource
	{
		public string TypeName { get; set; }

		protected override PXGraph CreateDataGraph()
		{
			if (string.IsNullOrEmpty(TypeName))
			{
				throw new InvalidOperationException("The data source has no TypeName.");
			}
			Type graphType = Type.GetType(TypeName);
			if (graphType == null)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					graphType = assembly.GetType(TypeName);
					if (graphType != null)
					{
						break;
					}
				}
			}
			if (graphType == null || !typeof(PXGraph).IsAssignableFrom(graphType))
			{
				throw new InvalidOperationException(string.Format("The graph type '{0}' cannot be found.", TypeName));
			}
			return PXGraph.CreateInstance(graphType);
		}
	}
}
