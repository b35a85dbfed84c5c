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
		}

		public string DisplayName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class PREarningTypeSelectorAttribute : PXSelectorAttribute
	{
		public PREarningTypeSelectorAttribute()
			: base(typeof(EPEarningType.typeCD))
		{
		}

		public PREarningTypeSelectorAttribute(Type restriction)
			: base(typeof(EPEarningType.typeCD))
		{
		}
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class PRPayGroupPeriodIDAttribute : PXStringAttribute
	{
		public PRPayGroupPeriodIDAttribute(Type payGroupField, Type startDateField, Type searchType, Type endDateField,
			Type tranDateField, bool redefaultOnDateChanged, Type defaultType, bool isPeriodRequired)
			: base(6)
		{
			IsFixed = true;
		}
	}
}
