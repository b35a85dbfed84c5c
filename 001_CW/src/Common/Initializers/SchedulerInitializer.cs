/*
 * Registers an automation schedule for screen TALMETIA5040 only when none exists yet, using an
 * AUScheduleMaint graph. NeedToInsertScheduler looks for a schedule with the same screen ID,
 * description and graph name. Only when it finds none does CreateScheduler build a new AUSchedule,
 * which is then inserted and saved.
 */
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.Common.Initializers.Interfaces;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.SM;

namespace AdvancedCommission.Common.Initializers
{
    public class SchedulerInitializer : ISchedulerInitializer
    {
        public void InsertCommissionSchedulerIfRequired()
        {
            var scheduleMaint = PXGraph.CreateInstance<AUScheduleMaint>();

            if (NeedToInsertScheduler(scheduleMaint))
            {
                var scheduler = CreateScheduler(scheduleMaint);
                scheduleMaint.Schedule.Insert(scheduler);
                scheduleMaint.Actions.PressSave();
            }
        }

        private static AUSchedule CreateScheduler(AUScheduleMaint graph)
        {
            // The start date, next run date, start time and next run time all come from the
            // business date plus one hour, so a business date at midnight gives 01:00; a null
            // business date leaves all four null. The schedule runs ProcessAll with no run limit
            // and no end date, and keeps one history entry.
            return new AUSchedule
            {
                ScreenID = "TALMETIA5040",
                Description = "System process commission",
                IsActive = true,
                ActionName = "ProcessAll",
                StartDate = graph.Accessinfo.BusinessDate?.AddHours(1),
                NoRunLimit = true,
                NoEndDate = true,
                HistoryRetainCount = 1,
                ScheduleType = "D",
                NextRunDate = graph.Accessinfo.BusinessDate?.AddHours(1),
                DailyFrequency = 1,
                StartTime = graph.Accessinfo.BusinessDate?.AddHours(1),
                Interval = 0,
                NextRunTime = graph.Accessinfo.BusinessDate?.AddHours(1),
                GraphName = typeof(TALMETIACommissionsProcess).FullName,
                ViewName = "Commissions",
                TableName = typeof(CW.DAC.TALMETIACommission).FullName
            };
        }

        private bool NeedToInsertScheduler(PXGraph graph)
        {
            // These three match values must stay identical to those set in CreateScheduler, or the
            // lookup misses the existing schedule and another one is inserted.
            return (AUSchedule)new PXViewOf<AUSchedule>.BasedOn<SelectFromBase<
                   AUSchedule, TypeArrayOf<IFbqlJoin>.Empty>
                .Where<AUSchedule.screenID.IsEqual<@P.AsString>
                .And<AUSchedule.description.IsEqual<@P.AsString>>
                .And<AUSchedule.graphName.IsEqual<@P.AsString>>>>.Config
                .Select(graph, "TALMETIA5040", "System process commission", typeof(TALMETIACommissionsProcess).FullName) == null;
        }
    }
}
