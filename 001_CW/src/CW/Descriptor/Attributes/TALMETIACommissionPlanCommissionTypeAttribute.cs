/*
 * Supplies the commission type dropdown for a string field: stored code "Q" for Quota and "A" for
 * Advanced, each shown with its label from Messages.
 */
using PX.Data;
using PX.Common;
using PX.Objects.CR;
using PX.Objects.TX;
using PX.Objects.AR;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
    public class TALMETIACommissionPlanCommissionTypeAttribute : PXStringListAttribute
    {
        public const string Quota = "Q";
        public const string Advanced = "A";

        /// <summary>
        /// The base list attribute pairs values with labels by position, so both arrays must keep
        /// the same order and length.
        /// </summary>
        private static string[] _AllowedValues = new string[]
        {
            Quota,
            Advanced
        };
        private static string[] _AllowedLabels = new string[]
        {
            Messages.TALMETIACommissionPlanCommissionTypeQuota,
            Messages.TALMETIACommissionPlanCommissionTypeAdvanced
        };

        public TALMETIACommissionPlanCommissionTypeAttribute()
            : base(_AllowedValues, _AllowedLabels)
        {
        }
    }
}
