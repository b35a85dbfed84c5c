using PX.Data;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIAProcessActionAttribute : PXStringListAttribute
	{
		public const string NewBatch = "N";
		public const string ExistingBatch = "E";

		private static string[] _AllowedValues = new string[]
		{
			NewBatch, ExistingBatch
		};
		private static string[] _AllowedLabels = new string[]
		{
			Messages.TALMETIAProcessActionNewBatch, Messages.TALMETIAProcessActionExistingBatch
		};

		public TALMETIAProcessActionAttribute() : base(_AllowedValues, _AllowedLabels) { }

		public class newBatch : PX.Data.BQL.BqlString.Constant<newBatch>
		{
			public newBatch() : base(NewBatch) { }
		}
	}
}
