// Stand-in for Acumatica: PX.Objects.SO.SOBehavior, the automation behaviors of sales order types.

namespace PX.Objects.SO
{
	public static class SOBehavior
	{
		public const string SO = "SO";

		public const string IN = "IN";

		public const string CM = "CM";

		public const string TR = "TR";
	}
}
