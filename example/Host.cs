// What the example areas share: a fresh host with the package started (and published), the admin logged in, salespersons.
using System;
using System.Linq;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;
using PX.SM;

namespace AdvancedCommission.Example
{
	internal static class Host
	{
		internal static AccessInfo Start(DateTime date, string screenID = null)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			return PXHost.AccessInfo = new AccessInfo { UserID = Guid.NewGuid(), UserName = "admin", BusinessDate = date, ScreenID = screenID };
		}

		// The package's publish hook creates the numberings COMMISSPLN/COMMISSRUL/COMM, the reason codes and the CommissionAdmin role.
		internal static void Publish()
		{
			PXHost.Publish();
			PXDatabase.Seed(new UsersInRoles { Username = PXHost.AccessInfo.UserName, Rolename = "CommissionAdmin" });
		}

		internal static void SalesPersons(params string[] names)
		{
			for (int i = 0; i < names.Length; i++)
				PXDatabase.Seed(new SalesPerson { SalesPersonID = i + 1, SalesPersonCD = names[i].ToUpper(), Descr = names[i], IsActive = true });
		}

		internal static void StartSplits()
		{
			Start(new DateTime(2026, 3, 1)).BranchID = 1;
			PXDatabase.Seed(new TALMETIACommissionSetup { RequireSplitTotal100 = true });
			SalesPersons("Anna", "Ben");
		}

		internal static void PrintSplits(Guid? refNoteId, bool withType = false)
		{
			foreach (TALMETIACommissionSplit split in PXDatabase.SelectAll<TALMETIACommissionSplit>().Where(s => s.RefNoteId == refNoteId).OrderBy(s => s.SalesPersonId))
			{
				string name = PXDatabase.SelectAll<SalesPerson>().Single(p => p.SalesPersonID == split.SalesPersonId).Descr;
				Console.WriteLine($"  {name,-5} {split.SplitPercentage,6:0.00} %  location {split.LocationID}{(split.IsDefault == true ? "  primary" : "")}{(withType ? $"  ({split.Type})" : "")}");
			}
		}
	}
}
