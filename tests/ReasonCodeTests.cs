using System;
using System.Linq;
using PX.Data;
using PX.Objects.CS;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class ReasonCodeTests
	{
		[Fact]
		public void CommissionCodesSaveWithoutAccountsAndDefaultOrUsedCodesAreLocked()
		{
			Lifecycle(new DateTime(2026, 1, 31));
			Commission(1, "A", Alice, set: c => c.ReasonCode = "BONUS");  // in use
			Commission(2, "C", Alice, set: c => c.ReasonCode = "SPIFF"); // calculated only: not in use

			var graph = PXGraph.CreateInstance<ReasonCodeMaint>();
			var code = graph.reasoncode.Insert(new ReasonCode { ReasonCodeID = "SPIFF", Descr = "Spiff", Usage = "J" });
			Assert.Equal("Commission Adjustment", PXStringListAttribute.GetLocalizedLabel<ReasonCode.usage>(graph.reasoncode.Cache, code));
			graph.Save.Press();
			Assert.Equal("J", PXDatabase.SelectAll<ReasonCode>().Single(r => r.ReasonCodeID == "SPIFF").Usage);

			foreach (var (id, editable) in new[] { ("SPIFF", true), ("COMM", false), ("COMMADJ", false), ("BONUS", false) })
			{
				graph = PXGraph.CreateInstance<ReasonCodeMaint>();
				var row = graph.reasoncode.Select().RowCast<ReasonCode>().Single(r => r.ReasonCodeID == id);
				graph.reasoncode.Current = row;
				graph.reasoncode.Cache.RaiseRowSelected(row);
				bool Enabled(string field) => graph.reasoncode.Cache.GetAttributes(row, field).OfType<PXUIFieldAttribute>().First().Enabled;
				Assert.Equal((id, editable, editable), (id, graph.Delete.GetEnabled(), Enabled(nameof(ReasonCode.descr))));
				Assert.False(graph.reasoncode.Cache.GetAttributes(row, nameof(ReasonCode.accountID)).OfType<PXUIFieldAttribute>().First().Visible);
			}
			var other = graph.reasoncode.Insert(new ReasonCode { ReasonCodeID = "DAMAGED", Descr = "Damaged", Usage = "S" });
			graph.reasoncode.Cache.RaiseRowSelected(other);
			Assert.True(graph.Delete.GetEnabled());
			Assert.True(graph.reasoncode.Cache.GetAttributes(other, nameof(ReasonCode.accountID)).OfType<PXUIFieldAttribute>().First().Visible);
		}
	}
}
