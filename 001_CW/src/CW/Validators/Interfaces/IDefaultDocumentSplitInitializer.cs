using System;
using PX.Data;

namespace AdvancedCommission.CW.Validators.Interfaces
{
	public interface IDefaultDocumentSplitInitializer
	{
		void InitDefaultDocumentSplitInitializer(PXGraph graph, Type primaryViewType, string primaryViewName, string defaultDocumentSplitsViewName, string customerLocationFieldName);

		void InitCustomerLocationFieldUpdatedHandler();

		void InitSplitTypeFieldDefaultingHandler();

		void InitSplitLocationIDFieldDefaultingHandler();

		void InitSplitRowPersistingHandler();
	}
}
