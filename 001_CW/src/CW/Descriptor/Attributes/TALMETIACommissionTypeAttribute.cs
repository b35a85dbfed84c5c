using PX.Data;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIACommissionTypeAttribute : PXStringListAttribute
	{
		public const string Commission = "C";
		public const string Adjustment = "A";
		public const string Draw = "D";

		private static string[] _AllowedValues = new string[]
		{
			Commission, Adjustment, Draw
		};
		private static string[] _AllowedLabels = new string[]
		{
			Messages.TALMETIACommissionTypeCommission, Messages.TALMETIACommissionTypeAdjustment, Messages.TALMETIACommissionTypeDraw
		};

		public TALMETIACommissionTypeAttribute() : base(_AllowedValues, _AllowedLabels) { }

		public class commission : PX.Data.BQL.BqlString.Constant<commission>
		{
			public commission() : base(Commission) { }
		}

		public class adjustment : PX.Data.BQL.BqlString.Constant<adjustment>
		{
			public adjustment() : base(Adjustment) { }
		}
	}
}
