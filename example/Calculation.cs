// Calculates a flat rate commission plan over two invoices (one credit memo) and prints the commissions it got;
// leaves them (and the open invoices) for the lifecycle example.
using System;
using System.Linq;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Example
{
	internal static class Calculation
	{
		internal static void Run()
		{
			Host.Start(new DateTime(2026, 3, 31), "CW.50.10.00");
			Host.Publish();
			PXDatabase.Seed(new TALMETIACommissionSetup { CommissionPlanNumberingId = "COMMISSPLN", CommissionRuleNumberingId = "COMMISSRUL", CommissionNumberingId = "COMM" });
			Host.SalesPersons("Alice", "Bob");
			PXDatabase.Seed(new Customer { BAccountID = 10, AcctCD = "ACME", AcctName = "Acme Corp", NoteID = Guid.NewGuid() });

			// The plan (10 % of each line over 50, 1 for smaller lines), its rules and salespersons, saved through a plain graph;
			// monthly, paid out once the invoice is closed (payout type Q: approved until then, accrued after).
			var graph = PXGraph.CreateInstance<PXGraph>();
			PXCache plans = graph.Caches[typeof(TALMETIACommissionPlan)], rules = graph.Caches[typeof(TALMETIACommissionRule)];
			var plan = (TALMETIACommissionPlan)plans.Insert(new TALMETIACommissionPlan { Name = "Flat 10 %", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 3, 31), Frequency = "M", PayoutType = "Q" });
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGi>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGiResult>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(rules, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(rules, null, PXPersistingCheck.Nothing);
			foreach (int salesPerson in new[] { 1, 2 })
				graph.Caches[typeof(TALMETIASalesPersonCommissionPlan)].Insert(new TALMETIASalesPersonCommissionPlan { SalesPersonId = salesPerson, CommissionPlanId = plan.CommissionPlanId });
			graph.Persist();
			rules.Insert(new TALMETIACommissionRule { Condition = "=[ARTran.CuryTranAmt] >= 50", Value = "=[ARTran.CuryTranAmt] * 10 / 100", SortOrder = 1, PlanType = "F" });
			graph.Persist();
			rules.Insert(new TALMETIACommissionRule { Condition = "=[ARTran.CuryTranAmt] < 50", Value = "=1", SortOrder = 2, PlanType = "F" });
			graph.Persist();

			// Two open released documents: invoice INV001 (100 and 20) and credit memo CRM001 (50), each line split Alice 60 % / Bob 40 %.
			PXCache splits = graph.Caches[typeof(TALMETIACommissionSplit)];
			foreach ((string type, string nbr, decimal[] amounts) in new[] { ("INV", "INV001", new[] { 100m, 20m }), ("CRM", "CRM001", new[] { 50m }) })
			{
				PXDatabase.Seed(new ARInvoice { DocType = type, RefNbr = nbr, DocDate = new DateTime(2026, 2, 1), CustomerID = 10, NoteID = Guid.NewGuid(),
					Status = ARDocStatus.Open, Released = true, Hold = false, CuryOrigDocAmt = amounts.Sum(), OrigDocAmt = amounts.Sum(), CuryLineTotal = amounts.Sum(), CuryTaxTotal = 0m, DocBal = amounts.Sum() });
				for (int i = 0; i < amounts.Length; i++)
				{
					var line = new ARTran { TranType = type, RefNbr = nbr, LineNbr = i + 1, CustomerID = 10, CuryTranAmt = amounts[i], TranAmt = amounts[i], NoteID = Guid.NewGuid() };
					PXDatabase.Seed(line);
					splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = 1, SplitPercentage = 60m });
					splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = 2, SplitPercentage = 40m });
				}
			}
			graph.Persist();

			var process = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			process.Plans.Process(true);
			foreach (var item in PXProcessing.Items.Cast<TALMETIACommissionPlan>().Select((p, i) => (p, i)))
				Console.WriteLine($"Calculated plan {item.p.CommissionPlanCd}: {PXProcessing.Messages[item.i].Message}");
			foreach (TALMETIACommission c in PXDatabase.SelectAll<TALMETIACommission>().OrderBy(c => c.CommissionCd))
				Console.WriteLine($"  {c.CommissionCd} salesperson {c.SalesPersonId} {c.InvoiceDocumentType} {c.InvoiceReferenceNumber}/{c.InvoiceLineNumber} rule {c.CommissionRuleId}: {c.AmountToPay:0.00} (status {c.Status})");
		}
	}
}
