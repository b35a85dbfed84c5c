/*
 * Restricts a one-letter field to the flat calculation types "E" (EquipmentList) and "I"
 * (ChangeInProfit), each shown with its label from Messages.
 */
using PX.Data;
using PX.Common;
using PX.Objects.CR;
using PX.Objects.TX;
using PX.Objects.AR;

namespace AdvancedCommission.CW.Descriptor.Attributes
{
    public class TALMETIACommissionPlanFlatCalculationTypeAttribute : PXStringListAttribute
    {
        public const string EquipmentList = "E";
        public const string ChangeInProfit = "I";

        /// <summary>
        /// Paired with _AllowedLabels by index, so any new value needs its label at the same
        /// position.
        /// </summary>
        private static string[] _AllowedValues = new string[]
        {
            EquipmentList, ChangeInProfit
        };
        private static string[] _AllowedLabels = new string[]
        {
            Messages.TALMETIACommissionPlanFlatCalculationTypeEquipmentList, 
            Messages.TALMETIACommissionPlanFlatCalculationTypeChangeInProfit
        };

        public TALMETIACommissionPlanFlatCalculationTypeAttribute() : base(_AllowedValues, _AllowedLabels) { }
    }
}
