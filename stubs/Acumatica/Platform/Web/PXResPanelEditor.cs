// Stand-in for Acumatica: an editor control whose popup panel comes from a markup resource.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PX.Web.UI
{
	public class PXResPanelEditor : WebControl
	{
		protected virtual string PanelName
		{
			get { return ViewState.GetProp(nameof(PanelName), string.Empty); }
		}

		protected virtual string ClientClassName
		{
			get { return ViewState.GetProp(nameof(ClientClassName), string.Empty); }
		}

		[DefaultValue("")]
		public virtual string PopupPanel
		{
			get { return ViewState.GetProp(nameof(PopupPanel), string.Empty); }
			set { ViewState.SetProp(nameof(PopupPanel), value, string.Empty); }
		}

		[DefaultValue(false)]
		public virtual bool ActiveButton
		{
			get { return ViewState.GetProp(nameof(ActiveButton), false); }
			set { ViewState.SetProp(nameof(ActiveButton), value, false); }
		}

		protected virtual void RegisterScriptModules(JSManager jsManager)
		{
		}

		protected virtual void AfterPanelLoad(Control panel)
		{
		}

		private Control panel;

		// What the page does: builds the popup from the PanelName markup, hands it to AfterPanelLoad, registers the scripts.
		public Control LoadPanel()
		{
			if (panel == null)
			{
				panel = PanelMarkup.Load(PanelName);
				Controls.Add(panel);
				AfterPanelLoad(panel);
				RegisterScriptModules(JSManager.GetRenderer(Page));
			}
			return panel;
		}

		public void RaiseContentLoad() => PopupControl.RaiseLoadContent();

		public string RaiseCallBack(string command, string argument)
		{
			var args = new PXCallBackEventArgs(command, argument);
			PopupControl.RaiseCallBack(args);
			return args.Result;
		}

		private PXSmartPanel PopupControl => (PXSmartPanel)PX.Web.Controls.ControlHelper.FindControl(PopupPanel, LoadPanel());
	}
}
