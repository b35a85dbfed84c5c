using System;
using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Validators.Interfaces
{
	public interface ICommissionSplitValidator
	{
		void InitCommissionSplitValidator(PXGraph graph, Type primaryEntity);

		bool ValidateDetailLineCommissionSplit(TALMETIACommissionSplit[] splits, PXCache cache);

		bool ValidateSelectedDefaultValue(TALMETIACommissionSplit[] splits, PXCache cache);
	}
}
