// Stand-in for Acumatica: the reason code table (ReasonCode) and its usage list (ReasonCodeUsages).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CS
{
	[Serializable]
	[PXCacheName("Reason Code")]
	public class ReasonCode : PXBqlTable, IBqlTable
	{
		#region ReasonCodeID
		public abstract class reasonCodeID : BqlString.Field<reasonCodeID> { }
		[PXDBString(20, IsUnicode = true, IsKey = true, InputMask = ">aaaaaaaaaaaaaaaaaaaa")]
		[PXDefault]
		[PXUIField(DisplayName = "Reason Code", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string ReasonCodeID { get; set; }
		#endregion

		#region Descr
		public abstract class descr : BqlString.Field<descr> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region Usage
		public abstract class usage : BqlString.Field<usage> { }
		[PXDBString(1, IsFixed = true)]
		[PXDefault]
		[ReasonCodeUsages.List]
		[PXUIField(DisplayName = "Usage")]
		public virtual string Usage { get; set; }
		#endregion

		#region AccountID
		public abstract class accountID : BqlInt.Field<accountID> { }
		[PXDBInt]
		[PXDefault]
		[PXUIField(DisplayName = "Account")]
		public virtual int? AccountID { get; set; }
		#endregion

		#region SubID
		public abstract class subID : BqlInt.Field<subID> { }
		[PXDBInt]
		[PXDefault]
		[PXUIField(DisplayName = "Sub.")]
		public virtual int? SubID { get; set; }
		#endregion

		#region SalesAcctID
		public abstract class salesAcctID : BqlInt.Field<salesAcctID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Sales Account")]
		public virtual int? SalesAcctID { get; set; }
		#endregion

		#region SalesSubID
		public abstract class salesSubID : BqlInt.Field<salesSubID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Sales Sub.")]
		public virtual int? SalesSubID { get; set; }
		#endregion

		#region SubMask
		public abstract class subMask : BqlString.Field<subMask> { }
		[PXDBString(30, IsUnicode = true)]
		[PXUIField(DisplayName = "Combine Sub. From")]
		public virtual string SubMask { get; set; }
		#endregion

		#region SubMaskFinance
		public abstract class subMaskFinance : BqlString.Field<subMaskFinance> { }
		[PXDBString(30, IsUnicode = true)]
		[PXUIField(DisplayName = "Combine Sub. From")]
		public virtual string SubMaskFinance { get; set; }
		#endregion

		#region SubMaskInventory
		public abstract class subMaskInventory : BqlString.Field<subMaskInventory> { }
		[PXDBString(30, IsUnicode = true)]
		[PXUIField(DisplayName = "Combine Sub. From")]
		public virtual string SubMaskInventory { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	public static class ReasonCodeUsages
	{
		public const string Sales = "S";
		public const string Issue = "I";
		public const string Receipt = "R";
		public const string Adjustment = "A";

		public class ListAttribute : PXStringListAttribute
		{
			public ListAttribute()
				: base(
					new[] { Sales, Issue, Receipt, Adjustment },
					new[] { "Sales", "Issue", "Receipt", "Adjustment" })
			{
			}
		}
	}
}
