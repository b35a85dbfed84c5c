using System;
using System.Linq;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;
using Xunit;

namespace AdvancedCommission.Tests
{
	public class CustomerSplitTests
	{
		internal static CustomerMaint NewCustomer(out TALMETIACustomerMaintExt ext, Action<TALMETIACommissionSetup> set = null)
		{
			TestSetup.Start(new DateTime(2026, 3, 1), set ?? (s => s.RequireSplitTotal100 = true));
			var graph = PXGraph.CreateInstance<CustomerMaint>();
			graph.BAccount.Insert(new Customer { AcctCD = "C1", AcctName = "Acme" });
			ext = graph.GetExtension<TALMETIACustomerMaintExt>();
			ext.TALMETIACommissionSplits.Insert(new TALMETIACommissionSplit { SalesPersonId = 1, SplitPercentage = 60m, IsDefault = true });
			return graph;
		}

		[Fact]
		public void SplitsTakeWhatIsLeftOf100AndGetTheDefaultLocationOnSave()
		{
			var graph = NewCustomer(out var ext);
			TALMETIACommissionSplit second = ext.TALMETIACommissionSplits.Insert(new TALMETIACommissionSplit { SalesPersonId = 2 });
			Assert.Equal(40m, second.SplitPercentage);
			Assert.Null(second.LocationID);
			graph.Save.Press();

			Customer customer = PXDatabase.SelectAll<Customer>().Single();
			Assert.NotNull(customer.DefLocationID);
			var saved = PXDatabase.SelectAll<TALMETIACommissionSplit>().OrderBy(s => s.SalesPersonId).ToList();
			Assert.Equal(new[] { "1:60:True", "2:40:False" }, saved.Select(s => $"{s.SalesPersonId}:{s.SplitPercentage:0}:{s.IsDefault}"));
			Assert.All(saved, s => Assert.Equal(customer.NoteID, s.RefNoteId));
			Assert.All(saved, s => Assert.Equal(customer.DefLocationID, s.LocationID));
			Assert.All(saved, s => Assert.Equal(typeof(Customer).FullName, s.Type));
		}

		[Fact]
		public void TotalOtherThan100AndTwoPrimariesAreRefused()
		{
			var graph = NewCustomer(out var ext);
			TALMETIACommissionSplit second = ext.TALMETIACommissionSplits.Insert(new TALMETIACommissionSplit { SalesPersonId = 2, SplitPercentage = 30m, IsDefault = true });
			graph.Save.Press();
			PXCache cache = ext.TALMETIACommissionSplits.Cache;
			Assert.Equal("The total for each location must be equal to 100%", cache.GetError(second, nameof(TALMETIACommissionSplit.SplitPercentage)));
			Assert.Equal("One Primary Salesperson must be selected for each location", cache.GetError(second, nameof(TALMETIACommissionSplit.IsDefault)));
			Assert.Empty(PXDatabase.SelectAll<Customer>());

			second.IsDefault = false;
			ext.TALMETIACommissionSplits.Update(second);
			Assert.Throws<PXOuterException>(() => graph.Save.Press());
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommissionSplit>());
		}
	}
}
