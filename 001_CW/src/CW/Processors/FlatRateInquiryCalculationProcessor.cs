/*
 * Builds commission records for a plan by running, for each salesperson and each rule in the plan,
 * the generic inquiry that the rule targets, then turning each result row into a commission. The
 * base class runs the inquiry and calculates each row. Rules come from the injected repository,
 * queried through the base Graph. Null commissions are dropped at both the rule and salesperson
 * levels.
 */
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Repositories.Interfaces;
using AdvancedCommission.CW.Validators.Interfaces;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Data.BQL.Fluent;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Processors
{
    public class FlatRateInquiryCalculationProcessor : GenericInquiryCalculationProcessor, Interfaces.ICalculationProcessor
    {
        private readonly ICommissionRuleRepository commissionRuleRepository;
        /// <summary>
        /// A new single-item list is built on every read.
        /// </summary>
        public List<string> Type => new List<string> { "I" };

        public FlatRateInquiryCalculationProcessor(ICommissionRuleRepository commissionRuleRepository, IInquiryValidator inquiryValidator) : base(inquiryValidator)
        {
            this.commissionRuleRepository = commissionRuleRepository;
        }

        public IEnumerable<TALMETIACommission> Calculate(TALMETIACommissionPlan plan, IEnumerable<TALMETIASalesPersonCommissionPlan> salesPersons)
        {
            // ToList runs every rule lookup and inquiry here rather than when the caller
            // enumerates; no salespersons gives an empty list.
            return salesPersons.SelectMany(sales => CalculateCommissionsForSalesPerson(plan, sales)).Where(commission => commission != null).ToList();
        }

        private IEnumerable<TALMETIACommission> CalculateCommissionsForSalesPerson(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales)
        {
            // The rule lookup sits inside the per-salesperson call, so the rules are fetched again
            // for each salesperson.
            return commissionRuleRepository.GetCommissionRulesByPlan(this.Graph, plan).SelectMany(rule => CalculateCommissions(plan, sales, rule));
        }

        private IEnumerable<TALMETIACommission> CalculateCommissions(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales, TALMETIACommissionRule rule)
        {
            var giDescription = GetInquiryDescription(rule.TargetGi);
            return GetInquiryProcessResults(plan, sales, giDescription).Select(genericResult => CalculateCommission(sales, genericResult, giDescription, rule, false, plan)).Where(commission => commission != null);
        }

        private static GIDescription GetInquiryDescription(Guid? targetId)
        {
            // When no definition's DesignID matches the rule's TargetGi, this throws instead of
            // returning null, which aborts the whole Calculate call.
            return PXGenericInqGrph.Def.FirstOrDefault(x => x.DesignID == targetId) ??
                throw new PXException("Inquiry could not be found in the System.");
        }
    }
}
