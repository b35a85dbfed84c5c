// Stand-in for Acumatica: the row and filter of a running generic inquiry (GenericResult, GenericFilter).
using System;
using System.Collections.Generic;

namespace PX.Data.Maintenance.GI
{
	[Serializable]
	[PXCacheName("Generic Inquiry Result Row")]
	public class GenericResult : PXBqlTable, IBqlTable
	{
		public virtual Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	}

	[Serializable]
	[PXCacheName("Generic Inquiry Parameters")]
	public class GenericFilter : PXBqlTable, IBqlTable
	{
		public virtual Dictionary<string, object> Values { get; set; } = new Dictionary<string, object>();
	}
}
