// Stand-in for Acumatica: PX.Objects.GL.FinPeriods.TableDefinition.FinPeriod, a financial period.

using System;
using PX.Data;

namespace PX.Objects.GL.FinPeriods.TableDefinition
{
	[Serializable]
	[PXCacheName("Financial Period")]
	public class FinPeriod : PXBqlTable, IBqlTable
	{
		#region OrganizationID
		public abstract class organizationID : PX.Data.BQL.BqlInt.Field<organizationID> { }
		[PXDBInt(IsKey = true)]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Company", Visible = false)]
		public virtual int? OrganizationID { get; set; }
		#endregion

		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		[PXDBString(6, IsKey = true, IsFixed = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Financial Period ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string FinPeriodID { get; set; }
		#endregion
	}
}
