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
		{
			DisplayName = "Branch";
		}

		public BranchAttribute(Type sourceType, Type searchType, bool checkRights, bool onlyActive, bool updateRelated)
			: this()
		{
		}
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
		{
			DisplayName = "Subaccount";
		}

		public SubAccountAttribute(Type accountType, Type branchType, bool accountAndBranchRequired)
			: this()
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class CashAccountAttribute : AcctSubAttribute
	{
		public CashAccountAttribute(Type branchID, Type search)
		{
			DisplayName = "Cash Account";
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class OpenPeriodAttribute : PXDBStringAttribute
	{
		public OpenPeriodAttribute(Type sourceType = null, Type branchSourceType = null, Type dateFieldType = null)
			: base(6)
		{
		}

		public bool IsHeader { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class FinPeriodIDFormattingAttribute : PXEventSubscriberAttribute
	{
	}
}
