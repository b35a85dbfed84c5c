using System.Collections.Generic;
using System.Linq;
using PX.Common;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CT;
using PX.Objects.SO;

namespace AdvancedCommission.Common.Extensions
{
    public static class CacheExtensions
    {
        /// <summary>
        /// Returns false when the field has no IPXInterfaceField attribute, because the null from
        /// FirstOrDefault never equals true.
        /// </summary>
        public static bool GetVisible<TField>(this PXCache cache, object row)
        {
            var fieldName = typeof(TField).Name;

            return cache.GetAttributes(row, fieldName).OfType<IPXInterfaceField>().FirstOrDefault()
                ?.With(field => field.Visible) == true;
        }

        /// <summary>
        /// Same rule as GetVisible: a field without an IPXInterfaceField attribute is reported as
        /// disabled.
        /// </summary>
        public static bool GetEnabled<TField>(this PXCache cache, object row)
        {
            var fieldName = typeof(TField).Name;

            return cache.GetAttributes(row, fieldName).OfType<IPXInterfaceField>().FirstOrDefault()
                ?.With(field => field.Enabled) == true;
        }
		
		/// <summary>
		/// Raises the error on the specific field.
		/// </summary>
		/// <typeparam name="TField">The type of the field.</typeparam>
		/// <param name="cache">The cache.</param>
		/// <param name="row">The row.</param>
		/// <param name="message">The message.</param>
		/// <param name="newValue">The new value.</param>
		/// <param name="errorLevel">The error level.</param>
		public static void RaiseException<TField>(this PXCache cache, object row, string message, object newValue = null, PXErrorLevel errorLevel = PXErrorLevel.Error)
			where TField : IBqlField
		{
			// The row must be an IBqlTable, or the cast throws InvalidCastException before any
			// error is raised.
			PXSetPropertyException exception = new PXSetPropertyException((IBqlTable)row, message, errorLevel);
			cache.RaiseExceptionHandling<TField>(row, newValue, exception);
		}

        /// <summary>
        /// Raises the error on the specific field.
        /// </summary>
        /// <param name="fieldName">The field name.</param>
        /// <param name="cache">The cache.</param>
        /// <param name="row">The row.</param>
        /// <param name="message">The message.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="errorLevel">The error level.</param>
        public static void RaiseException(this PXCache cache, string fieldName, object row, string message,
            object newValue = null, PXErrorLevel errorLevel = PXErrorLevel.Error)
        {
            // Same cast rule as the generic overload. Here the field is named by a string, so a
            // misspelt name is not caught at compile time.
            var exception = new PXSetPropertyException((IBqlTable)row, message, errorLevel);
            cache.RaiseExceptionHandling(fieldName, row, newValue, exception);
        }

        /// <summary>
        /// Deletes items one by one in enumeration order, and the sequence is enumerated only once.
        /// </summary>
        public static void DeleteAll(this PXCache cache, IEnumerable<object> items)
            => items.ForEach(item => cache.Delete(item));

        public static void UpdateAll(this PXCache cache, IEnumerable<object> items)
            => items.ForEach(item => cache.Update(item));

        public static void InsertAll(this PXCache cache, IEnumerable<object> items)
            => items.ForEach(item => cache.Insert(item));

        /// <summary>
        /// Gives a readable label for messages. SOOrder maps to a label about lines, ARInvoice and
        /// ARTran share one label, and any other type falls back to its class name.
        /// </summary>
        public static string GetFriendlyName(this PXCache cache)
        {
            var cacheType = cache.GetItemType();

            if (cacheType == typeof(SOOrder))
            {
                return "Sales Order Lines";
            }
            if (cacheType == typeof(ARInvoice) || cacheType == typeof(ARTran))
            {
                return "Invoice Lines";
            }
            if (cacheType == typeof(Contract))
            {
                return "Contract Item Lines";
            }
            return cacheType.Name;
        }
    }
}
