// Stand-in for Acumatica: the business account table (BAccount) and its read-only alias BAccountR.
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CR
{
	[Serializable]
	[PXCacheName("Business Account")]
	public class BAccount : PXBqlTable, IBqlTable
	{
		#region BAccountID
		public abstract class bAccountID : BqlInt.Field<bAccountID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Account ID", Visible = false)]
		public virtual int? BAccountID { get; set; }
		#endregion

		#region AcctCD
		public abstract class acctCD : BqlString.Field<acctCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true, InputMask = "")]
		[PXUIField(DisplayName = "Account ID")]
		public virtual string AcctCD { get; set; }
		#endregion

		#region AcctName
		public abstract class acctName : BqlString.Field<acctName> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Account Name")]
		public virtual string AcctName { get; set; }
		#endregion

		#region Type
		public abstract class type : BqlString.Field<type> { }
		[PXDBString(2, IsFixed = true)]
		[PXUIField(DisplayName = "Type")]
		public virtual string Type { get; set; }
		#endregion

		#region DefLocationID
		public abstract class defLocationID : BqlInt.Field<defLocationID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Default Location")]
		public virtual int? DefLocationID { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Business Account")]
	public class BAccountR : BAccount
	{
		public new abstract class bAccountID : BqlInt.Field<bAccountID> { }
		public new abstract class acctCD : BqlString.Field<acctCD> { }
	}
}
