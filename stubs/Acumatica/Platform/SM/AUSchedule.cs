// Stand-in for Acumatica: automation schedules (AUSchedule) and their screen (AUScheduleMaint).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.SM
{
	[Serializable]
	[PXCacheName("Automation Schedule")]
	public class AUSchedule : PXBqlTable, IBqlTable
	{
		#region ScheduleID
		public abstract class scheduleID : BqlInt.Field<scheduleID> { }
		[PXDBIdentity(IsKey = true)]
		[PXUIField(DisplayName = "Schedule ID")]
		public virtual int? ScheduleID { get; set; }
		#endregion

		#region ScreenID
		public abstract class screenID : BqlString.Field<screenID> { }
		[PXDBString(8, IsFixed = true)]
		[PXUIField(DisplayName = "Screen ID")]
		public virtual string ScreenID { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string Description { get; set; }
		#endregion

		#region IsActive
		public abstract class isActive : BqlBool.Field<isActive> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Active")]
		public virtual bool? IsActive { get; set; }
		#endregion

		#region GraphName
		public abstract class graphName : BqlString.Field<graphName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Graph Name")]
		public virtual string GraphName { get; set; }
		#endregion

		#region ViewName
		public abstract class viewName : BqlString.Field<viewName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "View Name")]
		public virtual string ViewName { get; set; }
		#endregion

		#region TableName
		public abstract class tableName : BqlString.Field<tableName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Table Name")]
		public virtual string TableName { get; set; }
		#endregion

		#region ActionName
		public abstract class actionName : BqlString.Field<actionName> { }
		[PXDBString(255)]
		[PXUIField(DisplayName = "Action Name")]
		public virtual string ActionName { get; set; }
		#endregion

		#region ScheduleType
		public abstract class scheduleType : BqlString.Field<scheduleType> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Schedule Type")]
		public virtual string ScheduleType { get; set; }
		#endregion

		#region StartDate
		public abstract class startDate : BqlDateTime.Field<startDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Starts On")]
		public virtual DateTime? StartDate { get; set; }
		#endregion

		#region StartTime
		public abstract class startTime : BqlDateTime.Field<startTime> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Start Time")]
		public virtual DateTime? StartTime { get; set; }
		#endregion

		#region NoEndDate
		public abstract class noEndDate : BqlBool.Field<noEndDate> { }
		[PXDBBool]
		[PXUIField(DisplayName = "No Expiration Date")]
		public virtual bool? NoEndDate { get; set; }
		#endregion

		#region NoRunLimit
		public abstract class noRunLimit : BqlBool.Field<noRunLimit> { }
		[PXDBBool]
		[PXUIField(DisplayName = "No Execution Limit")]
		public virtual bool? NoRunLimit { get; set; }
		#endregion

		#region NextRunDate
		public abstract class nextRunDate : BqlDateTime.Field<nextRunDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Next Execution Date")]
		public virtual DateTime? NextRunDate { get; set; }
		#endregion

		#region NextRunTime
		public abstract class nextRunTime : BqlDateTime.Field<nextRunTime> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Next Execution Time")]
		public virtual DateTime? NextRunTime { get; set; }
		#endregion

		#region DailyFrequency
		public abstract class dailyFrequency : BqlInt.Field<dailyFrequency> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Every (Days)")]
		public virtual int? DailyFrequency { get; set; }
		#endregion

		#region Interval
		public abstract class interval : BqlInt.Field<interval> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Interval")]
		public virtual int? Interval { get; set; }
		#endregion

		#region HistoryRetainCount
		public abstract class historyRetainCount : BqlInt.Field<historyRetainCount> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Keep History (Records)")]
		public virtual int? HistoryRetainCount { get; set; }
		#endregion
	}

	public class AUScheduleMaint : PXGraph<AUScheduleMaint, AUSchedule>
	{
		public PXSelect<AUSchedule> Schedule;
	}
}
