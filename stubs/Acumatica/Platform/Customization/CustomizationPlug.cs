// Stand-in for Acumatica: the customization plug-in base; after publishing, the host runs UpdateDatabase and OnPublished of each plug-in.
using System;
using System.Linq;

namespace Customization
{
	public class CustomizationPlug
	{
		public virtual void UpdateDatabase()
		{
		}

		public virtual void OnPublished()
		{
		}
	}
}

namespace PX.Data
{
	public static partial class PXHost
	{
		public static void Publish()
		{
			foreach (Type type in PXTypeScanner.AllTypes().Where(t => !t.IsAbstract && typeof(Customization.CustomizationPlug).IsAssignableFrom(t) && t != typeof(Customization.CustomizationPlug)).ToList())
			{
				Customization.CustomizationPlug plug = (Customization.CustomizationPlug)Activator.CreateInstance(type);
				plug.UpdateDatabase();
				plug.OnPublished();
			}
		}
	}
}
