// Stand-in for Acumatica: small extension methods of PX.Api, PX.Common and PX.Common.Extensions the package calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PX.Api
{
	public static class StringExtensions
	{
		public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);
	}
}

namespace PX.Common
{
	public static class CommonExtensions
	{
		public static bool IsIn<T>(this T item, params T[] values) => values != null && values.Contains(item);

		public static List<T> SingleToList<T>(this T item) => new List<T> { item };
	}
}

namespace PX.Common.Extensions
{
	public static class EnumerableExtensions
	{
		public static bool IsEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

		public static List<T> ToEmptyList<T>(this IEnumerable<T> source) => new List<T>();
	}
}
