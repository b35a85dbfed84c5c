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
        public void InsertReasonCodesIfRequired(string reasonCode, string description, string commissionType) 
        {
            var reasonCodeMaint = PXGraph.CreateInstance<ReasonCodeMaint>();

            if (NeedToInsertNumberingSequence(reasonCodeMaint, reasonCode))
            {
                this.InsertReasonCode(reasonCodeMaint, reasonCode, description, commissionType);
            }
        }

        private void InsertReasonCode(ReasonCodeMaint reasonCodeMaintExt, string reasonCode, string description, string commissionType)
        {
            var reasonCodes = CreateReasonCode(reasonCode, description, commissionType);
            reasonCodeMaintExt.reasoncode.Cache.Insert(reasonCodes);
            reasonCodeMaintExt.Actions.PressSave();
        }

        private static ReasonCode CreateReasonCode(string reasonCode, string description, string commissionType)
        {
            return new ReasonCode
            {
                ReasonCodeID = reasonCode,
                Descr = description,
                Usage = commissionType
            };
        }

        private bool NeedToInsertNumberingSequence(PXGraph graph, string reasonCode)
        {
            return GetReasonCodes(graph, reasonCode) == null;
        }

        protected virtual ReasonCode GetReasonCodes(PXGraph graph, string reasonCode) 
            => new PXViewOf<ReasonCode>.BasedOn<SelectFromBase<ReasonCode, TypeArrayOf<IFbqlJoin>.Empty>.Where<ReasonCode.reasonCodeID.IsEqual<@P.AsString>>>.Config
            .Select(graph, reasonCode);
    }
}
