// Stand-in for Acumatica: the recurring billing item of a project task (PMRecurringItem).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.PM
{
	[Serializable]
	[PXCacheName("Recurring Item")]
	public class PMRecurringItem : PXBqlTable, IBqlTable
	{
		#region ProjectID
		public abstract class projectID : BqlInt.Field<projectID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TaskID
		public abstract class taskID : BqlInt.Field<taskID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Task")]
		public virtual int? TaskID { get; set; }
		#endregion

		#region InventoryID
		public abstract class inventoryID : BqlInt.Field<inventoryID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Inventory ID")]
		public virtual int? InventoryID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Description { get; set; }
		#endregion

		#region Amount
		public abstract class amount : BqlDecimal.Field<amount> { }
		[PXDBDecimal(2)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? Amount { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
