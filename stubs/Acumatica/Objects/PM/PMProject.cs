// Stand-in for Acumatica: the project (PMProject), a Contract row of base type "P".
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.CT;

namespace PX.Objects.PM
{
	[Serializable]
	[PXCacheName("Project")]
	public class PMProject : Contract
	{
		public new abstract class contractID : BqlInt.Field<contractID> { }
		public new abstract class contractCD : BqlString.Field<contractCD> { }
		public new abstract class baseType : BqlString.Field<baseType> { }
		public new abstract class nonProject : BqlBool.Field<nonProject> { }
		public new abstract class customerID : BqlInt.Field<customerID> { }
		public new abstract class locationID : BqlInt.Field<locationID> { }
		public new abstract class noteID : BqlGuid.Field<noteID> { }
	}
}
