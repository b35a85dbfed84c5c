using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Objects.SO;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class CommissionEntryTests
	{
		private static readonly DateTime Today = new DateTime(2026, 1, 31);

		private static TALMETIACommission Select(TALMETIACommissionEntry graph, int id)
		{
			var row = graph.Commissions.Select().RowCast<TALMETIACommission>().Single(c => c.CommissionId == id);
			graph.Commissions.Cache.SetValueExt<TALMETIACommission.selected>(row, true);
			return row;
		}

		[Fact]
		public void CommissionsScreenListsByRoleAndMarksReadyForPayment()
		{
			Lifecycle(Today);
			Released("CRM", "CM01", 100m);
			Commission(1, "F", Alice);
			Commission(2, "A", Bob);
			Commission(3, "C", Bob);
			Commission(4, "P", Alice, invoice: "CM01", docType: "CRM", amount: 5m);
			Commission(5, "F", Alice, invoice: "CM01", docType: "CRM", amount: 5m);
			Commission(6, "A", Alice, invoice: "CM01", docType: "CRM", type: "A", amount: 20m);

			var graph = PXGraph.CreateInstance<TALMETIACommissionEntry>();
			var rows = graph.Commissions.Select().RowCast<TALMETIACommission>().ToList();
			Assert.Equal(new int?[] { 1, 2, 3, 4, 5, 6 }, rows.Select(c => c.CommissionId).OrderBy(i => i));
			Assert.Equal((-5m, -50m), (rows.Single(c => c.CommissionId == 4).AmountToPay, rows.Single(c => c.CommissionId == 4).FullCommissionAmount));
			graph.Commissions.Cache.SetValueExt<TALMETIACommission.selected>(rows.Single(c => c.CommissionId == 6), true); // ticked as first shown

			foreach (int id in new[] { 1, 2, 3, 5 })
				Select(graph, id);
			graph.ReadyForPayment.Press();
			Assert.Equal(new[] { "R", "R", "C", "P", "R", "R" }, new[] { 1, 2, 3, 4, 5, 6 }.Select(StatusOf));
			Assert.Equal((5m, 50m), (Find(5).AmountToPay, Find(5).FullCommissionAmount)); // the stored amounts, not the negated ones shown
			Assert.Equal(20m, Find(6).AmountToPay);
			var refused = graph.Commissions.Cache.Cached.Cast<TALMETIACommission>().Single(c => c.CommissionId == 3);
			Assert.Equal("Cannot mark Commission with Calculated status as Ready for Payment", graph.Commissions.Cache.GetError<TALMETIACommission.status>(refused));

			Login(Clerk, Today); // the clerk sees the commissions of its salesperson (Bob) only
			var clerkRows = PXGraph.CreateInstance<TALMETIACommissionEntry>().Commissions.Select().RowCast<TALMETIACommission>();
			Assert.Equal(new int?[] { 2, 3 }, clerkRows.Select(c => c.CommissionId).OrderBy(i => i));
		}

		[Fact]
		public void CommissionsScreenOpensAdjustmentsAndTheSalesOrder()
		{
			Lifecycle(Today);
			Commission(1, "C", Alice, set: c => (c.SoOrderNbr, c.LineOrderType) = ("SO01", "SO"));
			Commission(2, "A", Alice, type: "A");
			PXDatabase.Seed(new SOOrder { OrderType = "SO", OrderNbr = "SO01" });

			var graph = PXGraph.CreateInstance<TALMETIACommissionEntry>();
			graph.Commissions.Current = Select(graph, 1);
			var adjust = Assert.Throws<PXRedirectRequiredException>(() => graph.CommissionAdjustment.Press());
			var adjustment = ((TALMETIACommissionAdjustmentEntry)adjust.Graph).Commissions.Current;
			Assert.Equal(("A", "C1", "<NEW>"), (adjustment.CommissionType, adjustment.RefCommissionCd, adjustment.CommissionCd));

			var open = Assert.Throws<PXRedirectRequiredException>(() => graph.ViewSalesOrder.Press());
			Assert.Equal("SO01", ((SOOrderEntry)open.Graph).Document.Current.OrderNbr);

			graph.Commissions.Cache.SetValueExt<TALMETIACommission.selected>(graph.Commissions.Current, false);
			Select(graph, 2);
			var view = Assert.Throws<PXRedirectRequiredException>(() => graph.ViewAdjustment.Press());
			Assert.Equal("C2", ((TALMETIACommissionAdjustmentEntry)view.Graph).Commissions.Current.CommissionCd);
		}

		[Fact]
		public void AdjustmentsAreNumberedDescribedLockedWhenPaidAndListedByRole()
		{
			Lifecycle(Today);
			Commission(1, "C", Alice); // a commission is not an adjustment
			Commission(2, "A", Alice, type: "A");
			var graph = PXGraph.CreateInstance<TALMETIACommissionAdjustmentEntry>();
			var adjustment = graph.Commissions.Insert(new TALMETIACommission { AmountToPay = 25m });
			Assert.Equal(("A", "<NEW>"), (adjustment.CommissionType, adjustment.CommissionCd));
			graph.Commissions.Cache.SetValueExt<TALMETIACommission.reasonCode>(adjustment, "BONUS");
			graph.Commissions.Cache.SetValueExt<TALMETIACommission.commissionPlanId>(adjustment, 2);
			Assert.Equal(("Year-end bonus", "Q"), (adjustment.Description, adjustment.Frequency));
			Assert.Throws<PXOuterException>(() => graph.Save.Press()); // no salesperson: refused, the number drawn is given back
			Assert.Equal("<NEW>", adjustment.CommissionCd);
			graph.Commissions.Cache.SetValueExt<TALMETIACommission.salesPersonId>(adjustment, Bob);
			graph.Save.Press();
			Assert.Equal("000001", PXDatabase.SelectAll<TALMETIACommission>().Single(c => c.SalesPersonId == Bob).CommissionCd);

			var copy = (TALMETIACommission)graph.Commissions.Cache.CreateCopy(adjustment);
			copy.Status = "P";
			adjustment = graph.Commissions.Update(copy);
			var warning = graph.Commissions.Cache.GetException(adjustment, nameof(TALMETIACommission.status));
			Assert.Equal(PXErrorLevel.Warning, warning.ErrorLevel);
			Assert.StartsWith("Commission Adjustment will not be editable after it changes status to Paid.", warning.Message);
			graph.Commissions.Cache.RaiseRowSelected(adjustment);
			Assert.True(graph.Commissions.AllowUpdate);
			graph.Save.Press();
			graph.Commissions.Cache.RaiseRowSelected(adjustment);
			Assert.False(graph.Commissions.AllowUpdate || graph.Commissions.AllowDelete || graph.Delete.GetEnabled());
			graph.Commissions.Insert(new TALMETIACommission { SalesPersonId = Alice, AmountToPay = 5m });
			graph.Save.Press();

			string[] Listed() => PXGraph.CreateInstance<TALMETIACommissionAdjustmentEntry>().Commissions.Select().RowCast<TALMETIACommission>().Select(c => c.CommissionCd).OrderBy(c => c).ToArray();
			Assert.Equal(new[] { "000001", "000002", "C2" }, Listed());
			Login(Clerk, Today); // the clerk's salesperson is Bob
			Assert.Equal(new[] { "000001" }, Listed());
		}
	}
}
