// Stand-in for Acumatica: CustomerMaint's current customer and its locations; a new customer's default location is
// created with it and becomes its DefLocationID when saved.
using System.Linq;
using PX.Data;
using PX.Objects.CR;

namespace PX.Objects.AR
{
	public partial class CustomerMaint
	{
		public PXSelect<Customer, Where<Customer.bAccountID, Equal<Current<Customer.bAccountID>>>> CurrentCustomer;

		public PXSelect<Location, Where<Location.bAccountID, Equal<Current<Customer.bAccountID>>>> Locations;

		protected virtual void Customer_RowInserted(PXCache sender, PXRowInsertedEventArgs e)
		{
			Customer row = (Customer)e.Row;
			if (row.DefLocationID == null)
				Locations.Insert(new Location { BAccountID = row.BAccountID, LocationCD = "MAIN" });
		}

		protected virtual void Customer_RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			Customer row = (Customer)e.Row;
			if (e.Operation == PXDBOperation.Insert && row.DefLocationID == null)
				row.DefLocationID = Caches[typeof(Location)].Inserted.Cast<Location>().FirstOrDefault(l => l.BAccountID == row.BAccountID)?.LocationID;
		}
	}
}
