using System;

namespace AdvancedCommission.Expressions.Retrievals.Interfaces
{
	public interface IRetrievalFactory
	{
		IRetrieval GetRetrieval(CommissionObjectType type);

		IRetrieval GetRetrieval(Type type);
	}
}
