using System;
using System.Linq;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.CS;
using PX.SM;
using Xunit;

namespace AdvancedCommission.Tests
{
	public class PublishTests
	{
		[Fact]
		public void PublishingTwiceCreatesTheInitialDataOnce()
		{
			TestSetup.Publish(new DateTime(2026, 1, 15));
			PXHost.Publish();

			Assert.Equal(new[] { "COMM", "COMMISSPLN", "COMMISSRUL" }, PXDatabase.SelectAll<Numbering>().Select(n => n.NumberingID).OrderBy(n => n));
			Assert.Equal(new[] { "000000", "PLN-000000", "RUL-000000" }, PXDatabase.SelectAll<NumberingSequence>().Select(s => s.LastNbr).OrderBy(n => n));
			Assert.Equal(new[] { "COMM M Commission", "COMMADJ J Commission Adjustment" },
				PXDatabase.SelectAll<ReasonCode>().Select(r => $"{r.ReasonCodeID} {r.Usage} {r.Descr}").OrderBy(r => r));
			Roles role = Assert.Single(PXDatabase.SelectAll<Roles>());
			Assert.True(role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin);
			AUSchedule schedule = Assert.Single(PXDatabase.SelectAll<AUSchedule>());
			Assert.Equal((typeof(TALMETIACommissionsProcess).FullName, "D", 1, true, new DateTime(2026, 1, 15, 1, 0, 0)),
				(schedule.GraphName, schedule.ScheduleType, schedule.DailyFrequency, schedule.IsActive, schedule.NextRunDate));
		}
	}
}
