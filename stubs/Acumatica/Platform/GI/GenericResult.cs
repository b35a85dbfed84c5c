// Stand-in for Acumatica: the row and filter of a running generic inquiry (GenericResult, GenericFilter).
using System;
using System.Collections.Generic;

namespace PX.Data.Maintenance.GI
{
	/// <summary>
	/// A result row of a generic inquiry: the row of each table by its alias, and under "GenericResult" a
	/// dictionary of the calculated (formula or aggregate) columns.
	/// </summary>
	[Serializable]
	[PXCacheName("Generic Inquiry Result Row")]
	public class GenericResult : PXBqlTable, IBqlTable
	{
		public virtual Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	}

	/// <summary>The parameter values of a generic inquiry, by parameter name.</summary>
	[Serializable]
	[PXCacheName("Generic Inquiry Parameters")]
	public class GenericFilter : PXBqlTable, IBqlTable
	{
		public virtual Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	}
}
