using System;
using System.Collections.Generic;
using PX.Data;
using PX.Objects.AR;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Validators.Interfaces
{
	public interface ICommissionSplitInitializer
	{
		void InitCommissionSplitInitializer(PXGraph graph, string primaryViewName, string detailsLineViewName, Action updateSplitAction, string customerLocationFieldName);

		void InitCustomerIdFieldUpdatedHandler();

		void InitCustomerLocationIdFieldUpdatedHandler();

		void InitLocationIdFieldUpdatedHandler();

		void InitCustomerCommissionSplits(Guid? refNoteId = default, List<TALMETIACommissionSplit> customerSplits = null);

		void InitCommissionSplits(int customerId, int locationID, Guid? refNoteId, List<TALMETIACommissionSplit> customerSplits = null);

		void DeleteExistingCommissionSplits(Guid? refNoteId);

		IEnumerable<TALMETIACommissionSplit> GetCommissionSplits(Guid? refNoteId);

		Customer GetCustomer(object customerId);

		void RevertCommissionSplits();
	}
}
