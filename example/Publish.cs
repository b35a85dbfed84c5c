// Publishes the package twice (the host runs its customization plug-in each time) and prints the initial data it created.
using System;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.CS;
using PX.SM;

namespace AdvancedCommission.Example
{
	internal static class Publish
	{
		internal static void Run()
		{
			Host.Start(new DateTime(2026, 1, 15));
			PXHost.Publish();
			PXHost.Publish();
			Console.WriteLine("Published the package twice; it created:");
			foreach (Numbering numbering in PXDatabase.SelectAll<Numbering>())
				foreach (NumberingSequence sequence in PXDatabase.SelectAll<NumberingSequence>())
					if (sequence.NumberingID == numbering.NumberingID)
						Console.WriteLine($"  numbering {numbering.NumberingID} \"{numbering.Descr}\": {sequence.StartNbr} .. {sequence.EndNbr}, new symbol {numbering.NewSymbol}");
			foreach (ReasonCode code in PXDatabase.SelectAll<ReasonCode>())
				Console.WriteLine($"  reason code {code.ReasonCodeID} \"{code.Descr}\", usage {code.Usage}");
			foreach (Roles role in PXDatabase.SelectAll<Roles>())
				Console.WriteLine($"  role {role.Rolename} \"{role.Descr}\", Superadmin {role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin}");
			foreach (AUSchedule schedule in PXDatabase.SelectAll<AUSchedule>())
				Console.WriteLine($"  schedule \"{schedule.Description}\": {schedule.GraphName}.{schedule.ActionName} every {schedule.DailyFrequency} day(s) (type {schedule.ScheduleType}), next run {schedule.NextRunDate:yyyy-MM-dd HH:mm}");
		}
	}
}
