using System;

namespace AdvancedCommission.Expressions.Retrievals.Interfaces
{
	public interface IRetrieval
	{
		Type EntityType { get; }

		CommissionObjectType CommissionObjectType { get; }

		object Retrieve(string fieldName, string attribute, object row);
	}
}
