// Stand-in for Acumatica: GL field attributes BranchAttribute, AccountAttribute, SubAccountAttribute, CashAccountAttribute, OpenPeriodAttribute and FinPeriodIDFormattingAttribute.

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class AcctSubAttribute : PXDBIntAttribute
	{
		public bool IsDBField { get; set; } = true;

		public string DisplayName { get; set; }

		public PXUIVisibility Visibility { get; set; }

		public bool Required { get; set; }

		public Type DescriptionField { get; set; }

		public PXPersistingCheck PersistingCheck { get; set; } = PXPersistingCheck.Null;
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class BranchAttribute : AcctSubAttribute
	{
		public BranchAttribute()
			: this(null, null, true, true, true)
		{
		}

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

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class AccountAttribute : AcctSubAttribute
	{
		public AccountAttribute()
		{
			DisplayName = "Account";
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class SubAccountAttribute : AcctSubAttribute
	{
		public SubAccountAttribute()
			: this(null, null, false)
		{
		}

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

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class CashAccountAttribute : AcctSubAttribute
	{
		public CashAccountAttribute(Type branchID, Type search)
		{
			BranchType = branchID;
			SearchType = search;
			DisplayName = "Cash Account";
		}

		public Type BranchType { get; }

		public Type SearchType { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class OpenPeriodAttribute : PXDBStringAttribute
	{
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

		public bool IsHeader { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class FinPeriodIDFormattingAttribute : PXEventSubscriberAttribute
	{
	}
}
