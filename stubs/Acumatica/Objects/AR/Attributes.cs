// Stand-in for Acumatica: AR field attributes CustomerAttribute and SalesPersonAttribute (integer id fields with a selector).

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class CustomerAttribute : PXDBIntAttribute
	{
		public CustomerAttribute()
		{
		}

		public CustomerAttribute(Type search)
		{
		}

		public string DisplayName { get; set; } = "Customer";

		public Type DescriptionField { get; set; }

		public PXUIVisibility Visibility { get; set; }

		public bool Filterable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class SalesPersonAttribute : PXDBIntAttribute
	{
		public SalesPersonAttribute()
		{
		}

		public string DisplayName { get; set; } = "Salesperson ID";

		public Type DescriptionField { get; set; }

		public PXUIVisibility Visibility { get; set; }
	}
}
