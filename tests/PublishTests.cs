using System;
using System.Linq;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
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
		public void PublishingTwiceCreatesTheInitialDataOnceAndAutoNumberUsesIt()
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserName = "admin", BusinessDate = new DateTime(2026, 1, 15) };
			PXHost.Publish();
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

			var graph = PXGraph.CreateInstance<PXGraph>();
			graph.Caches[typeof(TALMETIACommissionSetup)].Insert(new TALMETIACommissionSetup());
			PXCache plans = graph.Caches[typeof(TALMETIACommissionPlan)];
			var plan = (TALMETIACommissionPlan)plans.Insert(new TALMETIACommissionPlan { Name = "P", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31) });
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGi>(plans, plan, PXPersistingCheck.Nothing); // as the plan screen does for flat plans
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGiResult>(plans, plan, PXPersistingCheck.Nothing);
			Assert.Equal("<NEW>", plan.CommissionPlanCd);
			graph.Persist();
			Assert.Equal("PLN-000001", plan.CommissionPlanCd);
		}
	}
}
