/*
 * Offers the payout choices Immediate "I" and EndOfQtr "Q" as coded dropdown values, with labels
 * from Messages.
 */
using PX.Data;
using PX.Common;
using PX.Objects.CR;
using PX.Objects.TX;
using PX.Objects.AR;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
    public class TALMETIACommissionPlanPayoutTypeAttribute : PXStringListAttribute
    {
        public const string Immediate = "I";
        public const string EndOfQtr = "Q";

        /// <summary>
        /// Kept in the same order as _AllowedLabels, which the base attribute pairs with it by
        /// index.
        /// </summary>
        private static string[] _AllowedValues = new string[]
        {
            Immediate, EndOfQtr
        };
        private static string[] _AllowedLabels = new string[]
        {
            Messages.TALMETIACommissionPlanPayoutTypeImmediate, Messages.TALMETIACommissionPlanPayoutTypeEndOfQtr
        };

        public TALMETIACommissionPlanPayoutTypeAttribute() : base(_AllowedValues, _AllowedLabels) { }
    }
}
