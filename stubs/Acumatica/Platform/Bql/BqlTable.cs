// Stand-in for Acumatica: the DAC base types (IBqlTable, PXBqlTable, IBqlTableSystemDataStorage, ISortOrder).
using System;

namespace PX.Data
{
	public interface IBqlTable
	{
	}

	[Serializable]
	public abstract class PXBqlTable : IBqlTable
	{
	}

	public interface IBqlTableSystemDataStorage
	{
	}

	public interface ISortOrder
	{
		int? SortOrder { get; set; }
		int? LineNbr { get; }
	}
}
