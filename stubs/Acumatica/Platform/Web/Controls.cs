// Stand-in for Acumatica: PX.Web.UI page controls (panels, buttons, labels, editors, tree and list) used by the formula panel.
using System;
using System.Web.UI.WebControls;

namespace PX.Web.UI
{
	[AttributeUsage(AttributeTargets.Property)]
	public class ScriptBrowsableAttribute : Attribute
	{
	}

	public class PXPanel : Panel
	{
	}

	public delegate void PXCallBackEventHandler(object sender, PXCallBackEventArgs e);

	public class PXSmartPanel : Panel
	{
		public string Caption { get; set; }
		public event EventHandler LoadContent;
		public event PXCallBackEventHandler CallBack;

		internal void RaiseLoadContent() => LoadContent?.Invoke(this, EventArgs.Empty);
		internal void RaiseCallBack(PXCallBackEventArgs e) => CallBack?.Invoke(this, e);
	}

	public class PXLayoutRule : WebControl
	{
		public bool? StartColumn { get; set; }
		public bool? StartRow { get; set; }
		public string ControlSize { get; set; }
	}

	public class PXButton : Button
	{
		public string DialogResult { get; set; }
	}

	public class PXLabel : Label
	{
	}

	public class PXTextEdit : TextBox
	{
		public object Value
		{
			get { return Text; }
			set { Text = value?.ToString(); }
		}
	}

	public class PXTreeView : TreeView
	{
	}

	public class PXListBox : ListBox
	{
	}

	public static class Sprite
	{
		public static class Main
		{
			public const string AddNew = "main@AddNew";
		}
	}
}
