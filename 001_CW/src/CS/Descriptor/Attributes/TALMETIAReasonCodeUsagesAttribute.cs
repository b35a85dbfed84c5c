/*
 * Extends the standard reason-code usage list with two commission entries by growing the value and
 * label arrays by two in the constructor. Each value and its label are written at the same
 * offsets, so Commission sits second to last and Commission Adjustment sits last.
 */
using AdvancedCommission.Common.Constants.InitializableConstants;
using PX.Objects.CS;
using System;

namespace AdvancedCommission.CS.Descriptor.Attributes
{
	public class TALMETIAReasonCodeUsagesAttribute : ReasonCodeUsages.ListAttribute
	{
		public TALMETIAReasonCodeUsagesAttribute()
		{
			Array.Resize(ref _AllowedValues, _AllowedValues.Length + 2);
			_AllowedValues[_AllowedValues.Length - 1] = ReasonCodeConstants.CommissionAdjustmentUsage;
			_AllowedValues[_AllowedValues.Length - 2] = ReasonCodeConstants.CommissionUsage;

			Array.Resize(ref _AllowedLabels, _AllowedLabels.Length + 2);
			_AllowedLabels[_AllowedLabels.Length - 1] = "Commission Adjustment";
			_AllowedLabels[_AllowedLabels.Length - 2] = "Commission";
		}
	}
}
