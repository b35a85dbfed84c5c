using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.Common.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Returns default(T) when the property is missing or holds null. A non-null value of
        /// another type throws on the cast; for example, a boxed int read as long throws
        /// InvalidCastException.
        /// </summary>
        public static T GetPropertyValue<T>(this object entity, string propertyName)
        {
            var propInfo = entity.GetType().GetProperty(propertyName);

            var value = propInfo?.GetValue(entity, null);

            return value == null ? default(T) : (T)value;
        }

        /// <summary>
        /// Returns null both when the property is missing and when its value is null, so callers
        /// cannot tell the two apart.
        /// </summary>
        public static object GetPropertyValue(this object entity, string propertyName)
            => entity.GetType().GetProperty(propertyName)?.GetValue(entity, null);

        /// <summary>
        /// Does nothing when the property is missing. A value of the wrong type throws from
        /// SetValue.
        /// </summary>
        public static void SetPropertyValue(this object entity, string propertyName, object value)
        {
            var propInfo = entity.GetType().GetProperty(propertyName);
            propInfo?.SetValue(entity, value);
        }
		
		/// <summary>
		/// Determines whether the collection contains only one item which satisfies a specific condition.
		/// </summary>
		/// <typeparam name="T">The type of items in the collection.</typeparam>
		/// <param name="items">A collection whose items are to be tested.</param>
		/// <param name="predicate">A function to test each item for a condition.</param>
		/// <returns><c>true</c> if the collection contains one item that satisfies the condition in the predicate; otherwise, <c>false</c>.</returns>
		public static bool HasOneItem<T>(this IEnumerable<T> items, Func<T, bool> predicate) => items.Where(predicate).Count() == 1;

		/// <summary>
		/// Determines whether the collection contains only one item.
		/// </summary>
		/// <typeparam name="T">The type of items in the collection.</typeparam>
		/// <param name="items">A collection to be tested.</param>
		/// <returns><c>true</c> if the collection contains one item; otherwise, <c>false</c>.</returns>
		public static bool HasOneItem<T>(this IEnumerable<T> items) => items.Count() == 1;
		
		/// <summary>
		/// Converts the first character of the string to upper case.
		/// </summary>
		public static string ToPascalCase(this string str)
			=> !string.IsNullOrEmpty(str) && str.Length > 1 ? char.ToUpperInvariant(str[0]) + str.Substring(1) : str;
    }
}
