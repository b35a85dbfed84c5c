/*
 * Adds commission fields to sales order lines and implements IActualCost; it is active only when
 * the sales order module helper allows it. Actual Cost is the only stored field. The
 * commissionable, processed, calculated, split-init, delete-calculated and split-percentage fields
 * are unbound, so their values are never saved with the line and exist only on rows held in the
 * cache.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using AdvancedCommission.Common.Utils;
using PX.Objects.SO;
using AdvancedCommission.Common.DAC.Interfaces;

namespace AdvancedCommission.SO.CacheExtensions
{
    public sealed class CWACSOLineExt : PXCacheExtension<SOLine>, IActualCost
    {
        public static bool IsActive() => TALMETIASalesOrderModuleHelper.CanActivateExtension();

        #region UsrTALMETIAIsCommissionable
        /// <summary>
        /// Unbound with a default of true, and it is both hidden and read-only on screen.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(true)]
        [PXUIField(Enabled = false, Visible = false)]
        public bool? UsrTALMETIAIsCommissionable { get; set; }
        public abstract class usrTALMETIAIsCommissionable : BqlType<IBqlBool, bool>.Field<usrTALMETIAIsCommissionable> { }
        #endregion

        #region UsrTALMETIAActualCost
        /// <summary>
        /// Stored column that defaults to zero, and a null value passes the save check because
        /// PersistingCheck is Nothing.
        /// </summary>
        [PXDBDecimal()]
        [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Actual Cost", Visibility = PXUIVisibility.Visible)]
        public decimal? UsrTALMETIAActualCost { get; set; }
        public abstract class usrTALMETIAActualCost : BqlType<IBqlDecimal, decimal>.Field<usrTALMETIAActualCost> { }
        #endregion

        #region UsrTALMETIAAreCommissionsProcessed
        /// <summary>
        /// Unbound and with no default, so it stays null until other code sets it; it is shown
        /// read-only as Commissions Processed.
        /// </summary>
        [PXBool()]
        [PXUIField(DisplayName = "Commissions Processed", Enabled = false)]
        public bool? UsrTALMETIAAreCommissionsProcessed { get; set; }
        public abstract class usrTALMETIAAreCommissionsProcessed : BqlType<IBqlBool, bool>.Field<usrTALMETIAAreCommissionsProcessed> { }
        #endregion

        #region UsrTALMETIAAreCommissionsCalculated
        /// <summary>
        /// Unbound with no default and no display name, so it is null unless set elsewhere, and it
        /// is read-only on screen.
        /// </summary>
        [PXBool()]
        [PXUIField(Enabled = false)]
        public bool? UsrTALMETIAAreCommissionsCalculated { get; set; }
        public abstract class usrTALMETIAAreCommissionsCalculated : BqlType<IBqlBool, bool>.Field<usrTALMETIAAreCommissionsCalculated> { }
        #endregion

        #region UsrTALMETIAExecuteCommissionSplitInit

        /// <summary>
        /// Unbound, false by default, and has no UI attribute at all, so it is not bound to any
        /// screen control.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        public bool? UsrTALMETIAExecuteCommissionSplitInit { get; set; }
        public abstract class usrTALMETIAExecuteCommissionSplitInit : BqlType<IBqlBool, bool>.Field<usrTALMETIAExecuteCommissionSplitInit> { }

        #endregion

        #region UsrTALMETIADeleteCalculatedCommissions

        /// <summary>
        /// Unbound, false by default, and both hidden and read-only.
        /// </summary>
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(Enabled = false, Visible = false)]
        public bool? UsrTALMETIADeleteCalculatedCommissions { get; set; }
        public abstract class usrTALMETIADeleteCalculatedCommissions : BqlType<IBqlBool, bool>.Field<usrTALMETIADeleteCalculatedCommissions> { }

        #endregion

        #region UsrTALMETIASplitPercentageTotal

        /// <summary>
        /// Unbound decimal with six decimal places and no default value supplied; it is shown
        /// read-only as Total Commission Split %.
        /// </summary>
        [PXDecimal(6)]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Total Commission Split %", Enabled = false)]
        public decimal? UsrTALMETIASplitPercentageTotal { get; set; }
        public abstract class usrTALMETIASplitPercentageTotal : BqlType<IBqlDecimal, decimal>.Field<usrTALMETIASplitPercentageTotal> { }

        #endregion
    }
}
