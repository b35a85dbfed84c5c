/*
 * Replaces the attributes of the CustSalesPeople SalesPersonID column. The column stays a key that
 * defaults from, and is parented to, the current SalesPerson record. It is picked through the
 * SALESPER dimension selector, which shows the sales person code and description, and is labelled
 * "Orig SP ID".
 */
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.AR.CacheExtensions
{
	[PXNonInstantiatedExtension]
	public sealed class TALMETIACustSalesPeople_ExistingColumn : PXCacheExtension<CustSalesPeople>
	{
		public static bool IsActive()
		{
			return true;
		}

		#region SalesPersonID
		public abstract class salesPersonID : PX.Data.BQL.BqlInt.Field<salesPersonID> { }

		[PXDBDefault(typeof(SalesPerson.salesPersonID))]
		[PXDBInt(IsKey = true)]
		[PXDimensionSelector("SALESPER", typeof(Search<SalesPerson.salesPersonID>), typeof(SalesPerson.salesPersonCD), DescriptionField = typeof(SalesPerson.descr))]
		[PXUIField(DisplayName = "Orig SP ID")]
		[PXParent(typeof(Select<SalesPerson, Where<SalesPerson.salesPersonID, Equal<Current<CustSalesPeople.salesPersonID>>>>))]
		public int? SalesPersonID { get; set; }
		#endregion
	}
}
