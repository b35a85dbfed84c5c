/*
 * Adds an integer field to the business account record that holds a cash account, labelled "Slspsn
 * AP Bill Cash Acct Sub". Its selector, tied to the branch, lists only cash accounts that the
 * current user may access, that are not clearing accounts, and that have a payment method enabled
 * for AP.
 */
using PX.Data;
using PX.Objects.CA;
using PX.Objects.GL;

namespace AdvancedCommission.CR.CacheExtensions
{
	public sealed class CWACBAccountExt : PXCacheExtension<PX.Objects.CR.BAccount>
	{
		public static bool IsActive()
		{
			return true;
		}

		#region UsrCWACAPBillCashActOverride
		public abstract class usrCWACAPBillCashActOverride : PX.Data.BQL.BqlInt.Field<usrCWACAPBillCashActOverride> { }

		[PX.Objects.GL.CashAccount(
			typeof(Branch.branchID),
			typeof(Search2<CashAccount.cashAccountID,
				InnerJoin<PaymentMethodAccount,
					On<PaymentMethodAccount.cashAccountID, Equal<CashAccount.cashAccountID>>>,
				Where2<Match<Current<AccessInfo.userName>>,
					And<CashAccount.clearingAccount, Equal<False>,
					And<PaymentMethodAccount.useForAP, Equal<True>>>>>),
			Visibility = PXUIVisibility.Visible,
			DisplayName = "Slspsn AP Bill Cash Acct Sub")]
		public int? UsrCWACAPBillCashActOverride { get; set; }
		#endregion
	}
}
