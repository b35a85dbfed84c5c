// Stand-in for Acumatica: the inventory field attributes (AnyInventoryAttribute, INUnitAttribute).
using System;
using PX.Data;

namespace PX.Objects.IN
{
	/// <summary>A field holding an inventory id (InventoryItem.inventoryID) of any item.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class AnyInventoryAttribute : PXDBIntAttribute
	{
		public AnyInventoryAttribute()
		{
		}

		public AnyInventoryAttribute(Type search, Type substituteKey, Type descriptionField)
		{
			Search = search;
			SubstituteKey = substituteKey;
			DescriptionField = descriptionField;
		}

		/// <summary>The search listing the items.</summary>
		public Type Search { get; }

		/// <summary>The field shown instead of the id.</summary>
		public Type SubstituteKey { get; }

		/// <summary>The field shown as the item's description.</summary>
		public Type DescriptionField { get; }

		public string DisplayName { get; set; }

		public bool Filterable { get; set; }
	}

	/// <summary>A field holding a unit of measure of the item in another field.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class INUnitAttribute : PXDBStringAttribute
	{
		public INUnitAttribute(Type inventoryField)
			: base(6)
		{
			InventoryField = inventoryField;
			IsUnicode = true;
		}

		/// <summary>The field holding the item.</summary>
		public Type InventoryField { get; }

		public bool Visible { get; set; } = true;
	}
}
