using PX.Data;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIACommissionPlanStatusAttribute : PXStringListAttribute
	{
		public const string Active = "A";
		public const string Inactive = "I";

		private static string[] _AllowedValues = new string[]
		{
			Active, Inactive
		};
		private static string[] _AllowedLabels = new string[]
		{
			Messages.TALMETIACommissionPlanStatusActive, Messages.TALMETIACommissionPlanStatusInactive
		};

		public TALMETIACommissionPlanStatusAttribute() : base(_AllowedValues, _AllowedLabels) { }
	}
}
