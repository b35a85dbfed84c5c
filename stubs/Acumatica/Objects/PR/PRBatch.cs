// Stand-in for Acumatica: payroll preferences (PRSetup), batches (PRBatch), their employees (PRBatchEmployee) and earnings (PREarningDetail).
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.CS;

namespace PX.Objects.PR
{
	[Serializable]
	[PXCacheName("Payroll Preferences")]
	public class PRSetup : PXBqlTable, IBqlTable
	{
		#region BatchNumberingCD
		public abstract class batchNumberingCD : BqlString.Field<batchNumberingCD> { }
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Batch Numbering Sequence")]
		public virtual string BatchNumberingCD { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Payroll Batch")]
	public class PRBatch : PXBqlTable, IBqlTable
	{
		#region BatchNbr
		public abstract class batchNbr : BqlString.Field<batchNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault]
		[AutoNumber(typeof(Search<PRSetup.batchNumberingCD>), typeof(AccessInfo.businessDate))]
		[PXUIField(DisplayName = "Batch Number", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string BatchNbr { get; set; }
		#endregion

		#region PayrollType
		public abstract class payrollType : BqlString.Field<payrollType> { }
		[PXDBString(3, IsFixed = true)]
		[PayrollType.BatchList]
		[PXUIField(DisplayName = "Payroll Type")]
		public virtual string PayrollType { get; set; }
		#endregion

		#region PayGroupID
		public abstract class payGroupID : BqlString.Field<payGroupID> { }
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Pay Group")]
		public virtual string PayGroupID { get; set; }
		#endregion

		#region PayPeriodID
		public abstract class payPeriodID : BqlString.Field<payPeriodID> { }
		[PXDBString(6, IsFixed = true)]
		[PXUIField(DisplayName = "Pay Period")]
		public virtual string PayPeriodID { get; set; }
		#endregion

		#region Status
		public abstract class status : BqlString.Field<status> { }
		[PXDBString(1, IsFixed = true)]
		[PXDefault(BatchStatus.Open)]
		[BatchStatus.List]
		[PXUIField(DisplayName = "Status", Enabled = false)]
		public virtual string Status { get; set; }
		#endregion

		#region DocDesc
		public abstract class docDesc : BqlString.Field<docDesc> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string DocDesc { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Payroll Batch Employee")]
	public class PRBatchEmployee : PXBqlTable, IBqlTable
	{
		#region BatchNbr
		public abstract class batchNbr : BqlString.Field<batchNbr> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDBDefault(typeof(PRBatch.batchNbr))]
		[PXParent(typeof(Select<PRBatch, Where<PRBatch.batchNbr, Equal<Current<PRBatchEmployee.batchNbr>>>>))]
		[PXUIField(DisplayName = "Batch Number")]
		public virtual string BatchNbr { get; set; }
		#endregion

		#region EmployeeID
		public abstract class employeeID : BqlInt.Field<employeeID> { }
		[PXDBInt(IsKey = true)]
		[PXUIField(DisplayName = "Employee")]
		public virtual int? EmployeeID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Payroll Batch Employee")]
	public class PRBatchEmployeeExt : PRBatchEmployee
	{
		public new abstract class batchNbr : BqlString.Field<batchNbr> { }
		public new abstract class employeeID : BqlInt.Field<employeeID> { }
	}

	[Serializable]
	[PXCacheName("Earning Detail")]
	public class PREarningDetail : PXBqlTable, IBqlTable
	{
		#region RecordID
		public abstract class recordID : BqlInt.Field<recordID> { }
		[PXDBIdentity(IsKey = true)]
		public virtual int? RecordID { get; set; }
		#endregion

		#region BatchNbr
		public abstract class batchNbr : BqlString.Field<batchNbr> { }
		[PXDBString(15, IsUnicode = true)]
		[PXDBDefault(typeof(PRBatch.batchNbr))]
		[PXParent(typeof(Select<PRBatch, Where<PRBatch.batchNbr, Equal<Current<PREarningDetail.batchNbr>>>>))]
		[PXUIField(DisplayName = "Batch Number")]
		public virtual string BatchNbr { get; set; }
		#endregion

		#region EmployeeID
		public abstract class employeeID : BqlInt.Field<employeeID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Employee")]
		public virtual int? EmployeeID { get; set; }
		#endregion

		#region TypeCD
		public abstract class typeCD : BqlString.Field<typeCD> { }
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "Code")]
		public virtual string TypeCD { get; set; }
		#endregion

		#region Date
		public abstract class date : BqlDateTime.Field<date> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Date")]
		public virtual DateTime? Date { get; set; }
		#endregion

		#region Amount
		public abstract class amount : BqlDecimal.Field<amount> { }
		[PXDBDecimal]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? Amount { get; set; }
		#endregion

		#region ProjectID
		public abstract class projectID : BqlInt.Field<projectID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project")]
		public virtual int? ProjectID { get; set; }
		#endregion

		#region ProjectTaskID
		public abstract class projectTaskID : BqlInt.Field<projectTaskID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Project Task")]
		public virtual int? ProjectTaskID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Pay Group")]
	public class PRPayGroup : PXBqlTable, IBqlTable
	{
		#region PayGroupID
		public abstract class payGroupID : BqlString.Field<payGroupID> { }
		[PXDBString(15, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Pay Group", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string PayGroupID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Description { get; set; }
		#endregion
	}
}
