// Stand-in for Acumatica: contract items (ContractItem) and contract lines (ContractDetail).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CT
{
	[Serializable]
	[PXCacheName("Contract Item")]
	public class ContractItem : PXBqlTable, IBqlTable
	{
		#region ContractItemID
		public abstract class contractItemID : BqlInt.Field<contractItemID> { }
		[PXDBIdentity]
		public virtual int? ContractItemID { get; set; }
		#endregion

		#region ContractItemCD
		public abstract class contractItemCD : BqlString.Field<contractItemCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Item Code", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string ContractItemCD { get; set; }
		#endregion

		#region Descr
		public abstract class descr : BqlString.Field<descr> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Contract Detail")]
	public class ContractDetail : PXBqlTable, IBqlTable
	{
		#region ContractDetailID
		public abstract class contractDetailID : BqlInt.Field<contractDetailID> { }
		[PXDBIdentity]
		public virtual int? ContractDetailID { get; set; }
		#endregion

		#region ContractID
		public abstract class contractID : BqlInt.Field<contractID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Contract")]
		public virtual int? ContractID { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr.")]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region ContractItemID
		public abstract class contractItemID : BqlInt.Field<contractItemID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Item Code")]
		public virtual int? ContractItemID { get; set; }
		#endregion

		#region AccountID
		public abstract class accountID : BqlInt.Field<accountID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Account")]
		public virtual int? AccountID { get; set; }
		#endregion

		#region SubID
		public abstract class subID : BqlInt.Field<subID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Subaccount")]
		public virtual int? SubID { get; set; }
		#endregion

		#region OrigAccountID
		public abstract class origAccountID : BqlInt.Field<origAccountID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Original Account")]
		public virtual int? OrigAccountID { get; set; }
		#endregion

		#region OrigSubID
		public abstract class origSubID : BqlInt.Field<origSubID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Original Subaccount")]
		public virtual int? OrigSubID { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
