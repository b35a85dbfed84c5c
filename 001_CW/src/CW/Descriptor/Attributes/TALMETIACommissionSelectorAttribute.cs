using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	public class TALMETIACommissionSelectorAttribute : PXSelectorAttribute
	{
		public TALMETIACommissionSelectorAttribute()
			: base(typeof(Search<TALMETIACommission.commissionCd>))
		{
		}
	}
}
