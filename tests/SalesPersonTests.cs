using System.Linq;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.AR.GraphExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.AR.DAC;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.EP;
using Xunit;

namespace AdvancedCommission.Tests
{
	public class SalesPersonTests
	{
		[Fact]
		public void SalespersonShowsPlansAndDrawsAndGuardsEmployeeActiveAndMinDraw()
		{
			// Alice (1) and Bob (2) split a customer's commission, entered on the customer screen
			var customers = CustomerSplitTests.NewCustomer(out var customerExt, s => (s.RequireSplitTotal100, s.EnableDraws, s.EnablePayrollIntegration) = (true, true, true));
			customerExt.TALMETIACommissionSplits.Insert(new TALMETIACommissionSplit { SalesPersonId = 2 });
			customers.Save.Press();
			PXDatabase.Seed(new SalesPerson { SalesPersonID = 3, SalesPersonCD = "CARL", Descr = "Carl", IsActive = true });
			PXDatabase.Seed(new EPEmployee { BAccountID = 50, AcctCD = "EMP50", AcctName = "Eve" });
			PXDatabase.Seed(new TALMETIACommissionPlan { CommissionPlanId = 7, CommissionPlanCd = "PLAN7" });
			PXDatabase.Seed(new TALMETIASalesPersonCommissionPlan { SalesPersonId = 2, CommissionPlanId = 7 });
			PXDatabase.Seed(new TALMETIACommissionDraw { SalespersonId = 2, DrawAmt = 500m });

			var graph = PXGraph.CreateInstance<SalesPersonMaint>();
			var ext = graph.GetExtension<TALMETIASalesPersonMaintExt>();
			PXCache cache = graph.Salesperson.Cache;
			SalesPerson carl = graph.Salesperson.Current = graph.Salesperson.Select().RowCast<SalesPerson>().Single(s => s.SalesPersonID == 3);
			cache.SetValueExt<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>(carl, 50);
			ext.TALMETIASalespersonCommissionPlan.Insert(new TALMETIASalesPersonCommissionPlan { CommissionPlanId = 7 });
			graph.Save.Press();
			Assert.Contains(PXDatabase.SelectAll<TALMETIASalesPersonCommissionPlan>(), p => (p.SalesPersonId, p.CommissionPlanId) == (3, 7));

			SalesPerson ben = graph.Salesperson.Current = graph.Salesperson.Select().RowCast<SalesPerson>().Single(s => s.SalesPersonID == 2);
			Assert.Equal("PLAN7", ext.TALMETIASalespersonCommissionPlan.Select().Cast<PXResult<TALMETIASalesPersonCommissionPlan, TALMETIACommissionPlan>>().Single().GetItem<TALMETIACommissionPlan>().CommissionPlanCd);
			Assert.Equal(500m, ext.TALMETIACommissionDraw.Select().RowCast<TALMETIACommissionDraw>().Single().DrawAmt);

			cache.RaiseRowSelected(ben);
			Assert.Equal(PXErrorLevel.Warning, cache.GetException(ben, nameof(TALMETIASalesPersonExt.UsrTALMETIAEmployeeID)).ErrorLevel);
			Assert.ThrowsAny<PXException>(() => cache.SetValueExt<TALMETIASalesPersonExt.usrTALMETIAEmployeeID>(ben, 50));
			Assert.Equal("Employee: Eve is already linked to Salesperson: Carl", cache.GetError(ben, nameof(TALMETIASalesPersonExt.UsrTALMETIAEmployeeID)));

			cache.SetValueExt<SalesPerson.isActive>(ben, false);
			Assert.True(ben.IsActive);
			Assert.Equal("Sales Person assigned to customer(s).  Cannot set Sales Person to Inactive.", cache.GetError<SalesPerson.isActive>(ben));
			cache.SetValueExt<SalesPerson.isActive>(carl, false);
			Assert.False(carl.IsActive);

			cache.SetValueExt<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt>(ben, -5m);
			Assert.Equal("Amount cannot be less than zero.", cache.GetError(ben, nameof(TALMETIASalesPersonExt.UsrTALMETIAMinDrawAmt)));
			cache.SetValueExt<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt>(ben, null);
			Assert.Null(ben.GetExtension<TALMETIASalesPersonExt>().UsrTALMETIAMinDrawAmt);
		}
	}
}
