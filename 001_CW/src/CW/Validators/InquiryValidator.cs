/*
 * Checks that a generic inquiry chosen for a commission plan has the tables, link and parameters
 * the plan needs. It returns a message describing the first problem found, or an empty string when
 * the inquiry passes or is null.
 */
using System.Linq;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.SO;

namespace AdvancedCommission.CW.Validators
{
    public class InquiryValidator : IInquiryValidator
    {
        public string ValidateRuleInquiry(GIDescription giDescription, PXGraph graph, bool isRollUpPlan)
        {
            if (giDescription != null)
            {
                // Tables are matched by full type name. Both the sales person commission plan
                // table and the commission split table must be present, plus either ARTran or
                // SOLine.
                if (giDescription.Tables.Any(table => table.Name == typeof(TALMETIASalesPersonCommissionPlan).FullName) &&
                    giDescription.Tables.Any(table => table.Name == typeof(TALMETIACommissionSplit).FullName) &&
                    (giDescription.Tables.Any(table => table.Name == typeof(ARTran).FullName) ||
                     giDescription.Tables.Any(table => table.Name == typeof(SOLine).FullName)))
                {
                    // This is a substring test on table names, so any relation whose parent or
                    // child table name contains SalesPerson satisfies it.
                    if (giDescription.Relations.Any(relation => relation.ParentTable.Contains("SalesPerson")) ||
                        giDescription.Relations.Any(relation => relation.ChildTable.Contains("SalesPerson")))
                    {
                        if (giDescription.Filters.Any(filter => filter.Name == "CommissionPlanId"))
                        {
                            // Roll-up plans do not need a SalesPersonId parameter; all other plans
                            // need one alongside CommissionPlanId.
                            if (!isRollUpPlan && giDescription.Filters.All(filter => filter.Name != "SalesPersonId"))
                            {
                                return "SalesPersonId parameter is missing in the selected Inquiry. This Commission Plan will not generate any commissions.";
                            }
                        }
                        else
                        {
                            return "CommissionPlanId parameter is missing in the selected Inquiry. This Commission Plan will not generate any commissions.";
                        }
                    }
                    else
                    {
                        return "System could not interpret the Target Inquiry";
                    }
                }
                else
                    return "Tables are missing for selected Inquiry. SalespersonCommissionPlan, CommissionSplit and (ARTran or SOLine) tables are required.";
            }

            return string.Empty;
        }
    }
}
