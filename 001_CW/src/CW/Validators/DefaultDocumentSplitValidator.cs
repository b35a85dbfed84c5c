/*
 * Checks the default commission splits held on a document. They must have a primary sales person,
 * their percentages must total 100 for each location, and the setup may require them before
 * transaction lines can be added. The graph, view name, document type and setup come from
 * InitDefaultDocumentSplitValidator, which must run before every method except
 * ValidateDefaultCommissionSplits, since that one works only on its arguments.
 */
using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using AdvancedCommission.Common.Extensions;
using PX.Common;
using PX.Data;

namespace AdvancedCommission.CW.Validators
{
    public class DefaultDocumentSplitValidator : IDefaultDocumentSplitValidator
    {
        private PXGraph Graph { get; set; }
        private string DefaultDocumentSplitViewName { get; set; }
        private Type PrimaryViewType;
        private TALMETIACommissionSetup CommissionSetup;

        public void InitDefaultDocumentSplitValidator(PXGraph graph, Type primaryViewType, string defaultDocumentSplitsViewName, TALMETIACommissionSetup commissionSetup)
        {
            Graph = graph;
            PrimaryViewType = primaryViewType;
            DefaultDocumentSplitViewName = defaultDocumentSplitsViewName;
            CommissionSetup = commissionSetup;
        }
        /// <summary>
        /// With no default splits, nothing is checked. With no primary marked, it throws and stops
        /// the operation. With several primaries, it only marks each of them with a field error,
        /// and only when throwExceptionForMultiplePrimary is true, so by default extra primaries
        /// pass unreported.
        /// </summary>
        public void CheckDefaultCommissionSplits(bool throwExceptionForMultiplePrimary = false)
        {
            var defaultSplits = Graph.Views[DefaultDocumentSplitViewName].SelectMulti().ToList();

            if (defaultSplits.Count > 0)
            {
                //DocumentGroup can't have more than 1 primary SPlit.
                var defaultPrimarySplits = defaultSplits.RowCast<TALMETIADefaultDocumentCommissionSplit>().Where(row => row.IsDefault == true);

                if (defaultPrimarySplits.Count() == 0)
                {
                    throw new PXException("Please select a Primary Sales Person for the Default Commissions Splits.");
                }

                if (defaultPrimarySplits.Count() > 1 & throwExceptionForMultiplePrimary)
                {
                    //Raise exception to highlight wrong rows
                    foreach (var defaultPrimarySplit in defaultPrimarySplits)
                    {
                        Graph.Views[DefaultDocumentSplitViewName].Cache.RaiseExceptionHandling<TALMETIADefaultDocumentCommissionSplit.isDefault>(defaultPrimarySplit, defaultPrimarySplit.IsDefault,
                                                   new PXSetPropertyException(defaultPrimarySplit, "Please select only one Primary Sales Person", PXErrorLevel.Error));
                    }
                }
            }
        }

        public bool ValidateDefaultCommissionSplits(TALMETIADefaultDocumentCommissionSplit[] splits, PXCache cache)
        {
            const int splittingCheck = 100;
            bool validSplits = true;

            // Grouped by LocationID, as in the line-level check. For one location, 50 plus 50
            // passes, while 50 plus 40 gives 90 and marks both rows.
            foreach (var grouped in splits.GroupBy(x => x.LocationID))
            {
                if (grouped.Sum(s => s.SplitPercentage) != splittingCheck)
                {
                    validSplits = false;
                    grouped.ForEach(split => RaiseTotalMustBe100Exception(split, cache));
                }
            }

            return validSplits;
        }

        public bool IsTransactionInsertAllowed()
        {
            // The setting is chosen by document type: ARInvoice uses the AR invoice flag, SOOrder
            // uses the sales order flag, and any other type counts as false. A missing setup
            // yields null, which is not true, so insertion is allowed.
            var settingRequirementCondition = PrimaryViewType == typeof(PX.Objects.AR.ARInvoice) ? CommissionSetup?.RequireDfltARInvoiceSplitsToInsertTransactions :
                                              PrimaryViewType == typeof(PX.Objects.SO.SOOrder) ? CommissionSetup?.RequireDfltSOOrderSplitsToInsertTransactions : false;

            if (settingRequirementCondition != true)
                return true;

            // When the setting is on, a transaction may be inserted only if at least one default
            // split row exists.
            return Graph.Views[DefaultDocumentSplitViewName].SelectMulti().Count() > 0;
        }

        private static void RaiseTotalMustBe100Exception(TALMETIADefaultDocumentCommissionSplit split, PXCache cache)
        {
            cache.RaiseException<TALMETIADefaultDocumentCommissionSplit.splitPercentage>(
                split, "The total for each location must be equal to 100%",
                split.SplitPercentage, PXErrorLevel.Error);
        }
    }
}
