/*
 * Lists the plan frequencies Daily "D", Weekly "W" and Monthly "M" as dropdown choices for a
 * string field, with labels from Messages.
 */
using PX.Data;
using PX.Common;
using PX.Objects.CR;
using PX.Objects.TX;
using PX.Objects.AR;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
    public class TALMETIACommissionPlanFrequencyTypeAttribute : PXStringListAttribute
    {
        public const string Daily = "D";
        public const string Weekly = "W";
        public const string Monthly = "M";

        /// <summary>
        /// Order must match the label array, because the base list attribute pairs the two by
        /// index.
        /// </summary>
        private static string[] _AllowedValues = new string[]
        {
            Daily, Weekly, Monthly
        };
        private static string[] _AllowedLabels = new string[]
        {
            Messages.TALMETIACommissionPlanFrequencyDaily, Messages.TALMETIACommissionPlanFrequencyWeekly, Messages.TALMETIACommissionPlanFrequencyMonthly
        };

        public TALMETIACommissionPlanFrequencyTypeAttribute() : base(_AllowedValues, _AllowedLabels) { }
    }
}
