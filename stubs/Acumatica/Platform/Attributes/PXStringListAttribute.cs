// Stand-in for Acumatica: PXStringListAttribute (the allowed values of a string field and their labels).
using System;
using System.Linq;

namespace PX.Data
{
	public class PXStringListAttribute : PXEventSubscriberAttribute
	{
		protected string[] _AllowedValues;
		protected string[] _AllowedLabels;

		public PXStringListAttribute()
		{
			_AllowedValues = new string[0];
			_AllowedLabels = new string[0];
		}

		public PXStringListAttribute(string[] allowedValues, string[] allowedLabels)
		{
			if (allowedValues == null || allowedLabels == null || allowedValues.Length != allowedLabels.Length)
			{
				throw new ArgumentException("The values and the labels of a string list must have the same length.");
			}
			_AllowedValues = allowedValues;
			_AllowedLabels = allowedLabels;
		}

		public static void SetList<Field>(PXCache cache, object data, string[] allowedValues, string[] allowedLabels)
			where Field : IBqlField
		{
			SetList(cache, data, typeof(Field).Name, allowedValues, allowedLabels);
		}

		public static void SetList(PXCache cache, object data, string field, string[] allowedValues, string[] allowedLabels)
		{
			if (allowedValues == null || allowedLabels == null || allowedValues.Length != allowedLabels.Length)
			{
				throw new ArgumentException("The values and the labels of a string list must have the same length.");
			}
			foreach (PXStringListAttribute attribute in cache.GetAttributes(data, field).OfType<PXStringListAttribute>())
			{
				attribute._AllowedValues = allowedValues;
				attribute._AllowedLabels = allowedLabels;
			}
		}

		public static string GetLocalizedLabel<Field>(PXCache cache, object row)
			where Field : IBqlField
		{
			string name = typeof(Field).Name;
			return GetLocalizedLabel(cache, row, name, cache.GetValue(row, name) as string);
		}

		public static string GetLocalizedLabel<Field>(PXCache cache, object row, string value)
			where Field : IBqlField
		{
			return GetLocalizedLabel(cache, row, typeof(Field).Name, value);
		}

		protected static string GetLocalizedLabel(PXCache cache, object row, string field, string value)
		{
			if (value == null)
			{
				return null;
			}
			foreach (PXStringListAttribute attribute in cache.GetAttributes(row, field).OfType<PXStringListAttribute>())
			{
				int index = Array.IndexOf(attribute._AllowedValues, value);
				if (index >= 0)
				{
					return attribute._AllowedLabels[index];
				}
			}
			return value;
		}
	}
}
