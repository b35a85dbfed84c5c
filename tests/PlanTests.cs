using System;
using System.Linq;
using System.Reflection;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.EP;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class PlanTests
	{
		private static readonly DateTime Today = new DateTime(2026, 1, 15);
		private const string DateWarning = "Planned Start Date for the given Commission Plan should be before the Planned End Date.";
		private const string TablesMissing = "Tables are missing for selected Inquiry. SalespersonCommissionPlan, CommissionSplit and (ARTran or SOLine) tables are required.";

		[Fact]
		public void PlanIsSavedWithItsNumberAndRulesOfItsKind()
		{
			Start(Today);
			var graph = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var plan = NewPlan(graph, "Flat 5%");
			Assert.Equal("<NEW>", plan.CommissionPlanCd);
			var r1 = graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "=[ARTran.CuryTranAmt] * 0.05" });
			Assert.Equal("F", r1.PlanType);
			graph.Save.Press();
			Assert.Equal("PLN-000001", plan.CommissionPlanCd);

			graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "=[ARTran.CuryTranAmt] * 0.07" });
			graph.Save.Press();
			var rules = graph.CommissionRuleFlatRate.Select().RowCast<TALMETIACommissionRuleFlatRate>().ToList();
			Assert.Equal(new[] { "RUL-000001", "RUL-000002" }, rules.Select(r => r.CommissionRuleCd));
			Assert.Equal(new int?[] { 1, 2 }, rules.Select(r => r.SortOrder));
			Assert.All(PXDatabase.SelectAll<TALMETIACommissionRule>(), r => Assert.Equal(plan.CommissionPlanId, r.CommissionPlanId));

			// A rule with pending commissions is not deleted; a rule entered for the plan's former kind is not saved.
			PXDatabase.Seed(new TALMETIACommission { CommissionId = 1, CommissionPlanId = plan.CommissionPlanId, CommissionRuleId = rules[0].CommissionRuleId, Status = "F", CommissionType = "C" });
			graph.CommissionRuleFlatRate.Delete(rules[0]);
			graph.CommissionRuleFlatRate.Delete(rules[1]);
			graph.Save.Press();
			Assert.Equal("RUL-000001", PXDatabase.SelectAll<TALMETIACommissionRule>().Single().CommissionRuleCd);
			graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "1" });
			plan.Type = "P";
			graph.CommissionPlan.Update(plan);
			graph.Save.Press();
			Assert.Equal("P", PXDatabase.SelectAll<TALMETIACommissionPlan>().Single().Type);
			Assert.Single(PXDatabase.SelectAll<TALMETIACommissionRule>());
		}

		[Fact]
		public void DatesAreWarnedAndRuleInquiryIsChecked()
		{
			Start(Today);
			var graph = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var plan = NewPlan(graph, "Inquiry");
			graph.CommissionPlan.Cache.SetValueExt<TALMETIACommissionPlan.endDate>(plan, new DateTime(2025, 6, 30));
			Assert.Equal(DateWarning, graph.CommissionPlan.Cache.GetError<TALMETIACommissionPlan.endDate>(plan));
			Assert.Equal(new DateTime(2025, 6, 30), plan.EndDate);
			graph.CommissionPlan.Cache.SetValueExt<TALMETIACommissionPlan.startDate>(plan, new DateTime(2025, 7, 1));
			Assert.Equal(DateWarning, graph.CommissionPlan.Cache.GetError<TALMETIACommissionPlan.startDate>(plan));

			var design = Guid.NewGuid();
			PXDatabase.Seed(new GIDesign { DesignID = design, Name = "Invoice lines" });
			PXDatabase.Seed(new GITable { DesignID = design, LineNbr = 1, Name = typeof(ARTran).FullName, Alias = "ARTran" });
			var rule = graph.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "1", TargetGi = design });
			graph.CommissionRuleFlatRate.Cache.RaiseRowSelected(rule);
			Assert.Equal(TablesMissing, graph.CommissionRuleFlatRate.Cache.GetError<TALMETIACommissionRule.targetGi>(rule));
			Assert.Equal(TablesMissing, graph.CommissionPlan.Cache.GetError<TALMETIACommissionPlan.flatCalculationType>(plan));
		}

		[Fact]
		public void WithoutLicenceThePlanScreenRefusesEdits()
		{
			Start(Today);
			var graph = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var plan = graph.CommissionPlan.Insert(new TALMETIACommissionPlan { Name = "Any" });
			graph.CommissionPlan.Cache.RaiseRowSelected(plan);
			var cache = graph.CommissionPlan.Cache;
			Assert.False(cache.AllowInsert || cache.AllowUpdate || cache.AllowDelete);
			Assert.Equal("No valid Advance Comission license key was found, please correct.", cache.GetError<TALMETIACommissionPlan.commissionPlanCd>(plan));
			Assert.Throws<PXOuterException>(() => graph.Save.Press());
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommissionPlan>());
		}

		[Fact]
		public void CopiedPlanIsPastedWithItsSettingsAndRules()
		{
			Start(Today);
			var source = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var plan = NewPlan(source, "Quarterly");
			plan.PayoutType = "E";
			plan.Frequency = "W";
			source.CommissionPlan.Update(plan);
			source.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "=[ARTran.CuryTranAmt] * 0.05", Condition = "=[ARTran.Qty] > 1" });
			source.CommissionRuleFlatRate.Insert(new TALMETIACommissionRuleFlatRate { Value = "=[ARTran.CuryTranAmt] * 0.02" });
			source.Save.Press();
			source.CopyPaste.Press(new PXAdapter(source.CommissionPlan.View) { Menu = "Paste" }); // nothing copied yet: no change
			source.CopyPaste.Press(new PXAdapter(source.CommissionPlan.View) { Menu = "Copy" });

			var target = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			var pasted = NewPlan(target, "Draft");
			target.CopyPaste.Press(new PXAdapter(target.CommissionPlan.View) { Menu = "Paste" });
			target.Save.Press();

			Assert.Equal("PLN-000002", pasted.CommissionPlanCd);
			Assert.Equal(("Quarterly", "E", "W"), (pasted.Name, pasted.PayoutType, pasted.Frequency));
			var rules = PXDatabase.SelectAll<TALMETIACommissionRule>().Where(r => r.CommissionPlanId == pasted.CommissionPlanId).OrderBy(r => r.CommissionRuleCd).ToList();
			Assert.Equal(new[] { "RUL-000003", "RUL-000004" }, rules.Select(r => r.CommissionRuleCd));
			Assert.Equal(new[] { "=[ARTran.CuryTranAmt] * 0.05", "=[ARTran.CuryTranAmt] * 0.02" }, rules.Select(r => r.Value));
			Assert.Equal("=[ARTran.Qty] > 1", rules[0].Condition);
		}

		[Fact]
		public void PlansAreListedByTheUsersRoleAndOpenThePlanScreen()
		{
			Start(Today);
			Seed(1, "MINE", Clerk);
			Seed(2, "ASSIGNED", Admin);
			Seed(3, "OTHER", Admin);
			PXDatabase.Seed(new EPEmployee { BAccountID = 50, AcctCD = "EMP", UserID = Clerk, SalesPersonID = 7 });
			PXDatabase.Seed(new TALMETIASalesPersonCommissionPlan { SalesPersonId = 7, CommissionPlanId = 2 });

			string[] Listed<T>(Func<T, PXSelectBase<TALMETIACommissionPlan>> view) where T : PXGraph, new() =>
				view(PXGraph.CreateInstance<T>()).Select().RowCast<TALMETIACommissionPlan>().Select(p => p.CommissionPlanCd).OrderBy(c => c).ToArray();
			Assert.Equal(new[] { "ASSIGNED", "MINE", "OTHER" }, Listed<TALMETIACommissionPlanEntry>(g => g.CommissionPlan));
			Assert.Equal(new[] { "ASSIGNED", "MINE", "OTHER" }, Listed<TALMETIACommissionPlanMaint>(g => g.CommissionPlan));
			Login(Clerk, Today);
			Assert.Equal(new[] { "ASSIGNED", "MINE" }, Listed<TALMETIACommissionPlanEntry>(g => g.CommissionPlan));
			Assert.Equal(new[] { "ASSIGNED", "MINE" }, Listed<TALMETIACommissionPlanMaint>(g => g.CommissionPlan));

			var list = PXGraph.CreateInstance<TALMETIACommissionPlanEntry>();
			list.CommissionPlan.Current = list.CommissionPlan.Select().RowCast<TALMETIACommissionPlan>().First(p => p.CommissionPlanCd == "MINE");
			var open = Assert.Throws<PXRedirectRequiredException>(() => list.Plan.Press());
			Assert.Equal("MINE", ((TALMETIACommissionPlanMaint)open.Graph).CommissionPlan.Current.CommissionPlanCd);
			var insert = Assert.Throws<PXRedirectRequiredException>(() => list.ActionInsert.Press());
			Assert.Null(((TALMETIACommissionPlanMaint)insert.Graph).CommissionPlan.Current);
		}

		// What the plan screen's RowSelected does after its licence check (the check itself stays failing).
		private static void BehindLicence(TALMETIACommissionPlanMaint graph, string method, params object[] args) =>
			typeof(TALMETIACommissionPlanMaint).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(graph, args);

		private static TALMETIACommissionPlan NewPlan(TALMETIACommissionPlanMaint graph, string name)
		{
			var plan = graph.CommissionPlan.Insert(new TALMETIACommissionPlan { Name = name, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31) });
			BehindLicence(graph, "SetupPersistingCheck", plan);
			return plan;
		}

		private static void Seed(int id, string cd, Guid createdBy) => PXDatabase.Seed(new TALMETIACommissionPlan
		{
			CommissionPlanId = id, CommissionPlanCd = cd, Name = cd, Type = "F", FlatCalculationType = "E", IsActive = true, CreatedById = createdBy
		});
	}
}
