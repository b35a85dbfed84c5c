/*
 * Creates a reason code with a given ID, description and usage only when no record with that ID
 * exists yet. The public method builds a new ReasonCodeMaint graph, looks the ID up through an
 * overridable query, and on a miss inserts the row and saves through that same graph.
 */
using AdvancedCommission.Common.Initializers.Interfaces;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.CS;

namespace AdvancedCommission.Common.Initializers
{
    public class ReasonCodesInitializer : IReasonCodesInitializer
    {
        public void InsertReasonCodesIfRequired(string reasonCode, string description, string usage) 
        {
            var reasonCodeMaint = PXGraph.CreateInstance<ReasonCodeMaint>();

            if (NeedToInsertReasonCode(reasonCodeMaint, reasonCode))
            {
                this.InsertReasonCode(reasonCodeMaint, reasonCode, description, usage);
            }
        }

        private void InsertReasonCode(ReasonCodeMaint reasonCodeMaint, string reasonCode, string description, string usage)
        {
            var reasonCodeRow = CreateReasonCode(reasonCode, description, usage);
            reasonCodeMaint.reasoncode.Cache.Insert(reasonCodeRow);
            // Saving writes the insert to the database; without it the row would stay only in the
            // graph's cache.
            reasonCodeMaint.Actions.PressSave();
        }

        private static ReasonCode CreateReasonCode(string reasonCode, string description, string usage)
        {
            return new ReasonCode
            {
                ReasonCodeID = reasonCode,
                Descr = description,
                Usage = usage
            };
        }

        private bool NeedToInsertReasonCode(PXGraph graph, string reasonCode)
        {
            return GetReasonCodes(graph, reasonCode) == null;
        }

        /// <summary>
        /// Returns null when no row matches the ID, and that null is what lets the insert go ahead;
        /// derived classes can replace this lookup.
        /// </summary>
        protected virtual ReasonCode GetReasonCodes(PXGraph graph, string reasonCode) 
            => new PXViewOf<ReasonCode>.BasedOn<SelectFromBase<ReasonCode, TypeArrayOf<IFbqlJoin>.Empty>.Where<ReasonCode.reasonCodeID.IsEqual<@P.AsString>>>.Config
            .Select(graph, reasonCode);
    }
}
