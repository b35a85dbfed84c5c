// Publishes the package, saves the preferences and enters a flat rate plan with two rules on the plan screen.
using System;
using System.Linq;
using System.Reflection;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;

namespace AdvancedCommission.Example
{
	internal static class Plans
	{
		internal static void Run()
		{
			Host.Start(new DateTime(2026, 1, 15), "CW.20.10.00");
			PXHost.Publish();
			var setup = PXGraph.CreateInstance<TALMETIACommissionSetupMaint>();
			setup.Setup.Insert(new TALMETIACommissionSetup());
			setup.Save.Press();

			var refused = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var shown = refused.CommissionPlan.Insert(new TALMETIACommissionPlan { Name = "Shown on screen" });
			refused.CommissionPlan.Cache.RaiseRowSelected(shown);
			Console.WriteLine($"Plan screen without a licence: {refused.CommissionPlan.Cache.GetError<TALMETIACommissionPlan.commissionPlanCd>(shown)}");
			try { refused.Save.Press(); } catch (PXOuterException) { Console.WriteLine($"  Save refused; plans in the database: {PXDatabase.SelectAll<TALMETIACommissionPlan>().Count}"); }

			// Behind the licence check: the plan entered through the screen's views, with what the screen does after the check.
			var graph = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var plan = graph.CommissionPlan.Insert(new TALMETIACommissionPlan { Name = "Flat 5 %", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31) });
			typeof(TALMETIACommissionPlanMaint).GetMethod("SetupPersistingCheck", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(graph, new object[] { plan });
			graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Condition = "=[ARTran.CuryTranAmt] >= 50", Value = "=[ARTran.CuryTranAmt] * 5 / 100" });
			graph.Save.Press();
			graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Condition = "=[ARTran.CuryTranAmt] < 50", Value = "=1" });
			graph.Save.Press();

			var saved = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			saved.CommissionPlan.Current = saved.CommissionPlan.Select().RowCast<TALMETIACommissionPlan>().Single();
			Console.WriteLine($"Saved plan {saved.CommissionPlan.Current.CommissionPlanCd} \"{saved.CommissionPlan.Current.Name}\" (type {saved.CommissionPlan.Current.Type})");
			foreach (TALMETIACommissionRuleFlatRate rule in saved.CommissionRuleFlatRate.Select().RowCast<TALMETIACommissionRuleFlatRate>())
				Console.WriteLine($"  rule {rule.CommissionRuleCd} #{rule.SortOrder} type {rule.PlanType}: if {rule.Condition} then {rule.Value}");
		}
	}
}
