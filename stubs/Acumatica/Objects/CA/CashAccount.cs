// Stand-in for Acumatica: PX.Objects.CA.CashAccount, a cash account.

using System;
using PX.Data;

namespace PX.Objects.CA
{
	[Serializable]
	[PXCacheName("Cash Account")]
	public class CashAccount : PXBqlTable, IBqlTable
	{
		#region CashAccountID
		public abstract class cashAccountID : PX.Data.BQL.BqlInt.Field<cashAccountID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Cash Account ID", Visible = false)]
		public virtual int? CashAccountID { get; set; }
		#endregion

		#region CashAccountCD
		public abstract class cashAccountCD : PX.Data.BQL.BqlString.Field<cashAccountCD> { }
		[PXDBString(10, IsKey = true, IsUnicode = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Cash Account", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string CashAccountCD { get; set; }
		#endregion

		#region ClearingAccount
		public abstract class clearingAccount : PX.Data.BQL.BqlBool.Field<clearingAccount> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Requires Clearing")]
		public virtual bool? ClearingAccount { get; set; }
		#endregion
	}
}
