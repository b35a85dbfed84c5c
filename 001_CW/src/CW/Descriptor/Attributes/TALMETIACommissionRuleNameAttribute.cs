using PX.Data;
using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
	/// <summary>
	/// Gives the name of the rule (its Rule ID), as shown on the plan and in the messages about the rule.
	/// </summary>
	public class TALMETIACommissionRuleNameAttribute : PXEventSubscriberAttribute, IPXFieldSelectingSubscriber
	{
		public virtual void FieldSelecting(PXCache sender, PXFieldSelectingEventArgs e)
		{
			if (e.Row is TALMETIACommissionRule rule)
			{
				e.ReturnValue = rule.CommissionRuleCd;
			}
		}
	}
}
