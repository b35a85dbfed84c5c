// Stand-in for Acumatica: view state helpers that control properties use to keep their values.
using System.Web.UI;

namespace PX.Web.UI
{
	public static class StateBagExtensions
	{
		/// <summary>Returns the stored value, or <paramref name="defaultValue"/> when nothing is stored.</summary>
		public static T GetProp<T>(this StateBag viewState, string name, T defaultValue)
		{
			object value = viewState[name];
			return value == null ? defaultValue : (T)value;
		}

		/// <summary>Stores the value; a value equal to the default is removed so the default shows again.</summary>
		public static void SetProp<T>(this StateBag viewState, string name, T value, T defaultValue)
		{
			if (Equals(value, defaultValue))
			{
				viewState.Remove(name);
			}
			else
			{
				viewState[name] = value;
			}
		}
	}
}
