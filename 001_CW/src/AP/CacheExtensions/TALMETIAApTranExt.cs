/*
 * Adds a commission link to AP bill lines (APTran), stored as an integer commission ID that the UI
 * shows as the commission code, and keeps the extension always active.
 */
using System;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AP;
using PX.Objects.CM;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor;
using AdvancedCommission.Common.DAC.Interfaces;

namespace AdvancedCommission.AP.CacheExtensions
{
    public sealed class TALMETIAApTranExt : PXCacheExtension<APTran>
    {
        public static bool IsActive()
        {
            return true;
        }

        #region UsrTALMETIACommissionId
        /// <summary>
        /// The selector left-joins AP lines on this field and keeps only rows with a null
        /// APTran.refNbr, so a commission already linked to a saved AP line drops out of the list.
        /// The list shows code, plan and type, and the field stores the ID.
        /// </summary>
        [PXDBInt]
        [PXSelector(typeof(
                SelectFrom<TALMETIACommission>
                    .LeftJoin<APTran>.On<usrTALMETIACommissionId.IsEqual<TALMETIACommission.commissionId>>
                    .Where<APTran.refNbr.IsNull>
                    .SearchFor<TALMETIACommission.commissionId>),
                new Type[]
                {
                    typeof(TALMETIACommission.commissionCd),
                    typeof(TALMETIACommission.commissionPlanId),
                    typeof(TALMETIACommission.commissionType)
                },
                SubstituteKey = typeof(TALMETIACommission.commissionCd))]
        [PXUIField(DisplayName = "Commission")]
        public int? UsrTALMETIACommissionId { get; set; }
        public abstract class usrTALMETIACommissionId : BqlInt.Field<usrTALMETIACommissionId> { }
        #endregion UsrTALMETIACommissionId
    }
}
