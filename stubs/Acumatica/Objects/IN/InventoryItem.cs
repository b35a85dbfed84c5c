// Stand-in for Acumatica: stock and non-stock items (InventoryItem) and item classes (INItemClass).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.IN
{
	[Serializable]
	[PXCacheName("Inventory Item")]
	public class InventoryItem : PXBqlTable, IBqlTable
	{
		#region InventoryID
		public abstract class inventoryID : BqlInt.Field<inventoryID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Inventory ID", Visible = false)]
		public virtual int? InventoryID { get; set; }
		#endregion

		#region InventoryCD
		public abstract class inventoryCD : BqlString.Field<inventoryCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Inventory ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string InventoryCD { get; set; }
		#endregion

		#region Descr
		public abstract class descr : BqlString.Field<descr> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region ItemClassID
		public abstract class itemClassID : BqlInt.Field<itemClassID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Item Class")]
		public virtual int? ItemClassID { get; set; }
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

		#region COGSAcctID
		public abstract class cOGSAcctID : BqlInt.Field<cOGSAcctID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "COGS Account")]
		public virtual int? COGSAcctID { get; set; }
		#endregion

		#region COGSSubID
		public abstract class cOGSSubID : BqlInt.Field<cOGSSubID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "COGS Sub.")]
		public virtual int? COGSSubID { get; set; }
		#endregion

		#region InventoryAcctID
		public abstract class inventoryAcctID : BqlInt.Field<inventoryAcctID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Inventory Account")]
		public virtual int? InventoryAcctID { get; set; }
		#endregion

		#region InventorySubID
		public abstract class inventorySubID : BqlInt.Field<inventorySubID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Inventory Sub.")]
		public virtual int? InventorySubID { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Item Class")]
	public class INItemClass : PXBqlTable, IBqlTable
	{
		#region ItemClassID
		public abstract class itemClassID : BqlInt.Field<itemClassID> { }
		[PXDBIdentity]
		public virtual int? ItemClassID { get; set; }
		#endregion

		#region ItemClassCD
		public abstract class itemClassCD : BqlString.Field<itemClassCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Class ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string ItemClassCD { get; set; }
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
}
