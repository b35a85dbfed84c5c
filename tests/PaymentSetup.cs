using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.Objects.GL;
using PX.Objects.PR;
using PX.SM;

namespace AdvancedCommission.Tests
{
	// Shared setup of the payment tests: admin user, numberings, setup, a vendor-linked salesperson (Alice), Bob, branch.
	internal static class PaymentSetup
	{
		internal const int Alice = 1, Bob = 2, VendorId = 50, BranchId = 7, BranchAccount = 8, CashAccount = 70;

		internal static void Start(Action<TALMETIACommissionSetup> set = null, bool billNumbering = true)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserID = Guid.NewGuid(), UserName = "admin", BusinessDate = new DateTime(2026, 4, 30), ScreenID = "CW.AC.50.30" };
			foreach (string id in billNumbering ? new[] { "APBILL", "GLBATCH", "PRBATCH" } : new[] { "GLBATCH", "PRBATCH" })
			{
				PXDatabase.Seed(new Numbering { NumberingID = id, NewSymbol = "<NEW>", UserNumbering = false });
				PXDatabase.Seed(new NumberingSequence { NumberingID = id, NumberingSEQ = 1, StartDate = new DateTime(1900, 1, 1), StartNbr = id.Substring(0, 2) + "000000", LastNbr = id.Substring(0, 2) + "000000", NbrStep = 1 });
			}
			PXDatabase.Seed(new APSetup { InvoiceNumberingID = "APBILL", RequireControlTotal = true });
			PXDatabase.Seed(new GLSetup { BatchNumberingID = "GLBATCH" });
			PXDatabase.Seed(new PRSetup { BatchNumberingCD = "PRBATCH" });
			var setup = new TALMETIACommissionSetup();
			set?.Invoke(setup);
			PXDatabase.Seed(setup);
			var role = new Roles { Rolename = "CommissionAdmin" };
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			PXDatabase.Seed(role);
			PXDatabase.Seed(new UsersInRoles { Username = "admin", Rolename = "CommissionAdmin" });
			PXDatabase.Seed(new Vendor { BAccountID = VendorId, AcctCD = "REPCO", AcctName = "Rep Company" });
			var org = new BAccountR { BAccountID = BranchAccount, AcctCD = "MAIN", AcctName = "Main branch" };
			org.GetExtension<CWACBAccountExt>().UsrCWACAPBillCashActOverride = CashAccount;
			PXDatabase.Seed(org);
			PXDatabase.Seed(new Branch { BranchID = BranchId, BranchCD = "MAIN", BAccountID = BranchAccount });
			var alice = new SalesPerson { SalesPersonID = Alice, SalesPersonCD = "ALICE", IsActive = true };
			alice.GetExtension<TALMETIASalesPersonExt>().UsrTALMETIAVendorId = VendorId;
			var bob = new SalesPerson { SalesPersonID = Bob, SalesPersonCD = "BOB", IsActive = true };
			foreach (SalesPerson person in new[] { alice, bob })
			{
				person.GetExtension<TALMETIASalesPersonExt>().UsrTALMETIADrawBalance = 0m;
				PXDatabase.Seed(person);
			}
		}

		internal static void SalesPerson(int id, Action<TALMETIASalesPersonExt> set)
		{
			SalesPerson row = PXDatabase.SelectAll<SalesPerson>().Single(s => s.SalesPersonID == id);
			set(row.GetExtension<TALMETIASalesPersonExt>());
			PXGraph graph = PXGraph.CreateInstance<PXGraph>();
			graph.Caches[typeof(SalesPerson)].Update(row);
			graph.Persist();
		}

		internal static TALMETIACommission Commission(int id, int salesPerson, string type, decimal amount, string status = "R", int? project = null)
		{
			var row = new TALMETIACommission { CommissionId = id, CommissionCd = "CM" + id, SalesPersonId = salesPerson, CommissionType = type, AmountToPay = amount,
				FullCommissionAmount = amount, Status = status, BranchId = BranchId, ProjectId = project, CommissionDate = new DateTime(2026, 4, 1), Description = "Commission " + id, ReasonCode = "COMMADJ" };
			PXDatabase.Seed(row);
			return row;
		}

		// The graph built by the base graph's construction only: its own constructor body, which refuses without a licence, is
		// not run, so the test drives the code after the check itself.
		internal static T BehindLicenceCheck<T>() where T : PXGraph
		{
			var graph = (T)FormatterServices.GetUninitializedObject(typeof(T));
			typeof(T).BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(graph, null);
			return graph;
		}

		// The process delegate the constructor sets after its check (a lambda kept by the compiler on the graph itself).
		internal static PXProcessingBase<TALMETIACommission>.ProcessListDelegate ProcessAfterCheck(PXGraph graph) =>
			(PXProcessingBase<TALMETIACommission>.ProcessListDelegate)graph.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
				.Single(m => m.Name.StartsWith("<.ctor>")).CreateDelegate(typeof(PXProcessingBase<TALMETIACommission>.ProcessListDelegate), graph);

		internal static TALMETIACommission Find(int id) => PXDatabase.SelectAll<TALMETIACommission>().Single(c => c.CommissionId == id);
	}
}
