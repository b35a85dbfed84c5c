using System;
using PX.Data;
using AdvancedCommission.CW.Descriptor.Attributes;

namespace AdvancedCommission.CW.DAC
{
	/// <summary>
	/// A commission status and whether commissions in it may be loaded to the GL.
	/// </summary>
	[Serializable]
	[PXCacheName("Commission Status GL Setup")]
	public class TALMETIACommissionStatusGLSetup : PXBqlTable, IBqlTable
	{
		#region StatusName
		[PXDBString(1, IsKey = true, IsFixed = true)]
		[PXDefault]
		[TALMETIACommissionCalculationStatus]
		[PXUIField(DisplayName = "Commission Status")]
		public virtual string StatusName { get; set; }
		public abstract class statusName : PX.Data.BQL.BqlString.Field<statusName> { }
		#endregion

		#region Allowed
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Allowed")]
		public virtual bool? Allowed { get; set; }
		public abstract class allowed : PX.Data.BQL.BqlBool.Field<allowed> { }
		#endregion
	}
}
