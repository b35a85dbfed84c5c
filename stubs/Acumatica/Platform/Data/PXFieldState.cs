// Stand-in for Acumatica: PXFieldState, a field's value with its UI state (returned by GetValueExt/GetStateExt).
using System;

namespace PX.Data
{
	public class PXFieldState
	{
		public PXFieldState(object value)
		{
			Value = value;
		}

		public object Value { get; set; }
		public Type DataType { get; set; }
		public string Name { get; set; }
		public string DisplayName { get; set; }
		public bool Enabled { get; set; } = true;
		public bool Visible { get; set; } = true;
		public bool Required { get; set; }
		public bool? IsKey { get; set; }
		public int Length { get; set; } = -1;
		public PXUIVisibility Visibility { get; set; }
		public string Error { get; set; }
		public PXErrorLevel ErrorLevel { get; set; }
		public string DescriptionName { get; set; }
		public string ViewName { get; set; }

		public static PXFieldState CreateInstance(object value, Type dataType, string fieldName)
		{
			if (value is PXFieldState state)
				return state;
			return new PXFieldState(value) { DataType = dataType, Name = fieldName, DisplayName = fieldName };
		}

		public static PXFieldState CreateInstance(object value, Type dataType, bool? isKey, bool? nullable, int? required, int? precision, int? length, object defaultValue, string fieldName, string descriptionName, string displayName, string error, PXErrorLevel errorLevel, bool? enabled, bool? visible, bool? readOnly, PXUIVisibility visibility, string viewName, string[] fieldList, string[] headerList)
		{
			PXFieldState s = value as PXFieldState ?? new PXFieldState(value);
			if (dataType != null) s.DataType = dataType;
			if (isKey != null) s.IsKey = isKey;
			if (required != null) s.Required = required > 0;
			if (length != null) s.Length = length.Value;
			if (fieldName != null) s.Name = fieldName;
			if (descriptionName != null) s.DescriptionName = descriptionName;
			if (displayName != null) s.DisplayName = displayName;
			if (error != null) { s.Error = error; s.ErrorLevel = errorLevel; }
			if (enabled != null) s.Enabled = enabled.Value;
			if (visible != null) s.Visible = visible.Value;
			if (visibility != PXUIVisibility.Undefined) s.Visibility = visibility;
			if (viewName != null) s.ViewName = viewName;
			return s;
		}

		public override string ToString() => Convert.ToString(Value);
	}
}
