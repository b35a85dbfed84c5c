using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.Common.Initializers.Interfaces;
using CommonServiceLocator;
using Customization;

namespace AdvancedCommission.Common.Modules
{
	public class AdvancedCommissionCustomizationPlug : CustomizationPlug
	{
		public override void UpdateDatabase()
		{
			base.UpdateDatabase();

			var numberings = ServiceLocator.Current.GetInstance<INumberingSequenceInitializer>();
			numberings.InsertNumberingSequenceIfRequired(NumberingSequenceConstants.CommissionPlanNumberingId, NumberingSequenceConstants.CommissionPlanPrefix, NumberingSequenceConstants.CommissionPlanDescription);
			numberings.InsertNumberingSequenceIfRequired(NumberingSequenceConstants.CommissionRuleNumberingId, NumberingSequenceConstants.CommissionRulePrefix, NumberingSequenceConstants.CommissionRuleDescription);
			numberings.InsertNumberingSequenceIfRequired(NumberingSequenceConstants.CommissionNumberingId, NumberingSequenceConstants.CommissionDescription);

			var reasonCodes = ServiceLocator.Current.GetInstance<IReasonCodesInitializer>();
			reasonCodes.InsertReasonCodesIfRequired(ReasonCodeConstants.Commission, ReasonCodeConstants.CommissionDescription, ReasonCodeConstants.CommissionUsage);
			reasonCodes.InsertReasonCodesIfRequired(ReasonCodeConstants.CommissionAdjustment, ReasonCodeConstants.CommissionAdjustmentDescription, ReasonCodeConstants.CommissionAdjustmentUsage);

			ServiceLocator.Current.GetInstance<IRolesInitializer>().CreateRoleIfRequired(RoleConstants.CommissionAdmin, RoleConstants.CommissionAdminDescription, true);
			ServiceLocator.Current.GetInstance<ISchedulerInitializer>().InsertCommissionSchedulerIfRequired();
		}
	}
}
