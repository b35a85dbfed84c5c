using System;
using PX.Data;

namespace AdvancedCommission.CW.DAC
{
	/// <summary>
	/// Unbound holder of the licence check result of a screen.
	/// </summary>
	[Serializable]
	[PXHidden]
	public class TALMETIALicense : PXBqlTable, IBqlTable
	{
		#region IsLicensed
		[PXBool]
		public virtual bool? IsLicensed { get; set; }
		public abstract class isLicensed : PX.Data.BQL.BqlBool.Field<isLicensed> { }
		#endregion
	}
}
