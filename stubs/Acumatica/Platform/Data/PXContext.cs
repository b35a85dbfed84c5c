// Stand-in for Acumatica: PX.Common's PXContext slots and the small enumerable helpers the package uses.
using System;
using System.Collections.Generic;

namespace PX.Common
{
	public static class PXContext
	{
		[ThreadStatic]
		private static Dictionary<string, object> _slots;

		private static Dictionary<string, object> Slots => _slots ?? (_slots = new Dictionary<string, object>());

		public static T GetSlot<T>() => GetSlot<T>(typeof(T).FullName);

		public static T GetSlot<T>(string key) => Slots.TryGetValue(key, out object v) && v is T t ? t : default(T);

		public static T SetSlot<T>(T value) => SetSlot(typeof(T).FullName, value);

		public static T SetSlot<T>(string key, T value)
		{
			Slots[key] = value;
			return value;
		}

		public static void ClearSlots() => Slots.Clear();
	}

	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
		{
			foreach (T item in source)
				action(item);
		}
	}

	public static class ObjectExtensions
	{
		public static TResult With<T, TResult>(this T item, Func<T, TResult> func) where T : class => item == null ? default(TResult) : func(item);
	}
}
