// Stand-in for Acumatica: PX.Objects.GL.DAC.OrganizationLedgerLink, the link of a ledger to an organization.

using System;
using PX.Data;

namespace PX.Objects.GL.DAC
{
	[Serializable]
	[PXCacheName("Organization Ledger Link")]
	public class OrganizationLedgerLink : PXBqlTable, IBqlTable
	{
		#region OrganizationID
		public abstract class organizationID : PX.Data.BQL.BqlInt.Field<organizationID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Company")]
		public virtual int? OrganizationID { get; set; }
		#endregion

		#region LedgerID
		public abstract class ledgerID : PX.Data.BQL.BqlInt.Field<ledgerID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Ledger")]
		public virtual int? LedgerID { get; set; }
		#endregion
	}
}
