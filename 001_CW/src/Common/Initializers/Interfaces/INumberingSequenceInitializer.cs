namespace AdvancedCommission.Common.Initializers.Interfaces
{
	public interface INumberingSequenceInitializer
	{
		void InsertNumberingSequenceIfRequired(string numberingId, string prefix, string description);

		void InsertNumberingSequenceIfRequired(string numberingId, string description);
	}
}
