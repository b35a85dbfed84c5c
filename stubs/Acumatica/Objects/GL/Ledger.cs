// Stand-in for Acumatica: PX.Objects.GL.Ledger, a GL ledger.

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[Serializable]
	[PXCacheName("Ledger")]
	public class Ledger : PXBqlTable, IBqlTable
	{
		#region LedgerID
		public abstract class ledgerID : PX.Data.BQL.BqlInt.Field<ledgerID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Ledger ID", Visible = false)]
		public virtual int? LedgerID { get; set; }
		#endregion

		#region LedgerCD
		public abstract class ledgerCD : PX.Data.BQL.BqlString.Field<ledgerCD> { }
		[PXDBString(10, IsKey = true, IsUnicode = true, InputMask = ">CCCCCCCCCC")]
		[PXDefault]
		[PXUIField(DisplayName = "Ledger", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string LedgerCD { get; set; }
		#endregion

		#region Descr
		public abstract class descr : PX.Data.BQL.BqlString.Field<descr> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region BalanceType
		public abstract class balanceType : PX.Data.BQL.BqlString.Field<balanceType> { }
		[PXDBString(1, IsFixed = true)]
		[PXDefault(LedgerBalanceType.Actual)]
		[LedgerBalanceType.List]
		[PXUIField(DisplayName = "Balance Type")]
		public virtual string BalanceType { get; set; }
		#endregion
	}
}
