namespace AdvancedCommission.Common.Initializers.Interfaces
{
	public interface ISchedulerInitializer
	{
		void InsertCommissionSchedulerIfRequired();
	}
}
