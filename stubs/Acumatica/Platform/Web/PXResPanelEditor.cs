// Stand-in for Acumatica: an editor control whose popup panel comes from a markup resource.
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PX.Web.UI
{
	public class PXResPanelEditor : WebControl
	{
		/// <summary>Name of the resource that holds the panel's markup.</summary>
		protected virtual string PanelName
		{
			get { return ViewState.GetProp(nameof(PanelName), string.Empty); }
		}

		/// <summary>Name of the client class of the control.</summary>
		protected virtual string ClientClassName
		{
			get { return ViewState.GetProp(nameof(ClientClassName), string.Empty); }
		}

		/// <summary>Id of the popup panel the editor opens.</summary>
		[DefaultValue("")]
		public virtual string PopupPanel
		{
			get { return ViewState.GetProp(nameof(PopupPanel), string.Empty); }
			set { ViewState.SetProp(nameof(PopupPanel), value, string.Empty); }
		}

		/// <summary>Whether the editor shows its button.</summary>
		[DefaultValue(false)]
		public virtual bool ActiveButton
		{
			get { return ViewState.GetProp(nameof(ActiveButton), false); }
			set { ViewState.SetProp(nameof(ActiveButton), value, false); }
		}

		/// <summary>Registers the client scripts of the control; the base editor has none of its own.</summary>
		protected virtual void RegisterScriptModules(JSManager jsManager)
		{
		}

		/// <summary>Called after the panel is created from its markup; the base editor does nothing with it.</summary>
		protected virtual void AfterPanelLoad(Control panel)
		{
		}
	}
}
