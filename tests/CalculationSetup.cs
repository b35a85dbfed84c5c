using System;
using System.Linq;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.SM;

namespace AdvancedCommission.Tests
{
	// Shared setup of the formula and calculation tests: numberings, setup, admin user, salespersons, customer, plans, invoices.
	internal static class CalculationSetup
	{
		internal const int Alice = 1, Bob = 2, CustomerId = 10;
		internal static readonly Guid CustomerNote = Guid.NewGuid();

		internal static void Start()
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserID = Guid.NewGuid(), UserName = "admin", BusinessDate = new DateTime(2026, 3, 31), ScreenID = "CW.50.10.00" };
			foreach (string id in new[] { "COMMISSPLN", "COMMISSRUL", "COMM" })
			{
				PXDatabase.Seed(new Numbering { NumberingID = id, NewSymbol = "<NEW>", UserNumbering = false });
				PXDatabase.Seed(new NumberingSequence { NumberingID = id, NumberingSEQ = id.Length, StartDate = new DateTime(1900, 1, 1), StartNbr = id.Substring(id.Length - 4) + "-000000", LastNbr = id.Substring(id.Length - 4) + "-000000", NbrStep = 1 });
			}
			PXDatabase.Seed(new TALMETIACommissionSetup { CommissionPlanNumberingId = "COMMISSPLN", CommissionRuleNumberingId = "COMMISSRUL", CommissionNumberingId = "COMM" });
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "COMM", Descr = "Commission", Usage = "M" });
			var role = new Roles { Rolename = "CommissionAdmin" };
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			PXDatabase.Seed(role);
			PXDatabase.Seed(new UsersInRoles { Username = "admin", Rolename = "CommissionAdmin" });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = Alice, SalesPersonCD = "ALICE", IsActive = true });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = Bob, SalesPersonCD = "BOB", IsActive = true });
			PXDatabase.Seed(new Customer { BAccountID = CustomerId, AcctCD = "ACME", AcctName = "Acme Corp", NoteID = CustomerNote });
		}

		// A flat rate plan (Jan–Mar 2026) with its salespersons and rules (condition, value), saved through a plain graph's caches.
		internal static TALMETIACommissionPlan Plan(int[] salesPersons, params (string Condition, string Value)[] rules) => Plan(salesPersons, null, rules);

		internal static TALMETIACommissionPlan Plan(int[] salesPersons, Action<TALMETIACommissionPlan> set, params (string Condition, string Value)[] rules)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			PXCache plans = graph.Caches[typeof(TALMETIACommissionPlan)], ruleCache = graph.Caches[typeof(TALMETIACommissionRule)];
			var plan = (TALMETIACommissionPlan)plans.Insert(new TALMETIACommissionPlan { Name = "Flat", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 3, 31) });
			set?.Invoke(plan);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGi>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGiResult>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(ruleCache, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(ruleCache, null, PXPersistingCheck.Nothing);
			for (int i = 0; i < rules.Length; i++)
			{
				ruleCache.Insert(new TALMETIACommissionRule { Condition = rules[i].Condition, Value = rules[i].Value, SortOrder = i + 1, PlanType = "F" });
				graph.Persist(); // the rule's key is its auto-number: one new rule per save
			}
			foreach (int salesPerson in salesPersons)
				graph.Caches[typeof(TALMETIASalesPersonCommissionPlan)].Insert(new TALMETIASalesPersonCommissionPlan { SalesPersonId = salesPerson, CommissionPlanId = plan.CommissionPlanId });
			graph.Persist();
			return PXDatabase.SelectAll<TALMETIACommissionPlan>().Single(p => p.CommissionPlanId == plan.CommissionPlanId);
		}

		// An invoice (or credit memo) of the customer with one line per amount, each split Alice 60 % / Bob 40 %.
		internal static ARTran[] Invoice(string docType, string refNbr, DateTime date, params decimal[] amounts)
		{
			PXDatabase.Seed(new ARInvoice { DocType = docType, RefNbr = refNbr, DocDate = date, CustomerID = CustomerId, NoteID = Guid.NewGuid() });
			var lines = amounts.Select((amount, i) => new ARTran { TranType = docType, RefNbr = refNbr, LineNbr = i + 1, CustomerID = CustomerId, CuryTranAmt = amount, TranAmt = amount, TranDate = date, NoteID = Guid.NewGuid() }).ToArray();
			PXCache splits = PXGraph.CreateInstance<PXGraph>().Caches[typeof(TALMETIACommissionSplit)];
			foreach (ARTran line in lines)
			{
				PXDatabase.Seed(line);
				splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = Alice, SplitPercentage = 60m });
				splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = Bob, SplitPercentage = 40m });
			}
			splits.Graph.Persist();
			return lines;
		}
	}
}
