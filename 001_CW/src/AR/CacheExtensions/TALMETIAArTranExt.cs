/*
 * Adds commission data to AR invoice lines and implements IActualCost. Only the contract detail ID
 * and the actual cost are database columns. The commissionable flag, the processed flag and the
 * split total are unbound, so they live only in the cache and must be filled by code each time
 * rows are loaded.
 */
using AdvancedCommission.CW.DAC;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AR;
using AdvancedCommission.Common.DAC.Interfaces;
using System;

namespace AdvancedCommission.AR.CacheExtensions
{
    public sealed class TALMETIAArTranExt : PXCacheExtension<ARTran>, IActualCost
    {
        public static bool IsActive()
        {
            return true;
        }

        #region UsrTALMETIAContractDetailId
        [PXDBInt]
        public int? UsrTALMETIAContractDetailId { get; set; }
        public abstract class usrTALMETIAContractDetailId : BqlInt.Field<usrTALMETIAContractDetailId> { }
        #endregion UsrTALMETIAContractDetailId

        #region UsrTALMETIAIsCommissionable
        /// <summary>
        /// Unbound, hidden and read-only. Each new line starts as commissionable (true) until code
        /// sets it otherwise.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(true)]
        [PXUIField(Enabled = false, Visible = false)]
        public bool? UsrTALMETIAIsCommissionable { get; set; }
        public abstract class usrTALMETIAIsCommissionable : BqlBool.Field<usrTALMETIAIsCommissionable> { }
        #endregion UsrTALMETIAIsCommissionable

        #region UsrTALMETIAAreCommissionsProcessed
        /// <summary>
        /// Unbound with no default, so it stays null until code sets it. The UI shows it but does
        /// not let users edit it.
        /// </summary>
        [PXBool]
        [PXUIField(DisplayName = "Commissions Processed", Enabled = false)]
        public bool? UsrTALMETIAAreCommissionsProcessed { get; set; }
        public abstract class usrTALMETIAAreCommissionsProcessed : BqlBool.Field<usrTALMETIAAreCommissionsProcessed> { }
        #endregion UsrTALMETIAAreCommissionsProcessed

        #region UsrTALMETIAActualCost
        /// <summary>
        /// Stored and defaults to 0.0. With PersistingCheck.Nothing, a null value can still be
        /// saved.
        /// </summary>
        [PXDBDecimal]
        [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Actual Cost", Visibility = PXUIVisibility.Visible)]
        public decimal? UsrTALMETIAActualCost { get; set; }
        public abstract class usrTALMETIAActualCost : BqlDecimal.Field<usrTALMETIAActualCost> { }
        #endregion UsrTALMETIAActualCost

        #region UsrTALMETIASplitPercentageTotal
        /// <summary>
        /// Unbound with 6 decimal places. The default gives no value, so it stays null until code
        /// computes it. The UI shows it read-only.
        /// </summary>
        [PXDecimal(6)]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Total Commission Split %", Enabled = false)]
        public decimal? UsrTALMETIASplitPercentageTotal { get; set; }
        public abstract class usrTALMETIASplitPercentageTotal : BqlDecimal.Field<usrTALMETIASplitPercentageTotal> { }
        #endregion
    }
}
