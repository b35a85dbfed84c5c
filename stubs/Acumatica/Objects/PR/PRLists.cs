// Stand-in for Acumatica: payroll value lists (PayrollType, BatchStatus).
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.PR
{
	public static class PayrollType
	{
		public const string Regular = "REG";
		public const string Special = "SPC";

		public class BatchListAttribute : PXStringListAttribute
		{
			public BatchListAttribute()
				: base(new[] { Regular, Special }, new[] { "Regular", "Special" })
			{
			}
		}
	}

	public static class BatchStatus
	{
		public const string Open = "O";
		public const string Closed = "C";

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute()
				: base(new[] { Open, Closed }, new[] { "Open", "Closed" })
			{
			}
		}

		public class closed : BqlString.Constant<closed>
		{
			public closed()
				: base(Closed)
			{
			}
		}
	}
}
