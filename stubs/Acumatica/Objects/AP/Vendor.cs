// Stand-in for Acumatica: PX.Objects.AP.Vendor, a vendor (a BAccount row).

using System;
using PX.Data;

namespace PX.Objects.AP
{
	[Serializable]
	[PXCacheName("Vendor")]
	public class Vendor : PX.Objects.CR.BAccount
	{
		public new abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
	}
}
