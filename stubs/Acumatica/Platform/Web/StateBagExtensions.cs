// Stand-in for Acumatica: view state helpers that control properties use to keep their values.
using System.Web.UI;

namespace PX.Web.UI
{
	public static class StateBagExtensions
	{
		public static T GetProp<T>(this StateBag viewState, string name, T defaultValue)
		{
			object value = viewState[name];
			return value == null ? defaultValue : (T)value;
		}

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
