/*
 * Provides the plan type list Flat "F", Percent "P" and Overall "O". TALMETIACommissionPlan uses
 * Flat both as its default and in the TabVisibilityType tests.
 */
using PX.Data;
using PX.Common;
using PX.Objects.CR;
using PX.Objects.TX;
using PX.Objects.AR;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
    public class TALMETIACommissionPlanTypeAttribute : PXStringListAttribute
    {
        public const string Flat = "F";
        public const string Percent = "P";
        public const string Overall = "O";

        /// <summary>
        /// The base list attribute matches each code to the label at the same index in
        /// _AllowedLabels.
        /// </summary>
        private static string[] _AllowedValues = new string[]
        {
            Flat,
            Percent,
            Overall
        };
        private static string[] _AllowedLabels = new string[]
        {
            Messages.TALMETIACommissionPlanTypeFlat,
            Messages.TALMETIACommissionPlanTypePercent,
            Messages.TALMETIACommissionPlanTypeOverall
        };

        public TALMETIACommissionPlanTypeAttribute() : base(_AllowedValues, _AllowedLabels) { }
    }
}
