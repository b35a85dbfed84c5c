// Stand-in for Acumatica: the earning type table (EPEarningType) that payroll earnings use.
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.EP
{
	[Serializable]
	[PXCacheName("Earning Type")]
	public class EPEarningType : PXBqlTable, IBqlTable
	{
		#region TypeCD
		public abstract class typeCD : BqlString.Field<typeCD> { }
		[PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault]
		[PXUIField(DisplayName = "Code", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string TypeCD { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Description { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}
}
