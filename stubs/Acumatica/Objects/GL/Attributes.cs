// Stand-in for Acumatica: GL field attributes BranchAttribute, AccountAttribute, SubAccountAttribute, CashAccountAttribute, OpenPeriodAttribute and FinPeriodIDFormattingAttribute.

using System;
using PX.Data;

namespace PX.Objects.GL
{
	/// <summary>Integer id field of a GL entity (account, subaccount, branch ...) that can be a database field or not.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class AcctSubAttribute : PXDBIntAttribute
	{
		/// <summary>False when the field is not stored (a filter field).</summary>
		public bool IsDBField { get; set; } = true;

		public string DisplayName { get; set; }

		public PXUIVisibility Visibility { get; set; }

		public bool Required { get; set; }

		public Type DescriptionField { get; set; }

		public PXPersistingCheck PersistingCheck { get; set; } = PXPersistingCheck.Null;
	}

	/// <summary>Branch id field (BranchID of a Branch).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class BranchAttribute : AcctSubAttribute
	{
		public BranchAttribute()
			: this(null, null, true, true, true)
		{
		}

		/// <param name="sourceType">The field the branch defaults from (defaults to the user's branch when null).</param>
		/// <param name="searchType">The BQL search that lists the allowed branches (all branches when null).</param>
		public BranchAttribute(Type sourceType, Type searchType, bool checkRights, bool onlyActive, bool updateRelated)
		{
			SourceType = sourceType;
			SearchType = searchType ?? typeof(Search<Branch.branchID>);
			CheckRights = checkRights;
			OnlyActive = onlyActive;
			UpdateRelated = updateRelated;
			DisplayName = "Branch";
		}

		public Type SourceType { get; }

		public Type SearchType { get; }

		public bool CheckRights { get; }

		public bool OnlyActive { get; }

		public bool UpdateRelated { get; }
	}

	/// <summary>GL account id field.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class AccountAttribute : AcctSubAttribute
	{
		public AccountAttribute()
		{
			DisplayName = "Account";
		}
	}

	/// <summary>GL subaccount id field.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class SubAccountAttribute : AcctSubAttribute
	{
		public SubAccountAttribute()
			: this(null, null, false)
		{
		}

		/// <param name="accountType">The account field the subaccount belongs to.</param>
		/// <param name="branchType">The branch field the subaccount belongs to.</param>
		/// <param name="accountAndBranchRequired">True when the subaccount is required only once the account and branch are set.</param>
		public SubAccountAttribute(Type accountType, Type branchType, bool accountAndBranchRequired)
		{
			AccountType = accountType;
			BranchType = branchType;
			AccountAndBranchRequired = accountAndBranchRequired;
			DisplayName = "Subaccount";
		}

		public Type AccountType { get; }

		public Type BranchType { get; }

		public bool AccountAndBranchRequired { get; }
	}

	/// <summary>Cash account id field (CashAccountID of a PX.Objects.CA.CashAccount).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class CashAccountAttribute : AcctSubAttribute
	{
		/// <param name="branchID">The branch field the cash account belongs to.</param>
		/// <param name="search">The BQL search that lists the allowed cash accounts.</param>
		public CashAccountAttribute(Type branchID, Type search)
		{
			BranchType = branchID;
			SearchType = search;
			DisplayName = "Cash Account";
		}

		public Type BranchType { get; }

		public Type SearchType { get; }
	}

	/// <summary>Financial period id field (six characters, YYYYPP) that lists the open periods.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class OpenPeriodAttribute : PXDBStringAttribute
	{
		/// <param name="sourceType">The field the period defaults from.</param>
		/// <param name="branchSourceType">The branch field whose calendar is used.</param>
		/// <param name="dateFieldType">The date field the period is derived from.</param>
		public OpenPeriodAttribute(Type sourceType = null, Type branchSourceType = null, Type dateFieldType = null)
			: base(6)
		{
			SourceType = sourceType;
			BranchSourceType = branchSourceType;
			DateFieldType = dateFieldType;
		}

		public Type SourceType { get; }

		public Type BranchSourceType { get; }

		public Type DateFieldType { get; }

		/// <summary>True on a document header (the period is validated there).</summary>
		public bool IsHeader { get; set; }
	}

	/// <summary>Shows a financial period id (YYYYPP) as PP-YYYY on screens.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class FinPeriodIDFormattingAttribute : PXEventSubscriberAttribute
	{
	}
}
