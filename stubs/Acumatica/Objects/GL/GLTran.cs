// Stand-in for Acumatica: PX.Objects.GL.GLTran, a line of a GL batch.

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[Serializable]
	[PXCacheName("GL Transaction")]
	public class GLTran : PXBqlTable, IBqlTable
	{
		#region Module
		public abstract class module : PX.Data.BQL.BqlString.Field<module> { }
		[PXDBString(2, IsKey = true, IsFixed = true)]
		[PXDBDefault(typeof(Batch.module))]
		[PXUIField(DisplayName = "Module", Visible = false)]
		public virtual string Module { get; set; }
		#endregion

		#region BatchNbr
		public abstract class batchNbr : PX.Data.BQL.BqlString.Field<batchNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true)]
		[PXDBDefault(typeof(Batch.batchNbr))]
		[PXParent(typeof(Select<Batch, Where<Batch.module, Equal<Current<GLTran.module>>, And<Batch.batchNbr, Equal<Current<GLTran.batchNbr>>>>>))]
		[PXUIField(DisplayName = "Batch Number", Visible = false)]
		public virtual string BatchNbr { get; set; }
		#endregion

		#region LineNbr
		public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Line Nbr.", Visible = false)]
		public virtual int? LineNbr { get; set; }
		#endregion

		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[Branch]
		[PXUIField(DisplayName = "Branch")]
		public virtual int? BranchID { get; set; }
		#endregion

		#region AccountID
		public abstract class accountID : PX.Data.BQL.BqlInt.Field<accountID> { }
		[Account]
		[PXUIField(DisplayName = "Account")]
		public virtual int? AccountID { get; set; }
		#endregion

		#region SubID
		public abstract class subID : PX.Data.BQL.BqlInt.Field<subID> { }
		[SubAccount]
		[PXUIField(DisplayName = "Subaccount")]
		public virtual int? SubID { get; set; }
		#endregion

		#region ProjectID
		public abstract class projectID : PX.Data.BQL.BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region TaskID
		public abstract class taskID : PX.Data.BQL.BqlInt.Field<taskID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project Task")]
		public virtual int? TaskID { get; set; }
		#endregion

		#region TranDate
		public abstract class tranDate : PX.Data.BQL.BqlDateTime.Field<tranDate> { }
		[PXDBDate]
		[PXDefault(typeof(Batch.dateEntered))]
		[PXUIField(DisplayName = "Transaction Date")]
		public virtual DateTime? TranDate { get; set; }
		#endregion

		#region TranDesc
		public abstract class tranDesc : PX.Data.BQL.BqlString.Field<tranDesc> { }
		[PXDBString(256, IsUnicode = true)]
		[PXUIField(DisplayName = "Transaction Description")]
		public virtual string TranDesc { get; set; }
		#endregion

		#region CuryDebitAmt
		public abstract class curyDebitAmt : PX.Data.BQL.BqlDecimal.Field<curyDebitAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Debit Amount")]
		public virtual decimal? CuryDebitAmt { get; set; }
		#endregion

		#region CuryCreditAmt
		public abstract class curyCreditAmt : PX.Data.BQL.BqlDecimal.Field<curyCreditAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Credit Amount")]
		public virtual decimal? CuryCreditAmt { get; set; }
		#endregion
	}
}
