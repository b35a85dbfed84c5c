// Stand-in for Acumatica: PX.Objects.AR.Customer, a customer (a BAccount row).

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("Customer")]
	public class Customer : PX.Objects.CR.BAccount
	{
		public new abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }

		public new abstract class acctName : PX.Data.BQL.BqlString.Field<acctName> { }

		public new abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }

		public new abstract class defLocationID : PX.Data.BQL.BqlInt.Field<defLocationID> { }
	}
}
