namespace AdvancedCommission.Common.DAC.Interfaces
{
	public interface IActualCost
	{
		decimal? UsrTALMETIAActualCost { get; set; }
	}
}
