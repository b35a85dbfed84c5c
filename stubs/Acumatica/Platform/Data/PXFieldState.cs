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
		public PXUIVisibility Visibility { get; set; }
		public string Error { get; set; }
		public PXErrorLevel ErrorLevel { get; set; }

		public static PXFieldState CreateInstance(object value, Type dataType, string fieldName)
		{
			if (value is PXFieldState state)
				return state;
			return new PXFieldState(value) { DataType = dataType, Name = fieldName, DisplayName = fieldName };
		}

		public override string ToString() => Convert.ToString(Value);
	}
}
