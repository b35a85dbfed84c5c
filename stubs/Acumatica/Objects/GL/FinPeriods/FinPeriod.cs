// Stand-in for Acumatica: PX.Objects.GL.FinPeriods.TableDefinition.FinPeriod, a financial period.

using System;
using PX.Data;

namespace PX.Objects.GL.FinPeriods.TableDefinition
{
	[Serializable]
	[PXCacheName("Financial Period")]
	public class FinPeriod : PXBqlTable, IBqlTable
	{
		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		[PXDBString(6, IsKey = true, IsFixed = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Financial Period ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string FinPeriodID { get; set; }
		#endregion
	}
}
