// Stand-in for Acumatica: the DAC base types (IBqlTable, PXBqlTable, IBqlTableSystemDataStorage, ISortOrder).
using System;

namespace PX.Data
{
	/// <summary>A data access class (DAC): one row of a table.</summary>
	public interface IBqlTable
	{
	}

	/// <summary>Base class of the DACs.</summary>
	[Serializable]
	public abstract class PXBqlTable : IBqlTable
	{
	}

	/// <summary>Marks a DAC whose table keeps the system columns (tenant, audit fields).</summary>
	public interface IBqlTableSystemDataStorage
	{
	}

	/// <summary>A row ordered by the user in a grid: SortOrder keeps the order, LineNbr the line.</summary>
	public interface ISortOrder
	{
		int? SortOrder { get; set; }
		int? LineNbr { get; }
	}
}
