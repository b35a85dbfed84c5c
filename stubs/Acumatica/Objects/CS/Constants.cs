// Stand-in for Acumatica: the numeric BQL constants of PX.Objects.CS that the package compares with.

namespace PX.Objects.CS
{
	public class decimal0 : PX.Data.BQL.BqlDecimal.Constant<decimal0>
	{
		public decimal0() : base(0m) { }
	}
}
