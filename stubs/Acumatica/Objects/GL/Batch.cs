// Stand-in for Acumatica: PX.Objects.GL.Batch, a GL batch (journal transaction header).

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[Serializable]
	[PXCacheName("Batch")]
	public class Batch : PXBqlTable, IBqlTable
	{
		#region Module
		public abstract class module : PX.Data.BQL.BqlString.Field<module> { }
		[PXDBString(2, IsKey = true, IsFixed = true)]
		[PXDefault(BatchModule.GL)]
		[PXUIField(DisplayName = "Module")]
		public virtual string Module { get; set; }
		#endregion

		#region BatchNbr
		public abstract class batchNbr : PX.Data.BQL.BqlString.Field<batchNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault]
		[PX.Objects.CS.AutoNumber(typeof(Search<GLSetup.batchNumberingID>), typeof(Batch.dateEntered))]
		[PXUIField(DisplayName = "Batch Number")]
		public virtual string BatchNbr { get; set; }
		#endregion

		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[Branch]
		[PXUIField(DisplayName = "Branch")]
		public virtual int? BranchID { get; set; }
		#endregion

		#region LedgerID
		public abstract class ledgerID : PX.Data.BQL.BqlInt.Field<ledgerID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Ledger")]
		public virtual int? LedgerID { get; set; }
		#endregion

		#region DateEntered
		public abstract class dateEntered : PX.Data.BQL.BqlDateTime.Field<dateEntered> { }
		[PXDBDate]
		[PXDefault(typeof(AccessInfo.businessDate))]
		[PXUIField(DisplayName = "Transaction Date")]
		public virtual DateTime? DateEntered { get; set; }
		#endregion

		#region FinPeriodID
		public abstract class finPeriodID : PX.Data.BQL.BqlString.Field<finPeriodID> { }
		[PXDBString(6, IsFixed = true)]
		[PXUIField(DisplayName = "Post Period")]
		public virtual string FinPeriodID { get; set; }
		#endregion

		#region Description
		public abstract class description : PX.Data.BQL.BqlString.Field<description> { }
		[PXDBString(512, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Description { get; set; }
		#endregion

		#region AutoReverse
		public abstract class autoReverse : PX.Data.BQL.BqlBool.Field<autoReverse> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Auto Reversing")]
		public virtual bool? AutoReverse { get; set; }
		#endregion

		#region Draft
		public abstract class draft : PX.Data.BQL.BqlBool.Field<draft> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Draft")]
		public virtual bool? Draft { get; set; }
		#endregion

		#region Posted
		public abstract class posted : PX.Data.BQL.BqlBool.Field<posted> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Posted", Enabled = false)]
		public virtual bool? Posted { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
