// Stand-in for Acumatica: PX.Objects.SO.SOOrderType, a sales order type.

using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.SO
{
	[Serializable]
	[PXCacheName("Order Type")]
	public class SOOrderType : PXBqlTable, IBqlTable
	{
		#region OrderType
		public abstract class orderType : PX.Data.BQL.BqlString.Field<orderType> { }
		[PXDBString(2, IsKey = true, IsFixed = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Order Type")]
		public virtual string OrderType { get; set; }
		#endregion

		#region Behavior
		public abstract class behavior : PX.Data.BQL.BqlString.Field<behavior> { }
		[PXDBString(2, IsFixed = true)]
		[PXDefault(SOBehavior.SO)]
		[PXUIField(DisplayName = "Automation Behavior")]
		public virtual string Behavior { get; set; }
		#endregion
	}
}
