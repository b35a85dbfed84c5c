/*
 * Computes quota and accumulation commissions for each sales person on a plan from generic inquiry
 * results. For every sales person, the plan's target inquiry is run. Each result row becomes a
 * bucket detail carrying a signed amount and its invoice and sales order references. The details
 * are summed into a bucket per plan and sales person, which is saved before any rule is evaluated.
 * Each commission rule whose minimum is met by that total then produces either one flat commission
 * or, for other plan types, one commission per row of the rule's own inquiry. Inquiry execution,
 * value calculation and commission creation come from the GenericInquiryCalculationProcessor base.
 */
using System;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.Processors.Interfaces;
using AdvancedCommission.CW.Repositories.Interfaces;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.Common.Extensions;
using PX.Api;
using PX.Common;
using PX.Data;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.Common.Extensions;
using PX.Objects.SO;

namespace AdvancedCommission.CW.Processors
{
    public class QuotaCalculationProcessor : GenericInquiryCalculationProcessor, ICalculationProcessor
    {
        private readonly ICommissionRuleRepository commissionRuleRepository;
        public List<string> Type => new () { "A", "Q" };

        public QuotaCalculationProcessor(ICommissionRuleRepository commissionRuleRepository, IInquiryValidator inquiryValidator)
            : base(inquiryValidator)
        {
            this.commissionRuleRepository = commissionRuleRepository;
        }

        public IEnumerable<TALMETIACommission> Calculate(TALMETIACommissionPlan plan, IEnumerable<TALMETIASalesPersonCommissionPlan> salesPersons)
        {
            
            // ToList forces the lazy SelectMany to run now, so each sales person's bucket is
            // written and every rule is evaluated before Calculate returns. The null filter drops
            // entries for which commission creation returned nothing.
            return salesPersons.SelectMany(sales => CalculateCommissionsForSalesPerson(plan, sales))
                .Where(commission => commission != null).ToList();
        }

        /// <summary>
        /// This is not an iterator, so the inquiry run and bucket write happen as soon as
        /// SelectMany reaches this sales person; only the per-rule commissions stay lazy. Rules are
        /// reloaded for every sales person.
        /// </summary>
        private IEnumerable<TALMETIACommission> CalculateCommissionsForSalesPerson(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales)
        {
            var commissionRules = commissionRuleRepository.GetCommissionRulesByPlan(Graph, plan);
            var giDescription = GetInquiryDescription(plan.TargetGi);
            var lineNbr = plan.TargetGiResult;
            var genericResults = GetInquiryProcessResults(plan, sales, giDescription);
            var bucketDetails = genericResults
                .Select(genericResult => GetBucketDetails(giDescription, genericResult, lineNbr))
                .ToList();
            // The bucket and its details are stored before rules are checked, so they are kept
            // even when no rule's minimum is reached.
            CreateAccumulationBucket(sales, bucketDetails);
            // Sum ignores null Accumulation values and gives 0 when the inquiry returns no rows;
            // details of 300, -50 and null total 250, which is then compared with each rule's
            // MinimumValue.
            return commissionRules.SelectMany(rule =>
                CreateCommissionsForRule(plan, sales, bucketDetails.Sum(x => x.Accumulation), rule));
        }

        private void CreateAccumulationBucket(TALMETIASalesPersonCommissionPlan sales,
            List<TALMETIACommissionPlanBucketDetail> bucketDetails)
        {
            var bucket = CreateCommissionPlanBucket(sales, bucketDetails);
            var existingPlanBucket = GetExistingPlanBucket(bucket);
            // An existing bucket for the same plan and sales person only has its Accumulation
            // overwritten. A new bucket is inserted and persisted immediately, so its
            // CommissionPlanBucketId is settled before the details copy it.
            bucket = existingPlanBucket != null ? UpdateCommissionPlanBucket(bucket, existingPlanBucket) : InsertCommissionPlanBucket(bucket);
            bucketDetails.ForEach(detail => ResetBucketDetailsReference(bucket, detail));
            var existingPlanBucketDetails = GetExistingPlanBucketDetails(bucket);
            // The bucket's earlier details are removed from the cache and replaced by this run's
            // details, so a rerun does not stack details from prior runs.
            Graph.CommissionPlanBucketsDetails.Cache.DeleteAll(existingPlanBucketDetails);
            Graph.CommissionPlanBucketsDetails.Cache.InsertAll(bucketDetails);
            // Only the insert operations of the detail cache are persisted in this call.
            Graph.Persist(typeof(TALMETIACommissionPlanBucketDetail), PXDBOperation.Insert);
        }

        private TALMETIACommissionPlanBucketDetail GetBucketDetails(GIDescription giDescription, GenericResult genericResult, int? lineNbr)
        {
            var mapResult = GetInquiryResultTable(giDescription, lineNbr);
            var tran = ExtractEntityFromInquiryResult<ARTran>(genericResult, giDescription);
            var soLine = ExtractEntityFromInquiryResult<SOLine>(genericResult, giDescription);
            var invoice = ExtractEntityFromInquiryResult<ARInvoice>(genericResult, giDescription);
            var order = ExtractEntityFromInquiryResult<SOOrder>(genericResult, giDescription);
            // A configured field name on the mapped result column selects CalculateValue; a blank
            // one falls back to CalculateDynamicValue.
            var value = !mapResult.FieldName.IsNullOrEmpty()
                ? CalculateValue(genericResult, mapResult)
                : CalculateDynamicValue(genericResult, mapResult);
            return CreateBucketDetail(value, tran, invoice, soLine, order);
        }

        private TALMETIACommissionPlanBucket InsertCommissionPlanBucket(TALMETIACommissionPlanBucket bucket)
        {
            bucket = Graph.CommissionPlanBuckets.Insert(bucket);
            Graph.Persist(typeof(TALMETIACommissionPlanBucket), PXDBOperation.Insert);
            return bucket;
        }
        
        private TALMETIACommissionPlanBucket UpdateCommissionPlanBucket(TALMETIACommissionPlanBucket bucket, TALMETIACommissionPlanBucket existingPlanBucket)
        {
            existingPlanBucket.Accumulation = bucket.Accumulation;
            return Graph.CommissionPlanBuckets.Update(existingPlanBucket);
        }

        private IEnumerable<TALMETIACommission> CreateCommissionsForRule(TALMETIACommissionPlan plan, 
            TALMETIASalesPersonCommissionPlan sales, decimal? amount, TALMETIACommissionRule rule)
        {
            // A lifted nullable comparison is false when either side is null, so a null total or a
            // null MinimumValue yields no commissions. A total of 900 against a minimum of 1000
            // also returns empty, while 1000 passes.
            if (!(amount >= rule.MinimumValue))
            {
                return Array.Empty<TALMETIACommission>();
            }
            
            // Quota plans get a single flat commission. Other plan types run the rule's TargetGi
            // inquiry and compute a commission per result row.
            return plan.CommissionType == TALMETIACommissionPlanCommissionTypeAttribute.Quota
                ? GetFlatCommission(sales, rule)
                : GetAccumulationCommissions(plan, sales, rule);
        }

        private IEnumerable<TALMETIACommission> GetAccumulationCommissions(TALMETIACommissionPlan plan, TALMETIASalesPersonCommissionPlan sales,
            TALMETIACommissionRule rule)
        {
            var giDescription = GetInquiryDescription(rule.TargetGi);
            var genericResults = GetInquiryProcessResults(plan, sales, giDescription);
            return genericResults
                .Select(genericResult => CalculateCommission(sales, genericResult, giDescription, rule, true, plan))
                .Where(commission => commission != null);
        }

        private IEnumerable<TALMETIACommission> GetFlatCommission(TALMETIASalesPersonCommissionPlan sales, TALMETIACommissionRule rule)
        {
            // An existing commission for the same sales person, plan and rule suppresses a new
            // one, so repeated runs give at most one flat commission per rule. SingleOrDefault
            // throws if more than one match exists.
            return GetCommission(sales.SalesPersonId, rule) == null
                ? CreateCommission(sales, rule, rule.FlatValue).SingleToList()
                : new List<TALMETIACommission>();
        }

        private IEnumerable<TALMETIACommissionPlanBucketDetail> GetExistingPlanBucketDetails(TALMETIACommissionPlanBucket bucket)
        {
            // All detail rows are selected and then filtered in memory by bucket id; the returned
            // sequence is lazy.
            return Graph.Select<TALMETIACommissionPlanBucketDetail>()
                .Where(x => x.CommissionPlanBucketId == bucket.CommissionPlanBucketId);
        }

        private TALMETIACommissionPlanBucket GetExistingPlanBucket(TALMETIACommissionPlanBucket bucket)
        {
            // Buckets are keyed by plan and sales person; SingleOrDefault throws if more than one
            // bucket matches.
            return Graph.Select<TALMETIACommissionPlanBucket>()
                .SingleOrDefault(planBucket =>
                    planBucket.CommissionPlanId == bucket.CommissionPlanId &&
                    planBucket.SalesPersonId == bucket.SalesPersonId);
        }

        private TALMETIACommission GetCommission(int? salesPersonId, TALMETIACommissionRule rule)
        {
            return Graph.Select<TALMETIACommission>().SingleOrDefault(commission =>
                commission.SalesPersonId == salesPersonId &&
                commission.CommissionPlanId == rule.CommissionPlanId &&
                commission.CommissionRuleId == rule.CommissionRuleId);
        }

        private static GIDescription GetInquiryDescription(Guid? targetId)
        {
            // The inquiry definition is looked up by DesignID. An id with no matching definition
            // stops processing with a PXException.
            var inquiry = PXGenericInqGrph.Def.FirstOrDefault(x => x.DesignID == targetId);

            if (inquiry == null)
            {
                throw new PXException("Inquiry could not be found in the System.");
            }

            return inquiry;
        }
        
        private static void ResetBucketDetailsReference(TALMETIACommissionPlanBucket bucket, TALMETIACommissionPlanBucketDetail detail)
        {
            detail.CommissionPlanBucketId = bucket.CommissionPlanBucketId;
        }

        private static TALMETIACommissionPlanBucket CreateCommissionPlanBucket(TALMETIASalesPersonCommissionPlan sales, IEnumerable<TALMETIACommissionPlanBucketDetail> details)
        {
            return new TALMETIACommissionPlanBucket
            {
                Accumulation = details.Sum(detail => detail.Accumulation),
                CommissionPlanId = sales.CommissionPlanId,
                SalesPersonId = sales.SalesPersonId,
            };
        }

        private static TALMETIACommissionPlanBucketDetail CreateBucketDetail(decimal? value, ARTran tran, ARInvoice invoice, SOLine soLine, SOOrder soOrder)
        {
            // Credit memo lines count negatively, so a value of 250 on a credit memo ARTran is
            // stored as -250. Without an ARTran the value is kept as is.
            const int crmDebitCreditModifier = -1;
            return new TALMETIACommissionPlanBucketDetail
            {
                Accumulation = tran?.TranType == ARDocType.CreditMemo ? value * crmDebitCreditModifier : value,
                InvoiceLineNumber = tran?.LineNbr,
                InvoiceReferenceNumber = tran?.RefNbr ?? invoice?.RefNbr,
                SoOrderNbr = soLine?.OrderNbr ?? soOrder?.OrderNbr,
                SoLineNbr = soLine?.LineNbr,
                SoOrderType = soLine?.OrderType ?? soOrder?.OrderType,
            };
        }
    }
}
