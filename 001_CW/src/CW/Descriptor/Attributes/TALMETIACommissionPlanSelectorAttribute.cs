using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIACommissionPlanSelectorAttribute : PXSelectorAttribute
	{
		public TALMETIACommissionPlanSelectorAttribute()
			: base(typeof(Search<TALMETIACommissionPlan.commissionPlanCd>))
		{
			DescriptionField = typeof(TALMETIACommissionPlan.name);
		}
	}
}
