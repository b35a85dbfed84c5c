// Stand-in for Acumatica: PXGenericInqGrph, the graph that lists (Def) and runs (CreateInstance) generic inquiries.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;

namespace PX.Data.Maintenance.GI
{
	public class PXGenericInqGrph : PXGraph<PXGenericInqGrph>
	{
		public PXFilter<GenericFilter> Filter;

		public PXSelect<GenericResult> Results;

		public GIDescription Description { get; private set; }

		protected virtual IEnumerable results()
		{
			if (Description == null)
			{
				throw new PXException("The generic inquiry to run is not set.");
			}
			return new GIRunner(this, Description, Filter.Current?.Values).Run();
		}

		public static IEnumerable<GIDescription> Def
		{
			get
			{
				PXGraph graph = PXGraph.CreateInstance<PXGraph>();
				List<GIDescription> descriptions = new List<GIDescription>();
				foreach (GIDesign design in graph.Select<GIDesign>().ToList())
				{
					Guid? id = design.DesignID;
					descriptions.Add(new GIDescription
					{
						DesignID = id,
						Name = design.Name,
						Design = design,
						Tables = graph.Select<GITable>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						Relations = graph.Select<GIRelation>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						Ons = graph.Select<GIOn>().Where(r => r.DesignID == id).OrderBy(r => r.RelationNbr).ThenBy(r => r.LineNbr).ToList(),
						Filters = graph.Select<GIFilter>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						Wheres = graph.Select<GIWhere>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						GroupBys = graph.Select<GIGroupBy>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						Results = graph.Select<GIResult>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList(),
						Sortings = graph.Select<GISort>().Where(r => r.DesignID == id).OrderBy(r => r.LineNbr).ToList()
					});
				}
				return descriptions;
			}
		}

		public static PXGenericInqGrph CreateInstance(GIDescription description)
		{
			if (description == null)
			{
				throw new ArgumentNullException(nameof(description));
			}
			PXGenericInqGrph graph = PXGraph.CreateInstance<PXGenericInqGrph>();
			graph.Description = description;
			return graph;
		}
	}
}
