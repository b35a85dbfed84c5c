// Stand-in for Acumatica: PX.Objects.SO.CopyParamFilter, the parameters of the Copy Order action.

using System;
using PX.Data;
using PX.Objects.AR;

namespace PX.Objects.SO
{
	[Serializable]
	public class CopyParamFilter : PXBqlTable, IBqlTable
	{
		#region OrderType
		public abstract class orderType : PX.Data.BQL.BqlString.Field<orderType> { }
		[PXString(2, IsFixed = true)]
		[PXUIField(DisplayName = "Order Type")]
		public virtual string OrderType { get; set; }
		#endregion

		#region OrderNbr
		public abstract class orderNbr : PX.Data.BQL.BqlString.Field<orderNbr> { }
		[PXString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Order Nbr.")]
		public virtual string OrderNbr { get; set; }
		#endregion
	}
}
