// Stand-in for Acumatica: a business account's location (Location).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CR
{
	[Serializable]
	[PXCacheName("Location")]
	public class Location : PXBqlTable, IBqlTable
	{
		public abstract class bAccountID : BqlInt.Field<bAccountID> { }
		[PXDBInt(IsKey = true)]
		public virtual int? BAccountID { get; set; }

		public abstract class locationID : BqlInt.Field<locationID> { }
		[PXDBIdentity]
		public virtual int? LocationID { get; set; }

		public abstract class locationCD : BqlString.Field<locationCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Location ID")]
		public virtual string LocationCD { get; set; }
	}
}
