// Stand-in for Acumatica: the employee (EPEmployee), a BAccount row.
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.CR;

namespace PX.Objects.EP
{
	[Serializable]
	[PXCacheName("Employee")]
	public class EPEmployee : BAccount
	{
		public new abstract class bAccountID : BqlInt.Field<bAccountID> { }
		public new abstract class acctCD : BqlString.Field<acctCD> { }
		public new abstract class acctName : BqlString.Field<acctName> { }
		public new abstract class noteID : BqlGuid.Field<noteID> { }

		#region UserID
		public abstract class userID : BqlGuid.Field<userID> { }
		[PXDBGuid]
		[PXUIField(DisplayName = "Employee Login")]
		public virtual Guid? UserID { get; set; }
		#endregion

		#region SalesPersonID
		public abstract class salesPersonID : BqlInt.Field<salesPersonID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Salesperson")]
		public virtual int? SalesPersonID { get; set; }
		#endregion

		#region SupervisorID
		public abstract class supervisorID : BqlInt.Field<supervisorID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Reports To")]
		public virtual int? SupervisorID { get; set; }
		#endregion
	}
}
