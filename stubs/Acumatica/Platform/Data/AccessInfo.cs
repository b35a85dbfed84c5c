// Stand-in for Acumatica: AccessInfo, the session's user, business date, branch and screen (a DAC the host fills).
using System;
using PX.Data.BQL;

namespace PX.Data
{
	[Serializable]
	public class AccessInfo : PXBqlTable, IBqlTable
	{
		public abstract class userID : BqlGuid.Field<userID> { }
		public virtual Guid UserID { get; set; }

		public abstract class userName : BqlString.Field<userName> { }
		public virtual string UserName { get; set; }

		public abstract class displayName : BqlString.Field<displayName> { }
		public virtual string DisplayName { get; set; }

		public abstract class businessDate : BqlDateTime.Field<businessDate> { }
		public virtual DateTime? BusinessDate { get; set; }

		public abstract class branchID : BqlInt.Field<branchID> { }
		public virtual int? BranchID { get; set; }

		public abstract class screenID : BqlString.Field<screenID> { }
		public virtual string ScreenID { get; set; }
	}

	internal static class PXAccessInfoHolder
	{
		private static AccessInfo _current = new AccessInfo();

		public static AccessInfo Current
		{
			get => _current;
			set => _current = value ?? new AccessInfo();
		}
	}
}
