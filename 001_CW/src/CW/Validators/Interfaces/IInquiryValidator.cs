using PX.Data;
using PX.Data.Maintenance.GI;

namespace AdvancedCommission.CW.Validators.Interfaces
{
	public interface IInquiryValidator
	{
		string ValidateRuleInquiry(GIDescription giDescription, PXGraph graph, bool isRollUpPlan);
	}
}
