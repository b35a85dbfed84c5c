using PX.Data;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIASalesPersonRoleAttribute : PXStringListAttribute
	{
		public const string SalesPerson = "S";

		private static string[] _AllowedValues = new string[]
		{
			SalesPerson
		};
		private static string[] _AllowedLabels = new string[]
		{
			Messages.TALMETIASalesPersonRoleSalesPerson
		};

		public TALMETIASalesPersonRoleAttribute() : base(_AllowedValues, _AllowedLabels) { }
	}
}
