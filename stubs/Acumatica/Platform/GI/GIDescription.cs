// Stand-in for Acumatica: GIDescription, a generic inquiry with all its parts, as PXGenericInqGrph.Def lists it.
using System;
using System.Collections.Generic;

namespace PX.Data.Maintenance.GI
{
	public class GIDescription
	{
		public Guid? DesignID { get; set; }

		public string Name { get; set; }

		public GIDesign Design { get; set; }

		public IEnumerable<GITable> Tables { get; set; } = new List<GITable>();

		public IEnumerable<GIRelation> Relations { get; set; } = new List<GIRelation>();

		public IEnumerable<GIOn> Ons { get; set; } = new List<GIOn>();

		public IEnumerable<GIFilter> Filters { get; set; } = new List<GIFilter>();

		public IEnumerable<GIWhere> Wheres { get; set; } = new List<GIWhere>();

		public IEnumerable<GIGroupBy> GroupBys { get; set; } = new List<GIGroupBy>();

		public IEnumerable<GIResult> Results { get; set; } = new List<GIResult>();

		public IEnumerable<GISort> Sortings { get; set; } = new List<GISort>();
	}
}
