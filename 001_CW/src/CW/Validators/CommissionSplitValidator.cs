/*
 * Checks that the commission split percentages for each customer location add up to exactly 100,
 * and that each location has one primary sales person. The row-level checks take an array of
 * splits and report errors on the cache passed in. The document-level check loads each transaction
 * line's splits by its NoteID through the stored graph and flags the line itself.
 * InitCommissionSplitValidator must run before the document-level check, because only that check
 * uses the graph and primary cache type it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Validators.Interfaces;
using PX.Common;
using PX.Data;

namespace AdvancedCommission.CW.Validators
{
    public class CommissionSplitValidator : ICommissionSplitValidator
    {
        private PXGraph Graph { get; set; }
        private Type PrimaryCache { get; set; }

        public void InitCommissionSplitValidator(PXGraph graph, Type primaryEntity)
        {
            Graph = graph;
            PrimaryCache = primaryEntity;
        }

        /// <summary>
        /// Splits are grouped by LocationID and each group's percentages are summed. For example,
        /// 60 and 30 for one location give 90, so both rows get an error and the method returns
        /// false. The remaining locations are still checked, so every failing group is marked.
        /// </summary>
        public bool ValidateDetailLineCommissionSplit(TALMETIACommissionSplit[] splits, PXCache cache)
        {
            const int splittingCheck = 100;
            bool validSplits = true;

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

        public bool ValidateSelectedDefaultValue(TALMETIACommissionSplit[] splits, PXCache cache)
        {
            bool hasOnlyOnePrimary = true;

            foreach (var grouped in splits.GroupBy(x => x.LocationID))
            {
                // Any group for which HasOneItem is false under the IsDefault test gets an error
                // on each of its rows, and the method returns false.
                if (!grouped.HasOneItem(x => x.IsDefault == true))
                {
                    hasOnlyOnePrimary = false;
                    grouped.ForEach(split => RaiseNoItemSelectedException(split, cache));
                }
            }

            return hasOnlyOnePrimary;
        }

        public bool ValidateDetailLinesCommissionSplit(IEnumerable<object> transactions)
        {
            const int splittingCheck = 100;
            bool validSplits = true;

            foreach (var line in transactions)
            {
                var refNoteId = line.GetPropertyValue<Guid>("NoteID");
                var commissionSplits = GetCommissionSplits(refNoteId).ToList();

                // Lines without splits are skipped and count as valid. A line fails when any of
                // its locations does not total 100, and the error is raised once, as a row error
                // on that line's LineNbr in the primary cache.
                if (commissionSplits.Any())
                {
                    if (commissionSplits.GroupBy(x => x.LocationID).Any(grouped => grouped.Sum(split => split.SplitPercentage) != splittingCheck))
                    {
                        validSplits = false;
                        RaiseDetailLineException(line);
                    }
                }
            }

            return validSplits;
        }

        protected IEnumerable<TALMETIACommissionSplit> GetCommissionSplits(Guid? refNoteId)
        {
            return Graph.Select<TALMETIACommissionSplit>().Where(split => split.RefNoteId == refNoteId);
        }

        private void RaiseDetailLineException(object line)
        {
            Graph.Caches[PrimaryCache].RaiseException("LineNbr", line, "Commission Split total for each location must be equal to 100%", null, PXErrorLevel.RowError);
        }

        private static void RaiseTotalMustBe100Exception(TALMETIACommissionSplit split, PXCache cache)
        {
            cache.RaiseException<TALMETIACommissionSplit.splitPercentage>(
                split, "The total for each location must be equal to 100%",
                split.SplitPercentage, PXErrorLevel.Error);
        }

        private static void RaiseNoItemSelectedException(TALMETIACommissionSplit split, PXCache cache)
        {
            cache.RaiseException<TALMETIACommissionSplit.isDefault>(
                    split, "One Primary Salesperson must be selected for each location",
                    split.IsDefault, PXErrorLevel.Error);
        }
    }
}
