// Stand-in for Acumatica: the project task table (PMTask).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.PM
{
	[Serializable]
	[PXCacheName("Project Task")]
	public class PMTask : PXBqlTable, IBqlTable
	{
		#region ProjectID
		public abstract class projectID : BqlInt.Field<projectID> { }
		[PXDBInt(IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Project ID")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TaskCD
		public abstract class taskCD : BqlString.Field<taskCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Task ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string TaskCD { get; set; }
		#endregion

		#region TaskID
		public abstract class taskID : BqlInt.Field<taskID> { }
		[PXDBIdentity]
		public virtual int? TaskID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Description { get; set; }
		#endregion

		#region CustomerID
		public abstract class customerID : BqlInt.Field<customerID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Customer")]
		public virtual int? CustomerID { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
