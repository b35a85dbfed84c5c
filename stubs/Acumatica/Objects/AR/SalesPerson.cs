// Stand-in for Acumatica: PX.Objects.AR.SalesPerson, a salesperson.

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("Salesperson")]
	public class SalesPerson : PXBqlTable, IBqlTable
	{
		public class PK : PX.Data.ReferentialIntegrity.Attributes.PrimaryKeyOf<SalesPerson>.By<salesPersonID>
		{
			public static SalesPerson Find(PXGraph graph, int? salesPersonID) => FindBy(graph, salesPersonID);
		}

		#region SalesPersonID
		public abstract class salesPersonID : PX.Data.BQL.BqlInt.Field<salesPersonID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Salesperson ID", Visible = false)]
		public virtual int? SalesPersonID { get; set; }
		#endregion

		#region SalesPersonCD
		public abstract class salesPersonCD : PX.Data.BQL.BqlString.Field<salesPersonCD> { }
		[PXDBString(15, IsKey = true, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault]
		[PXUIField(DisplayName = "Salesperson ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string SalesPersonCD { get; set; }
		#endregion

		#region Descr
		public abstract class descr : PX.Data.BQL.BqlString.Field<descr> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Name", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : PX.Data.BQL.BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion
	}
}
