// Stand-in for Acumatica: PX.Objects.GL.BatchModule (module codes of batches) and LedgerBalanceType (ledger balance types).

using PX.Data;

namespace PX.Objects.GL
{
	public class BatchModule
	{
		public const string GL = "GL";
		public const string AR = "AR";
		public const string AP = "AP";

		public class moduleGL : PX.Data.BQL.BqlString.Constant<moduleGL>
		{
			public moduleGL() : base(GL) { }
		}
	}

	public class LedgerBalanceType
	{
		public const string Actual = "A";
		public const string Report = "R";
		public const string Statistical = "S";
		public const string Budget = "B";

		public class budget : PX.Data.BQL.BqlString.Constant<budget>
		{
			public budget() : base(Budget) { }
		}

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute()
				: base(
					new[] { Actual, Report, Statistical, Budget },
					new[] { "Actual", "Reporting", "Statistical", "Budget" })
			{
			}
		}
	}
}
