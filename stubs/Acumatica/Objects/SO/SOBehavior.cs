// Stand-in for Acumatica: PX.Objects.SO.SOBehavior, the automation behaviors of sales order types.

namespace PX.Objects.SO
{
	public static class SOBehavior
	{
		/// <summary>Sales Order.</summary>
		public const string SO = "SO";

		/// <summary>Invoice.</summary>
		public const string IN = "IN";

		/// <summary>Credit Memo.</summary>
		public const string CM = "CM";

		/// <summary>Transfer.</summary>
		public const string TR = "TR";
	}
}
