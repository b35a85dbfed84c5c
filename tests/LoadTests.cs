using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.GL;
using PX.Objects.PR;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class LoadTests
	{
		private const string NoLicence = "No valid Advance Comission license key was found, please correct.";

		// The graph built by the base graph's construction only: its own constructor body, which refuses without a licence, is
		// not run, so the test drives the code after the check itself.
		private static T BehindLicenceCheck<T>() where T : PXGraph
		{
			var graph = (T)FormatterServices.GetUninitializedObject(typeof(T));
			typeof(T).BaseType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(graph, null);
			return graph;
		}

		// The process delegate the constructor sets after its check (a lambda kept by the compiler on the graph itself).
		private static PXProcessingBase<TALMETIACommission>.ProcessListDelegate ProcessAfterCheck(PXGraph graph) =>
			(PXProcessingBase<TALMETIACommission>.ProcessListDelegate)graph.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
				.Single(m => m.Name.StartsWith("<.ctor>")).CreateDelegate(typeof(PXProcessingBase<TALMETIACommission>.ProcessListDelegate), graph);

		[Fact]
		public void CalcDrawsRefusesWithoutALicenceAndBehindTheCheckSummarisesTheDrawsOfEachSalesperson()
		{
			Payment(s => s.EnableDraws = true);
			SalesPerson(Alice, e => e.UsrTALMETIAMinDrawAmt = 500m);
			SalesPerson(Bob, e => { e.UsrTALMETIADrawBalance = 150m; e.UsrTALMETIAMinDrawAmt = 100m; e.UsrTALMETIAEnableMaxDrawPmt = true; e.UsrTALMETIAMaxDrawPmt = 100m; });
			Commission(1, "R", Alice, amount: 300m);
			Commission(2, "R", Bob, amount: 400m);
			Commission(3, "R", Bob, type: "D", amount: 30m);
			Commission(4, "A", Bob, amount: 900m);
			Assert.Equal(NoLicence, Assert.Throws<PXException>(() => PXGraph.CreateInstance<TALMETIACommissionCalcDraws>()).Message);

			var graph = BehindLicenceCheck<TALMETIACommissionCalcDraws>();
			var summary = graph.CWACSPDrawSummary.Select().RowCast<TALMETIACommissionCalcDraws.TALMETIADrawSummary>().OrderBy(d => d.SalesPersonId).ToList();
			Assert.Equal(new[] { (Alice, 300m, 200m, 0m), (Bob, 400m, -100m, 30m) }, summary.Select(d => (d.SalesPersonId.Value, d.CommissionTotal.Value, d.DrawCalc.Value, d.DrawReadyToPay.Value)));
			Assert.Equal(-150m, graph.CalcDrawAmt(400m, 100m, 150m, null));

			// The draw commissions are written by a new instance of the graph, which refuses too.
			graph.CWACSPDrawSummary.SetProcessDelegate((PXProcessingBase<TALMETIACommissionCalcDraws.TALMETIADrawSummary>.ProcessListDelegate)typeof(TALMETIACommissionCalcDraws)
				.GetMethod("ProcessDraws", BindingFlags.Static | BindingFlags.NonPublic).CreateDelegate(typeof(PXProcessingBase<TALMETIACommissionCalcDraws.TALMETIADrawSummary>.ProcessListDelegate)));
			graph.CWACSPDrawSummary.ProcessAll();
			Assert.Equal(NoLicence, PXProcessing.LastError.Message);
			Assert.Equal(4, PXDatabase.SelectAll<TALMETIACommission>().Count());
		}

		[Fact]
		public void GLLoadRefusesWithoutALicenceAndBehindTheCheckLoadsCommissionsIntoABatch()
		{
			Payment(s => (s.EnableGLIntegration, s.DefaultGLAccount, s.DefaultGLSubID) = (true, 600, 1));
			PXDatabase.Seed(new TALMETIACommissionStatusGLSetup { StatusName = "R", Allowed = true });
			PXDatabase.Seed(new Ledger { LedgerID = 1, LedgerCD = "ACTUAL", BalanceType = "A" });
			PXDatabase.Seed(new PX.Objects.GL.DAC.OrganizationLedgerLink { OrganizationID = 1, LedgerID = 1 });
			Commission(1, "R", Alice, amount: 100m, set: c => c.ProjectId = 5);
			Commission(2, "R", Bob, amount: 50m);
			Commission(3, "A", Bob, amount: 70m);
			Assert.Equal(NoLicence, Assert.Throws<PXException>(() => PXGraph.CreateInstance<CWACGLLoadProcess>()).Message);

			var graph = BehindLicenceCheck<CWACGLLoadProcess>();
			graph.IsCreateGLBatchScreen = true;
			graph.Commissions.SetProcessDelegate(ProcessAfterCheck(graph));
			Assert.Equal((600, 1), (graph.Filter.Current.GLBatchAccount, graph.Filter.Current.GLBatchSubID)); // the preferences' account
			graph.Filter.Current = graph.Filter.Update(new TALMETIACalculateCommissionFilter { ProcessAction = "N", GLBatchBranchID = BranchId, GLBatchDateEntered = new DateTime(2026, 4, 30),
				GLBatchFinPeriodID = "202604", GLBatchLedgerID = 1, GLBatchAccount = 600, GLBatchSubID = 1 });
			graph.Commissions.ProcessAll();

			Assert.Null(PXProcessing.LastError);
			Batch batch = PXDatabase.SelectAll<Batch>().Single();
			Assert.Equal(("GL000001", BranchId, true), (batch.BatchNbr, batch.BranchID.Value, batch.AutoReverse.Value));
			var lines = PXDatabase.SelectAll<GLTran>().OrderBy(t => t.LineNbr).ToList();
			Assert.Equal(new[] { (1, 100m, 0m, 5), (2, 50m, 0m, 0), (3, 0m, 150m, 0) }, lines.Select(t => (t.LineNbr.Value, t.CuryDebitAmt.Value, t.CuryCreditAmt.Value, t.ProjectID ?? 0)));
			Assert.All(lines, t => Assert.Equal(("GL000001", 600), (t.BatchNbr, t.AccountID.Value)));
			Assert.Equal(("GL000001", 1, "GL000001", 2, null), (Find(1).GLBatchNbr, Find(1).GLTranLineNbr, Find(2).GLBatchNbr, Find(2).GLTranLineNbr, Find(3).GLBatchNbr));

			// Deleting a line, then the batch, clears the references on the commissions.
			var entry = PXGraph.CreateInstance<JournalEntry>();
			entry.BatchModule.Current = entry.BatchModule.Search<Batch.batchNbr>("GL000001", "GL");
			entry.GLTranModuleBatNbr.Delete(entry.GLTranModuleBatNbr.Select().RowCast<GLTran>().First());
			entry.Save.Press();
			Assert.Equal((null, null, "GL000001"), (Find(1).GLBatchNbr, Find(1).GLTranLineNbr, Find(2).GLBatchNbr));
			entry.BatchModule.Delete(entry.BatchModule.Current);
			entry.Save.Press();
			Assert.Equal((null, null), (Find(2).GLBatchNbr, Find(2).GLTranLineNbr));
			Assert.Empty(PXDatabase.SelectAll<GLTran>());
		}

		[Fact]
		public void PayrollLoadRefusesWithoutALicenceAndBehindTheCheckLoadsEarningsPerSalespersonAndTask()
		{
			Payment(s => s.EnablePayrollIntegration = true);
			SalesPerson(Alice, e => e.UsrTALMETIAEmployeeID = 301);
			SalesPerson(Bob, e => e.UsrTALMETIAEmployeeID = 302);
			PXDatabase.Seed(new PRPayGroup { PayGroupID = "WEEKLY" });
			Commission(1, "R", Alice, amount: 100m, set: c => c.ProjectId = 5);
			Commission(2, "R", Alice, amount: 20m, set: c => c.ProjectId = 5);
			Commission(3, "R", Bob, type: "D", amount: 40m);
			Commission(4, "R", Alice, type: "A", amount: -10m);
			Assert.Equal(NoLicence, Assert.Throws<PXException>(() => PXGraph.CreateInstance<TALMETIAPayrollLoadProcess>()).Message);

			var graph = BehindLicenceCheck<TALMETIAPayrollLoadProcess>();
			graph.FilterByThisCommissionStatus = new[] { "A", "F", "R" }.ToList();
			graph.Commissions.SetProcessDelegate(ProcessAfterCheck(graph));
			graph.Filter.Current = graph.Filter.Update(new TALMETIACalculateCommissionFilter { ProcessAction = "N", PayGroupID = "WEEKLY", PayrollType = "REG",
				EarningTypeCD = "COMM", PayPeriodID = "202604", CommissionDate = new DateTime(2026, 4, 30) });
			graph.Commissions.ProcessAll();

			Assert.Null(PXProcessing.LastError);
			Assert.Equal("Transaction skipped due to net negative commission total.", PXProcessing.Messages[3].Message);
			PRBatch batch = PXDatabase.SelectAll<PRBatch>().Single();
			Assert.Equal(("PR000001", "WEEKLY", "202604"), (batch.BatchNbr, batch.PayGroupID, batch.PayPeriodID));
			Assert.Equal(new[] { 301, 302 }, PXDatabase.SelectAll<PRBatchEmployee>().Select(e => e.EmployeeID.Value).OrderBy(e => e));
			var earnings = PXDatabase.SelectAll<PREarningDetail>().OrderBy(e => e.EmployeeID).ToList();
			Assert.Equal(new[] { (301, 120m, 5), (302, 40m, 0) }, earnings.Select(e => (e.EmployeeID.Value, e.Amount.Value, e.ProjectID ?? 0)));
			Assert.All(earnings, e => Assert.Equal(("PR000001", "COMM"), (e.BatchNbr, e.TypeCD)));
			Assert.Equal(new[] { earnings[0].RecordID, earnings[0].RecordID, earnings[1].RecordID, null }, new[] { 1, 2, 3, 4 }.Select(id => Find(id).PayrollEarningDetailID));
			Assert.Equal("PPPR", string.Concat(new[] { 1, 2, 3, 4 }.Select(id => Find(id).Status)));
			Assert.Equal(40m, SalesPersonExt(Bob).UsrTALMETIADrawBalance);

			// Deleting an earning, then the batch, clears the references on the commissions.
			var entry = PXGraph.CreateInstance<PRPayBatchEntry>();
			entry.Document.Current = entry.Document.Search<PRBatch.batchNbr>("PR000001");
			entry.EarningDetails.Delete(entry.EarningDetails.Select().RowCast<PREarningDetail>().Single(e => e.EmployeeID == 302));
			entry.Save.Press();
			Assert.Equal((null, null, "PR000001"), (Find(3).PayrollBatchNbr, Find(3).PayrollEarningDetailID, Find(1).PayrollBatchNbr));
			entry.Document.Delete(entry.Document.Current);
			entry.Save.Press();
			Assert.Equal(new string[] { null, null }, new[] { Find(1).PayrollBatchNbr, Find(2).PayrollBatchNbr });
		}
	}
}
