using System;
using System.IO;
using System.Linq;
using System.Web.UI;
using AdvancedCommission.CW.Graphs;
using ObleTra.Controls;
using ObleTra.UserControls;
using PX.Data;
using PX.Web.Controls;
using PX.Web.UI;
using Xunit;

namespace AdvancedCommission.Tests
{
	public class FormulaEditorTests
	{
		// J32: the formula editor on a page whose data source is the plan screen; the panel comes from ObleTra's markup.
		[Fact]
		public void ReadFormulaAnswersValidationPassedOrTheParserError()
		{
			TestSetup.Publish(new DateTime(2026, 1, 15));
			var page = new Page();
			page.Controls.Add(new PXDataSource { ID = "ds", TypeName = typeof(TALMETIACommissionPlanMaint).FullName });
			var editor = new ExpressionControl { ID = "edFormula", DataSourceID = "ds", Parameters = "@Rate" };
			page.Controls.Add(editor);

			Control panel = editor.LoadPanel();
			editor.RaiseContentLoad();
			JSManager renderer = JSManager.GetRenderer(page);
			Assert.StartsWith("<script type=\"text/javascript\">window.__customerFields = '[Customer.AcctCD],[Customer.AcctName],",
				renderer.GetClientScriptBlock(typeof(TALMETIAExpressionPanel), "__customerFields"));
			using (var script = new StreamReader(WebsiteResources.Open(renderer.GetModules(typeof(ExpressionControl)).Single())))
				Assert.Contains("window.ExpressionControl = ExpressionControl;", script.ReadToEnd());

			// [Customer.AcctCD] follows the last InventoryItem field: it is lost when the tables' lists are glued together.
			var txt = (PXTextEdit)ControlHelper.FindControl("txt", panel);
			string label = ControlHelper.FindControl("lblValidate", panel).ClientID;
			txt.Value = "=IIf([Customer.AcctCD] = 'C1', [SOOrder.CuryLineTotal] * @Rate, [ARTran.TranAmt])";
			Assert.Equal(label + "&&Validation passed.", editor.RaiseCallBack("ReadFormula", null));
			txt.Value = "[SOOrder.NoSuchField] + 1";
			Assert.Equal(label + "&The field '[SOOrder.NoSuchField]' is not found.&", editor.RaiseCallBack("ReadFormula", null));
		}
	}
}
