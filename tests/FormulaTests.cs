using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.Expressions;
using CommonServiceLocator;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CS;
using PX.Objects.PM;
using PX.Objects.SO;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class FormulaTests
	{
		[Fact]
		public void FormulasEvaluateAgainstAnInvoiceLineThroughTheRetrievals()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			ARTran line = Invoice("INV", "INV001", new DateTime(2026, 2, 1), false, 100m)[0];
			PXDatabase.Seed(new CSAttribute { AttributeID = "COLOR", ControlType = 1 });
			PXDatabase.Seed(new CSAttribute { AttributeID = "VIP", ControlType = 4 });
			PXDatabase.Seed(new CSAnswers { RefNoteID = CustomerNote, AttributeID = "COLOR", Value = "RED" });

			Assert.Equal(10m, CommissionExpressionParser.Parse("=[ARTran.CuryTranAmt] * 0.1", line));
			Assert.Equal(5m, CommissionExpressionParser.Parse("=[CuryTranAmt] * 5 / 100", line));
			Assert.Equal(true, CommissionExpressionParser.Parse("=[ARTran.CuryTranAmt] > 50 And [Customer.AcctName] = 'Acme Corp'", line));
			Assert.Equal(false, CommissionExpressionParser.Parse("=[ARInvoice.DocDate] > CDate('2026-03-01') Or [ARTran.CuryTranAmt] > 100", line));
			Assert.Equal("RED", CommissionExpressionParser.Parse("=[Customer.Attributes.[COLOR]]", line));
			Assert.Equal("RED", CommissionExpressionParser.Parse("=[Customer.COLOR_Attributes]", line));
			Assert.Equal(false, CommissionExpressionParser.Parse("=[Customer.VIP_Attributes]", line));
			PXDatabase.Seed(new SOOrder { OrderType = "RM", OrderNbr = "SO001", CuryLineTotal = 5m });
			PXDatabase.Seed(new SOOrder { OrderType = "SO", OrderNbr = "SO001", CuryLineTotal = 70m });
			(line.SOOrderType, line.SOOrderNbr, line.SOOrderLineNbr, line.InventoryID) = ("SO", "SO001", 2, 1);
			Assert.Equal(70m, CommissionExpressionParser.Parse("=[SOOrder.CuryLineTotal]", line));
			foreach (var (type, nbr, amount) in new[] { ("IN", 1, 10m), ("SO", 1, 20m), ("SO", 2, 30m) })
				PXDatabase.Seed(new SOLine { OrderType = type, OrderNbr = "SO001", LineNbr = nbr, InventoryID = 1, CuryLineAmt = amount });
			Assert.Equal(30m, CommissionExpressionParser.Parse("=[SOLine.CuryLineAmt]", line));
		}

		[Fact]
		public void AFormulaThatDoesNotParseOrNamesNoKnownEntityEndsInTheProcessorsMessage()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			Invoice("INV", "INV001", new DateTime(2026, 2, 1), false, 100m);
			int bad = Plan(new[] { Alice }, null, Rule("=[ARTran.CuryTranAmt] >", "=10")).CommissionPlanId.Value;
			int unknown = Plan(new[] { Alice }, null, Rule("=true", "=[Vendor.AcctName]")).CommissionPlanId.Value;
			var messages = Calculate();

			Assert.StartsWith("System could not interpret the condition for rule RUL-", messages[bad].Message);
			Assert.StartsWith("System could not interpret the value for rule RUL-", messages[unknown].Message);
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommission>());
		}

		[Fact]
		public void AFormulaNamingAMultiRowEntityBecomesOneFormulaPerReferencedRow()
		{
			Start(new DateTime(2026, 3, 31));
			Customer();
			PXDatabase.Seed(new PMProject { ContractID = 7, ContractCD = "PRJ", CustomerID = CustomerId, BaseType = "P" });
			PXDatabase.Seed(new ARTran { TranType = "INV", RefNbr = "INV001", LineNbr = 1, ProjectID = 7, CuryTranAmt = 100m, Qty = 2m });
			PXDatabase.Seed(new ARTran { TranType = "INV", RefNbr = "INV001", LineNbr = 2, ProjectID = 7, CuryTranAmt = 40m, Qty = 3m });
			var project = PXDatabase.SelectAll<PMProject>().Single();

			var splitter = ServiceLocator.Current.GetInstance<IMultiReferencedFormulaSplitter>();
			var formulas = splitter.SplitFormula("=[ARTran.CuryTranAmt] * 0.1", project, PXGraph.CreateInstance<PXGraph>()).ToList();

			Assert.Equal(new[] { "=100 * 0.1", "=40 * 0.1" }, formulas);
			Assert.Equal(new[] { "=100 - 2", "=40 - 3" }, splitter.SplitFormula("=[ARTran.CuryTranAmt] - [ARTran.Qty]", project, PXGraph.CreateInstance<PXGraph>()));
			Assert.Equal(new[] { "='' = ''", "='' = ''" }, splitter.SplitFormula("=[ARTran.TranDesc] = ''", project, PXGraph.CreateInstance<PXGraph>()));
			Assert.Equal(new[] { "='Acme Corp' <> ''" }, splitter.SplitFormula("=[Customer.AcctName] <> ''", project, PXGraph.CreateInstance<PXGraph>()));
		}
	}
}
