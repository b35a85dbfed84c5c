// Stand-in for Acumatica: PX.Objects.AR.CustSalesPeople, a salesperson assigned to a customer location.

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("Customer Salespersons")]
	public class CustSalesPeople : PXBqlTable, IBqlTable
	{
		#region BAccountID
		public abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		[PXDBInt(IsKey = true)]
		[PXDBDefault(typeof(Customer.bAccountID))]
		[PXUIField(DisplayName = "Customer")]
		public virtual int? BAccountID { get; set; }
		#endregion

		#region LocationID
		public abstract class locationID : PX.Data.BQL.BqlInt.Field<locationID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Location")]
		public virtual int? LocationID { get; set; }
		#endregion

		#region SalesPersonID
		public abstract class salesPersonID : PX.Data.BQL.BqlInt.Field<salesPersonID> { }
		[SalesPerson(IsKey = true)]
		[PXUIField(DisplayName = "Salesperson ID")]
		public virtual int? SalesPersonID { get; set; }
		#endregion
	}
}
