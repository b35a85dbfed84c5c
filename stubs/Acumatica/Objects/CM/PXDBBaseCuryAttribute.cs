// Stand-in for Acumatica: PX.Objects.CM.PXDBBaseCuryAttribute, a decimal database field in base currency.

using System;
using PX.Data;

namespace PX.Objects.CM
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class | AttributeTargets.Method)]
	public class PXDBBaseCuryAttribute : PXDBDecimalAttribute
	{
		public PXDBBaseCuryAttribute()
		{
		}
	}
}
