// Stand-in for Acumatica: payroll field attributes (EmployeeAttribute, PREarningTypeSelectorAttribute, PRPayGroupPeriodIDAttribute).
using System;
using PX.Data;
using PX.Objects.EP;

namespace PX.Objects.PR
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class EmployeeAttribute : PXDBIntAttribute
	{
		public EmployeeAttribute(bool onlyActive)
		{
			OnlyActive = onlyActive;
		}

		public bool OnlyActive { get; }

		public string DisplayName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class PREarningTypeSelectorAttribute : PXSelectorAttribute
	{
		public PREarningTypeSelectorAttribute()
			: this(null)
		{
		}

		public PREarningTypeSelectorAttribute(Type restriction)
			: base(typeof(EPEarningType.typeCD))
		{
			Restriction = restriction;
		}

		public Type Restriction { get; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class PRPayGroupPeriodIDAttribute : PXStringAttribute
	{
		public PRPayGroupPeriodIDAttribute(Type payGroupField, Type startDateField, Type searchType, Type endDateField,
			Type tranDateField, bool redefaultOnDateChanged, Type defaultType, bool isPeriodRequired)
			: base(6)
		{
			PayGroupField = payGroupField;
			StartDateField = startDateField;
			SearchType = searchType;
			EndDateField = endDateField;
			TranDateField = tranDateField;
			RedefaultOnDateChanged = redefaultOnDateChanged;
			DefaultType = defaultType;
			IsPeriodRequired = isPeriodRequired;
			IsFixed = true;
		}

		public Type PayGroupField { get; }

		public Type StartDateField { get; }

		public Type SearchType { get; }

		public Type EndDateField { get; }

		public Type TranDateField { get; }

		public bool RedefaultOnDateChanged { get; }

		public Type DefaultType { get; }

		public bool IsPeriodRequired { get; }
	}
}
