namespace AdvancedCommission.Common.Initializers.Interfaces
{
	public interface IReasonCodesInitializer
	{
		void InsertReasonCodesIfRequired(string reasonCode, string description, string usage);
	}
}
