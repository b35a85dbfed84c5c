using System;
using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Validators.Interfaces
{
	public interface IDefaultDocumentSplitValidator
	{
		void InitDefaultDocumentSplitValidator(PXGraph graph, Type primaryViewType, string defaultDocumentSplitsViewName, TALMETIACommissionSetup commissionSetup);

		void CheckDefaultCommissionSplits(bool throwExceptionForMultiplePrimary = false);

		bool ValidateDefaultCommissionSplits(TALMETIADefaultDocumentCommissionSplit[] splits, PXCache cache);

		bool IsTransactionInsertAllowed();
	}
}
