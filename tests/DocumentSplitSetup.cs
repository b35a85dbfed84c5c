using System;
using System.Linq;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;

namespace AdvancedCommission.Tests
{
	// A customer at location 10 with two salespersons' splits (70 % primary, 30 %), for the invoice and order tests.
	internal static class DocumentSplitSetup
	{
		internal static readonly Guid CustomerNote = Guid.NewGuid();

		internal static void Start(bool requireTotal100 = true)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			PXHost.AccessInfo = new AccessInfo { UserName = "admin", UserID = Guid.NewGuid(), BusinessDate = new DateTime(2026, 3, 1), BranchID = 1 };
			PXAccess.SetFeature<PX.Objects.CS.FeaturesSet.projectModule>(true);
			PXDatabase.Seed(new TALMETIACommissionSetup { RequireSplitTotal100 = requireTotal100, EnableCommissionsFromSO = true, EnableCommissionsFromProjects = true, EnableChangeOnSOLine = true });
			PXDatabase.Seed(new PX.Objects.SO.SOOrderType { OrderType = "SO", Behavior = "SO" });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = 1, SalesPersonCD = "ANNA", Descr = "Anna", IsActive = true });
			PXDatabase.Seed(new SalesPerson { SalesPersonID = 2, SalesPersonCD = "BEN", Descr = "Ben", IsActive = true });
			PXDatabase.Seed(new Customer { BAccountID = 100, AcctCD = "C100", AcctName = "Acme", DefLocationID = 10, NoteID = CustomerNote });
			Split(CustomerNote, 1, 70m, true);
			Split(CustomerNote, 2, 30m, false);
		}

		internal static void Split(Guid? refNote, int salesPerson, decimal pct, bool primary, int location = 10) =>
			PXDatabase.Seed(new TALMETIACommissionSplit { RefNoteId = refNote, SalesPersonId = salesPerson, LocationID = location, SplitPercentage = pct, IsDefault = primary, Processed = false });

		// the saved splits (line or customer) and default document splits of a record, e.g. "1:70P,2:30" (P = primary)
		internal static string Splits(Guid? refNote) => string.Join(",", PXDatabase.SelectAll<TALMETIACommissionSplit>()
			.Select(s => (s.RefNoteId, s.SalesPersonId, s.SplitPercentage, s.IsDefault))
			.Concat(PXDatabase.SelectAll<TALMETIADefaultDocumentCommissionSplit>().Select(s => (s.RefNoteId, s.SalesPersonId, s.SplitPercentage, s.IsDefault)))
			.Where(s => s.RefNoteId == refNote).OrderBy(s => s.SalesPersonId).Select(s => $"{s.SalesPersonId}:{s.SplitPercentage:0}{(s.IsDefault == true ? "P" : "")}"));
	}
}
