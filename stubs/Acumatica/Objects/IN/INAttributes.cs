// Stand-in for Acumatica: the inventory field attributes (AnyInventoryAttribute, INUnitAttribute).
using System;
using PX.Data;

namespace PX.Objects.IN
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class AnyInventoryAttribute : PXDBIntAttribute
	{
		public AnyInventoryAttribute()
		{
		}

		public AnyInventoryAttribute(Type search, Type substituteKey, Type descriptionField)
		{
		}

		public string DisplayName { get; set; }

		public bool Filterable { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class INUnitAttribute : PXDBStringAttribute
	{
		public INUnitAttribute(Type inventoryField)
			: base(6)
		{
			IsUnicode = true;
		}

		public bool Visible { get; set; } = true;
	}
}
