// Stand-in for Acumatica: PX.Objects.GL.Branch, a branch of an organization.

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[Serializable]
	[PXCacheName("Branch")]
	public class Branch : PXBqlTable, IBqlTable
	{
		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Branch ID", Visible = false)]
		public virtual int? BranchID { get; set; }
		#endregion

		#region BranchCD
		public abstract class branchCD : PX.Data.BQL.BqlString.Field<branchCD> { }
		[PXDBString(30, IsKey = true, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCCCCCCCCCCCCCCCCC")]
		[PXDefault]
		[PXUIField(DisplayName = "Branch ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string BranchCD { get; set; }
		#endregion

		#region BAccountID
		public abstract class bAccountID : PX.Data.BQL.BqlInt.Field<bAccountID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Business Account", Visible = false)]
		public virtual int? BAccountID { get; set; }
		#endregion

		#region OrganizationID
		public abstract class organizationID : PX.Data.BQL.BqlInt.Field<organizationID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Company")]
		public virtual int? OrganizationID { get; set; }
		#endregion

		#region LedgerID
		public abstract class ledgerID : PX.Data.BQL.BqlInt.Field<ledgerID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Posting Ledger")]
		public virtual int? LedgerID { get; set; }
		#endregion
	}
}
