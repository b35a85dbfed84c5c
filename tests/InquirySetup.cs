using System;
using System.Linq;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.SM;

namespace AdvancedCommission.Tests
{
	// Shared data for the inquiry and quota plan tests (J17, J18, J30).
	internal static class InquirySetup
	{
		internal const int SalesPersonId = 1;
		private static int splitId;
		internal const string SP = nameof(TALMETIASalesPersonCommissionPlan), CS = nameof(TALMETIACommissionSplit), T = nameof(ARTran);

		internal static void Start()
		{
			PXHost.Reset();
			splitId = 0;
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserID = Guid.NewGuid(), UserName = "admin", BusinessDate = new DateTime(2026, 3, 31) };
			foreach (string id in new[] { "COMMISSPLN", "COMMISSRUL", "COMM" })
			{
				PXDatabase.Seed(new Numbering { NumberingID = id, UserNumbering = false, NewSymbol = "<NEW>" });
				PXDatabase.Seed(new NumberingSequence { NumberingID = id, NumberingSEQ = 1, StartDate = new DateTime(1900, 1, 1), NbrStep = 1, StartNbr = id + "0000", LastNbr = id + "0000" });
			}
			PXDatabase.Seed(new TALMETIACommissionSetup { CommissionPlanNumberingId = "COMMISSPLN", CommissionRuleNumberingId = "COMMISSRUL", CommissionNumberingId = "COMM" });
			Roles role = new Roles { Rolename = "CommissionAdmin" };
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			PXDatabase.Seed(role);
			PXDatabase.Seed(new UsersInRoles { Username = "admin", Rolename = role.Rolename });
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "COMM", Usage = "M" });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = SalesPersonId, SalesPersonCD = "SP1", IsActive = true });
		}

		// One document with a line per amount; each line has a 50 % split for the salesperson (processed when asked).
		internal static void Invoice(string refNbr, string docType, decimal[] amounts, bool processed = false)
		{
			PXDatabase.Seed(new ARInvoice { DocType = docType, RefNbr = refNbr, DocDate = new DateTime(2026, 3, 10) });
			for (int i = 0; i < amounts.Length; i++)
			{
				Guid note = Guid.NewGuid();
				PXDatabase.Seed(new ARTran { TranType = docType, RefNbr = refNbr, LineNbr = i + 1, CuryTranAmt = amounts[i], TranAmt = amounts[i], NoteID = note });
				PXDatabase.Seed(new TALMETIACommissionSplit { CommissionSplitId = ++splitId, RefNoteId = note, SalesPersonId = SalesPersonId, SplitPercentage = 50m, IsDefault = true, Processed = processed });
			}
		}

		// A GI over the salesperson's plan, its splits and their invoice lines, filtered by the two parameters.
		// Result 1 = formula [ARTran.CuryTranAmt] * 0.1, result 2 = the field ARTran.CuryTranAmt.
		internal static Guid Inquiry(string name, bool withSplitTable = true, bool withSalesPersonParameter = true)
		{
			Guid id = Guid.NewGuid();
			PXDatabase.Seed(new GIDesign { DesignID = id, Name = name });
			string[] tables = withSplitTable ? new[] { SP, CS, T } : new[] { SP, T };
			string[] dacs = { typeof(TALMETIASalesPersonCommissionPlan).FullName, typeof(TALMETIACommissionSplit).FullName, typeof(ARTran).FullName };
			for (int i = 0; i < tables.Length; i++)
				PXDatabase.Seed(new GITable { DesignID = id, LineNbr = i + 1, Alias = tables[i], Name = dacs.Single(d => d.EndsWith("." + tables[i])) });
			if (withSplitTable)
			{
				PXDatabase.Seed(new GIRelation { DesignID = id, LineNbr = 1, ParentTable = SP, ChildTable = CS, JoinType = "I", IsActive = true });
				PXDatabase.Seed(new GIOn { DesignID = id, RelationNbr = 1, LineNbr = 1, ParentField = "salespersonId", Condition = "E", ChildField = "salesPersonId" });
				PXDatabase.Seed(new GIRelation { DesignID = id, LineNbr = 2, ParentTable = CS, ChildTable = T, JoinType = "I", IsActive = true });
				PXDatabase.Seed(new GIOn { DesignID = id, RelationNbr = 2, LineNbr = 1, ParentField = "refNoteId", Condition = "E", ChildField = "noteID" });
			}
			PXDatabase.Seed(new GIFilter { DesignID = id, LineNbr = 1, Name = "CommissionPlanId", IsActive = true });
			PXDatabase.Seed(new GIWhere { DesignID = id, LineNbr = 1, DataFieldName = SP + ".commissionPlanId", Condition = "E", Value1 = "[CommissionPlanId]", IsActive = true });
			if (withSalesPersonParameter)
			{
				PXDatabase.Seed(new GIFilter { DesignID = id, LineNbr = 2, Name = "SalesPersonId", IsActive = true });
				PXDatabase.Seed(new GIWhere { DesignID = id, LineNbr = 2, DataFieldName = SP + ".salespersonId", Condition = "E", Value1 = "[SalesPersonId]", Operation = "A", IsActive = true });
			}
			PXDatabase.Seed(new GIResult { DesignID = id, LineNbr = 1, ObjectName = T, Field = "=[ARTran.CuryTranAmt] * 0.1", RowID = Guid.NewGuid(), IsActive = true });
			PXDatabase.Seed(new GIResult { DesignID = id, LineNbr = 2, ObjectName = T, Field = "curyTranAmt", FieldName = "CuryTranAmt", IsActive = true });
			return id;
		}

		// A plan (auto-numbered) with its rules, entered through a plain graph's caches, and the salesperson assigned to it.
		internal static TALMETIACommissionPlan Plan(string type, string flatCalculationType, string commissionType, Guid? targetGi, int? targetGiResult, params TALMETIACommissionRule[] rules)
		{
			PXGraph graph = PXGraph.CreateInstance<PXGraph>();
			TALMETIACommissionPlan plan = (TALMETIACommissionPlan)graph.Caches[typeof(TALMETIACommissionPlan)].Insert(new TALMETIACommissionPlan
			{
				Name = "Plan " + type + flatCalculationType + commissionType, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31),
				Type = type, FlatCalculationType = flatCalculationType, CommissionType = commissionType, TargetGi = targetGi, TargetGiResult = targetGiResult
			});
			PXCache ruleCache = graph.Caches[typeof(TALMETIACommissionRule)];
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.value>(ruleCache, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(ruleCache, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(ruleCache, null, PXPersistingCheck.Nothing);
			int sortOrder = 0;
			foreach (TALMETIACommissionRule rule in rules)
			{
				rule.PlanType = type;
				rule.SortOrder = ++sortOrder;
				ruleCache.Insert(rule);
			}
			graph.Persist();
			PXDatabase.Seed(new TALMETIASalesPersonCommissionPlan { SalesPersonId = SalesPersonId, CommissionPlanId = plan.CommissionPlanId });
			return plan;
		}
	}
}
