// J32: the formula editor control on a page over the commission plan screen: loads its panel and validates formulas.
using System;
using System.Web.UI;
using AdvancedCommission.CW.Graphs;
using ObleTra.Controls;
using PX.Data;
using PX.Web.Controls;
using PX.Web.UI;

namespace AdvancedCommission.Example
{
	internal static class FormulaEditor
	{
		internal static void Run()
		{
			Host.Start(DateTime.Today, "CW.20.10.00");
			var page = new Page();
			page.Controls.Add(new PXDataSource { ID = "ds", TypeName = typeof(TALMETIACommissionPlanMaint).FullName });
			var editor = new ExpressionControl { ID = "edFormula", DataSourceID = "ds", Parameters = "@Rate" };
			page.Controls.Add(editor);

			Control panel = editor.LoadPanel();
			editor.RaiseContentLoad();
			Console.WriteLine($"Formula editor panel loaded; Sales Order fields listed: {editor.SalesOrderFields}");
			var txt = (PXTextEdit)ControlHelper.FindControl("txt", panel);
			foreach (string formula in new[] { "=[SOOrder.CuryLineTotal] * @Rate + [ARTran.TranAmt]", "=[SOOrder.Discount] * @Rate" })
			{
				txt.Value = formula;
				string[] answer = editor.RaiseCallBack("ReadFormula", "").Split('&');
				Console.WriteLine($"  {formula} -> {answer[1]}{answer[2]}");
			}
		}
	}
}
