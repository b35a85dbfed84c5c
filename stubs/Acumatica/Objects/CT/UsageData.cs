// Stand-in for Acumatica: UsageData, a contract usage line that contract billing keeps in a PXContext slot.

namespace PX.Objects.CT
{
	public class UsageData
	{
		public int? InventoryID { get; set; }

		public string CaseCD { get; set; }

		public decimal? Qty { get; set; }

		public decimal? ExtPrice { get; set; }

		public decimal? PriceOverride { get; set; }

		public decimal? Proportion { get; set; }

		public bool? IsTranData { get; set; }

		public int? ContractDetailID { get; set; }

		public int? ContractDetailsLineNbr { get; set; }
	}
}
