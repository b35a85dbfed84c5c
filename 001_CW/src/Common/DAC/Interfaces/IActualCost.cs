namespace AdvancedCommission.Common.DAC.Interfaces
{
	public interface IActualCost
	{
	}
}
