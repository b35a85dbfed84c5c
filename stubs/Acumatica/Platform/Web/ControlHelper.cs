// Stand-in for Acumatica: finding a control by id anywhere under a page or container (PX.Web.Controls).
using System.Web.UI;

namespace PX.Web.Controls
{
	public static class ControlHelper
	{
		public static Control FindControl(string id, Control container)
		{
			if (string.IsNullOrEmpty(id) || container == null)
			{
				return null;
			}
			if (container.ID == id)
			{
				return container;
			}
			foreach (Control child in container.Controls)
			{
				Control found = FindControl(id, child);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}
	}
}
