// Stand-in for Acumatica: user roles (Roles) and the roles of each user (UsersInRoles).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.SM
{
	[Serializable]
	[PXCacheName("Role")]
	public class Roles : PXBqlTable, IBqlTable
	{
		#region Rolename
		public abstract class rolename : BqlString.Field<rolename> { }
		[PXDBString(64, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Role Name", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Rolename { get; set; }
		#endregion

		#region Descr
		public abstract class descr : BqlString.Field<descr> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Role Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("User Role")]
	public class UsersInRoles : PXBqlTable, IBqlTable
	{
		#region Username
		public abstract class username : BqlString.Field<username> { }
		[PXDBString(64, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Username")]
		public virtual string Username { get; set; }
		#endregion

		#region Rolename
		public abstract class rolename : BqlString.Field<rolename> { }
		[PXDBString(64, IsUnicode = true, IsKey = true)]
		[PXUIField(DisplayName = "Role Name")]
		public virtual string Rolename { get; set; }
		#endregion
	}
}
