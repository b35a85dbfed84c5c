using System;
using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.PM.CacheExtensions;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS.FeaturesSet;
using PX.Objects.PM;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class ProjectSplitTests : IDisposable
	{
		// projects 5 and 6 of customer 100 (location 10); the customer's splits at location 10 and, at location 20, Alice 100 %
		private static void Start()
		{
			Documents();
			Split(CustomerNote, Alice, 100m, true, 20);
			foreach (int id in new[] { 5, 6 })
			{
				var project = new PMProject { ContractID = id, ContractCD = "PRJ" + id, BaseType = "P", CustomerID = 100, LocationID = 10, CreateProforma = id == 5, NoteID = Guid.NewGuid() };
				project.GetExtension<TALMETIAPmProjectExt>().UsrTALMETIACommissionable = true;
				PXDatabase.Seed(project);
				var item = new PMRecurringItem { ProjectID = id, TaskID = 11, InventoryID = 3, Description = "Support", Amount = 100m };
				item.GetExtension<CWACPMRecurringItemExt>().UsrTALMETIAActualCost = 40m + id;
				PXDatabase.Seed(item);
			}
		}

		public void Dispose() => PXAccess.SetFeature<projectModule>(false);

		[Fact]
		public void BillingCarriesTheRecurringItemActualCostToTheProformaAndArLines()
		{
			Start();
			var engine = PXGraph.CreateInstance<PMBillEngine>();
			engine.Bill(5, new DateTime(2026, 3, 31));
			PMProformaLine proformaLine = PXDatabase.SelectAll<PMProformaTransactLine>().Single();
			Assert.Equal(45m, proformaLine.GetExtension<CWACPMProformaLineExt>().UsrTALMETIAActualCost);
			Assert.Empty(PXDatabase.SelectAll<ARTran>());

			PXGraph.CreateInstance<ProformaEntry>().ReleaseDocument(PXDatabase.SelectAll<PMProforma>().Single());
			ARTran released = PXDatabase.SelectAll<ARTran>().Single();
			Assert.Equal(100m, released.CuryTranAmt);
			Assert.Equal(45m, released.GetExtension<TALMETIAArTranExt>().UsrTALMETIAActualCost);

			PXGraph.CreateInstance<PMBillEngine>().Bill(6, new DateTime(2026, 3, 31));
			Assert.Equal(46m, PXDatabase.SelectAll<ARTran>().Single(t => t.ProjectID == 6).GetExtension<TALMETIAArTranExt>().UsrTALMETIAActualCost);
		}

		[Fact]
		public void NewTaskCopiesTheCustomerLocationSplitsAndUncheckingCommissionableRemovesThem()
		{
			Start();
			var graph = PXGraph.CreateInstance<ProjectTaskEntry>();
			PMTask task = graph.Task.Insert(new PMTask { ProjectID = 5, TaskCD = "T1" });
			Assert.True(task.GetExtension<TALMETIAPmTaskExt>().UsrTALMETIACommissionable);
			graph.Save.Press();
			Assert.Equal("1:70P,2:30", Splits(task.NoteID));
			Assert.Equal(3, PXDatabase.SelectAll<TALMETIACommissionSplit>().Count(s => s.RefNoteId == CustomerNote));
			Assert.All(PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == task.NoteID), s => Assert.Equal((typeof(PMTask).FullName, 10), (s.Type, s.LocationID.Value)));

			// an invoice line of the task with its split
			Guid lineNote = Guid.NewGuid();
			PXDatabase.Seed(new ARTran { TranType = "INV", RefNbr = "INV001", LineNbr = 1, ProjectID = 5, TaskID = task.TaskID, NoteID = lineNote });
			PXDatabase.Seed(new TALMETIACommissionSplit { CommissionSplitId = 99, RefNoteId = lineNote, SalesPersonId = Alice, LocationID = 10, SplitPercentage = 100m, IsDefault = true });
			graph.Task.Cache.SetValueExt<TALMETIAPmTaskExt.usrTALMETIACommissionable>(task, false);
			graph.Save.Press();
			Assert.Equal("", Splits(task.NoteID));
			Assert.Equal("", Splits(lineNote));
			Assert.Equal(3, PXDatabase.SelectAll<TALMETIACommissionSplit>().Count(s => s.RefNoteId == CustomerNote));
		}
	}
}
