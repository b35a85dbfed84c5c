using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.Objects.GL;
using PX.Objects.PR;
using PX.SM;

namespace AdvancedCommission.Tests
{
	// Shared setup: the package started and published (numberings COMMISSPLN PLN-, COMMISSRUL RUL-, COMM unprefixed; reason codes
	// COMM/COMMADJ; role CommissionAdmin, held by "admin"), the setup row, salespersons Alice and Bob, customer 100 and seeded documents.
	internal static class TestSetup
	{
		internal const int Alice = 1, Bob = 2, CustomerId = 100, VendorId = 50, BranchId = 7, BranchAccount = 8, CashAccount = 70;
		internal static readonly Guid Admin = Guid.NewGuid(), Clerk = Guid.NewGuid(), CustomerNote = Guid.NewGuid();

		internal static void Publish(DateTime businessDate)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			Login(Admin, businessDate);
			PXHost.Publish();
			PXDatabase.Seed(new UsersInRoles { Username = "admin", Rolename = "CommissionAdmin" });
		}

		internal static void Start(DateTime businessDate, Action<TALMETIACommissionSetup> set = null)
		{
			Publish(businessDate);
			var setup = new TALMETIACommissionSetup { CommissionPlanNumberingId = "COMMISSPLN", CommissionRuleNumberingId = "COMMISSRUL", CommissionNumberingId = "COMM" };
			set?.Invoke(setup);
			PXDatabase.Seed(setup);
			PXDatabase.Seed(new ReasonCode { ReasonCodeID = "BONUS", Descr = "Year-end bonus", Usage = "J" });
			foreach (var (id, cd) in new[] { (Alice, "ALICE"), (Bob, "BOB") })
			{
				var person = new SalesPerson { SalesPersonID = id, SalesPersonCD = cd, Descr = cd, IsActive = true };
				person.GetExtension<TALMETIASalesPersonExt>().UsrTALMETIADrawBalance = 0m;
				PXDatabase.Seed(person);
			}
		}

		// "admin" is in the commission admin role, "clerk" is not (Lifecycle makes it the employee of salesperson Bob).
		internal static void Login(Guid user, DateTime businessDate) => PXHost.AccessInfo = new AccessInfo
		{
			UserID = user, UserName = user == Clerk ? "clerk" : "admin", BusinessDate = businessDate, BranchID = 1
		};

		// The commission lifecycle tests: the clerk and a plan per frequency (ids 1-6: M, Q, Y, B, D, W; plan 1 pays out immediately).
		internal static void Lifecycle(DateTime businessDate)
		{
			Start(businessDate);
			PXDatabase.Seed(new PX.Objects.EP.EPEmployee { BAccountID = 50, AcctCD = "CLERK", UserID = Clerk, SalesPersonID = Bob });
			int id = 1;
			foreach (string frequency in new[] { "M", "Q", "Y", "B", "D", "W" })
				PXDatabase.Seed(new TALMETIACommissionPlan { CommissionPlanId = id, CommissionPlanCd = "PLAN-" + frequency, Name = frequency, Type = "F", Frequency = frequency, PayoutType = id++ == 1 ? "I" : AdvancedCommission.CW.Descriptor.Attributes.TALMETIACommissionPlanPayoutTypeAttribute.EndOfQtr, IsActive = true });
		}

		// Customer 100 (Acme Corp, location 10) with its splits at location 10: Alice 70 % primary, Bob 30 %.
		internal static void Customer()
		{
			PXDatabase.Seed(new Customer { BAccountID = CustomerId, AcctCD = "C100", AcctName = "Acme Corp", DefLocationID = 10, NoteID = CustomerNote });
			Split(CustomerNote, Alice, 70m, true);
			Split(CustomerNote, Bob, 30m, false);
		}

		// The invoice and order tests: splits required to total 100 %, commissions from orders and projects, order type SO, the customer.
		internal static void Documents()
		{
			Start(new DateTime(2026, 3, 1), s => (s.RequireSplitTotal100, s.EnableCommissionsFromSO, s.EnableCommissionsFromProjects, s.EnableChangeOnSOLine) = (true, true, true, true));
			PXAccess.SetFeature<PX.Objects.CS.FeaturesSet.projectModule>(true);
			PXDatabase.Seed(new PX.Objects.SO.SOOrderType { OrderType = "SO", Behavior = "SO" });
			Customer();
		}

		internal static void Split(Guid? refNote, int salesPerson, decimal pct, bool primary, int location = 10) => PXDatabase.Seed(new TALMETIACommissionSplit
		{
			RefNoteId = refNote, Type = refNote == CustomerNote ? typeof(Customer).FullName : null, SalesPersonId = salesPerson, LocationID = location, SplitPercentage = pct, IsDefault = primary, Processed = false
		});

		// The saved splits (line or customer) and default document splits of a record, e.g. "1:70P,2:30" (P = primary).
		internal static string Splits(Guid? refNote) => string.Join(",", PXDatabase.SelectAll<TALMETIACommissionSplit>()
			.Select(s => (s.RefNoteId, s.SalesPersonId, s.SplitPercentage, s.IsDefault))
			.Concat(PXDatabase.SelectAll<TALMETIADefaultDocumentCommissionSplit>().Select(s => (s.RefNoteId, s.SalesPersonId, s.SplitPercentage, s.IsDefault)))
			.Where(s => s.RefNoteId == refNote).OrderBy(s => s.SalesPersonId).Select(s => $"{s.SalesPersonId}:{s.SplitPercentage:0}{(s.IsDefault == true ? "P" : "")}"));

		// An invoice (or credit memo) of the customer with one line per amount, each split Alice 60 % (primary) / Bob 40 %.
		internal static ARTran[] Invoice(string docType, string refNbr, DateTime date, bool processed, params decimal[] amounts)
		{
			PXDatabase.Seed(new ARInvoice { DocType = docType, RefNbr = refNbr, DocDate = date, CustomerID = CustomerId, NoteID = Guid.NewGuid() });
			var lines = amounts.Select((amount, i) => new ARTran { TranType = docType, RefNbr = refNbr, LineNbr = i + 1, CustomerID = CustomerId, CuryTranAmt = amount, TranAmt = amount, TranDate = date, NoteID = Guid.NewGuid() }).ToArray();
			PXCache splits = PXGraph.CreateInstance<PXGraph>().Caches[typeof(TALMETIACommissionSplit)];
			foreach (ARTran line in lines)
			{
				PXDatabase.Seed(line);
				splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = Alice, SplitPercentage = 60m, IsDefault = true, Processed = processed });
				splits.Insert(new TALMETIACommissionSplit { RefNoteId = line.NoteID, SalesPersonId = Bob, SplitPercentage = 40m, Processed = processed });
			}
			splits.Graph.Persist();
			return lines;
		}

		// A released invoice (or credit memo) without lines.
		internal static void Released(string docType, string refNbr, decimal amount, string status = ARDocStatus.Open) => PXDatabase.Seed(new ARInvoice
		{
			DocType = docType, RefNbr = refNbr, CustomerID = CustomerId, Status = status, Released = true, Hold = false, DocDate = new DateTime(2026, 1, 10),
			CuryOrigDocAmt = amount, OrigDocAmt = amount, CuryLineTotal = amount, CuryTaxTotal = 0m, DocBal = amount, NoteID = Guid.NewGuid()
		});

		internal static TALMETIACommissionRule Rule(string condition, string value) => new TALMETIACommissionRule { Condition = condition, Value = value };

		// A plan (Jan–Mar 2026, flat rate unless set otherwise) with its rules and salespersons, saved through a plain graph's caches.
		internal static TALMETIACommissionPlan Plan(int[] salesPersons, Action<TALMETIACommissionPlan> set, params TALMETIACommissionRule[] rules)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			PXCache plans = graph.Caches[typeof(TALMETIACommissionPlan)], ruleCache = graph.Caches[typeof(TALMETIACommissionRule)];
			var plan = (TALMETIACommissionPlan)plans.Insert(new TALMETIACommissionPlan { Name = "Plan", Type = "F", StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 3, 31) });
			set?.Invoke(plan);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGi>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionPlan.targetGiResult>(plans, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.value>(ruleCache, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(ruleCache, null, PXPersistingCheck.Nothing);
			PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(ruleCache, null, PXPersistingCheck.Nothing);
			for (int i = 0; i < rules.Length; i++)
			{
				rules[i].SortOrder = i + 1;
				rules[i].PlanType = plan.Type;
				ruleCache.Insert(rules[i]);
				graph.Persist(); // the rule's key is its auto-number: one new rule per save
			}
			foreach (int salesPerson in salesPersons)
				graph.Caches[typeof(TALMETIASalesPersonCommissionPlan)].Insert(new TALMETIASalesPersonCommissionPlan { SalesPersonId = salesPerson, CommissionPlanId = plan.CommissionPlanId });
			graph.Persist();
			return PXDatabase.SelectAll<TALMETIACommissionPlan>().Single(p => p.CommissionPlanId == plan.CommissionPlanId);
		}

		// Runs the Calculate Commissions screen for all plans (or one salesperson); the message of each plan.
		internal static Dictionary<int?, PXProcessingMessage> Calculate(int? salesPerson = null)
		{
			var graph = PXGraph.CreateInstance<TALMETIACalculateCommissionsProcess>();
			graph.Filter.Current.SalesPersonId = salesPerson;
			graph.Plans.Process(true);
			return PXProcessing.Items.Cast<TALMETIACommissionPlan>().Select((p, i) => (p, i)).ToDictionary(x => x.p.CommissionPlanId, x => PXProcessing.Messages[x.i]);
		}

		// A plan of Alice paying from the inquiry's result (type F flat / Q quota); by default one rule paying the inquiry's result 1.
		internal static TALMETIACommissionPlan InquiryPlan(string type, string flatCalculationType, string commissionType, Guid gi, int result, params TALMETIACommissionRule[] rules) =>
			Plan(new[] { Alice }, p => (p.Type, p.FlatCalculationType, p.CommissionType, p.TargetGi, p.TargetGiResult) = (type, flatCalculationType, commissionType, gi, result),
				rules.Length > 0 ? rules : new[] { new TALMETIACommissionRule { TargetGi = gi, TargetGiResult = 1 } });

		// A GI over the salesperson's plan, its splits and their invoice lines, filtered by the two parameters.
		// Result 1 = formula [ARTran.CuryTranAmt] * 0.1, result 2 = the field ARTran.CuryTranAmt.
		internal static Guid Inquiry(string name, bool withSplitTable = true, bool withSalesPersonParameter = true)
		{
			const string SP = nameof(TALMETIASalesPersonCommissionPlan), CS = nameof(TALMETIACommissionSplit), T = nameof(ARTran);
			Guid id = Guid.NewGuid();
			PXDatabase.Seed(new GIDesign { DesignID = id, Name = name });
			Type[] dacs = withSplitTable ? new[] { typeof(TALMETIASalesPersonCommissionPlan), typeof(TALMETIACommissionSplit), typeof(ARTran) } : new[] { typeof(TALMETIASalesPersonCommissionPlan), typeof(ARTran) };
			for (int i = 0; i < dacs.Length; i++)
				PXDatabase.Seed(new GITable { DesignID = id, LineNbr = i + 1, Alias = dacs[i].Name, Name = dacs[i].FullName });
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

		// A commission seeded directly (AmountToPay = amount, FullCommissionAmount = 10 × amount), by default of plan 1 and branch 7.
		internal static TALMETIACommission Commission(int id, string status, int salesPerson, int plan = 1, string invoice = null, string docType = "INV", string type = "C", DateTime? date = null, decimal amount = 10m, Action<TALMETIACommission> set = null)
		{
			var commission = new TALMETIACommission
			{
				CommissionId = id, CommissionCd = "C" + id, CommissionType = type, Status = status, SalesPersonId = salesPerson, CommissionPlanId = plan, BranchId = BranchId,
				InvoiceDocumentType = invoice == null ? null : docType, InvoiceReferenceNumber = invoice, InvoiceLineNumber = invoice == null ? null : 1,
				CommissionDate = date ?? new DateTime(2026, 1, 20), AmountToPay = amount, FullCommissionAmount = amount * 10, ReasonCode = "COMM", CreatedById = Admin
			};
			set?.Invoke(commission);
			PXDatabase.Seed(commission);
			return commission;
		}

		internal static TALMETIACommission Find(int id) => PXDatabase.SelectAll<TALMETIACommission>().Single(c => c.CommissionId == id);

		internal static string StatusOf(int id) => Find(id).Status;

		// The payment tests: AP/GL/PR numberings, Alice linked to vendor 50, branch 7 with a cash account override, the pay screen's ID.
		internal static void Payment(Action<TALMETIACommissionSetup> set = null, bool billNumbering = true)
		{
			Start(new DateTime(2026, 4, 30), set);
			PXHost.AccessInfo.ScreenID = "CW.AC.50.30";
			foreach (string id in billNumbering ? new[] { "APBILL", "GLBATCH", "PRBATCH" } : new[] { "GLBATCH", "PRBATCH" })
			{
				PXDatabase.Seed(new Numbering { NumberingID = id, NewSymbol = "<NEW>", UserNumbering = false });
				PXDatabase.Seed(new NumberingSequence { NumberingID = id, NumberingSEQ = 1, StartDate = new DateTime(1900, 1, 1), StartNbr = id.Substring(0, 2) + "000000", LastNbr = id.Substring(0, 2) + "000000", NbrStep = 1 });
			}
			PXDatabase.Seed(new APSetup { InvoiceNumberingID = "APBILL", RequireControlTotal = true });
			PXDatabase.Seed(new GLSetup { BatchNumberingID = "GLBATCH" });
			PXDatabase.Seed(new PRSetup { BatchNumberingCD = "PRBATCH" });
			PXDatabase.Seed(new Vendor { BAccountID = VendorId, AcctCD = "REPCO", AcctName = "Rep Company" });
			var org = new BAccountR { BAccountID = BranchAccount, AcctCD = "MAIN", AcctName = "Main branch" };
			org.GetExtension<CWACBAccountExt>().UsrCWACAPBillCashActOverride = CashAccount;
			PXDatabase.Seed(org);
			PXDatabase.Seed(new Branch { BranchID = BranchId, BranchCD = "MAIN", BAccountID = BranchAccount, OrganizationID = 1, LedgerID = 1 });
			SalesPerson(Alice, e => e.UsrTALMETIAVendorId = VendorId);
		}

		internal static void SalesPerson(int id, Action<TALMETIASalesPersonExt> set)
		{
			SalesPerson row = PXDatabase.SelectAll<SalesPerson>().Single(s => s.SalesPersonID == id);
			set(row.GetExtension<TALMETIASalesPersonExt>());
			PXGraph graph = PXGraph.CreateInstance<PXGraph>();
			graph.Caches[typeof(SalesPerson)].Update(row);
			graph.Persist();
		}

		internal static TALMETIASalesPersonExt SalesPersonExt(int id) => PXDatabase.SelectAll<SalesPerson>().Single(s => s.SalesPersonID == id).GetExtension<TALMETIASalesPersonExt>();
	}
}
