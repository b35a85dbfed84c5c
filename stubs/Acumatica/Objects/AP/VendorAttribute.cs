// Stand-in for Acumatica: PX.Objects.AP.VendorAttribute, a vendor id field (BAccountID of a Vendor).

using System;
using PX.Data;

namespace PX.Objects.AP
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class VendorAttribute : PXDBIntAttribute
	{
		public VendorAttribute()
		{
		}

		public string DisplayName { get; set; } = "Vendor";
	}
}
