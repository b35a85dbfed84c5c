/*
 * Adds commission settings to the salesperson record. These link the salesperson to a vendor and
 * to an employee, assign a one-character role, and hold draw settings: a minimum draw amount, an
 * optional maximum draw payment, an advance flag and a draw balance. Every field here is a
 * database column. The amount fields use base-currency precision and default to zero. The boolean
 * fields default to false. None of the defaults is checked on save, so null values can be
 * persisted.
 */
using System;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.DAC;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CM;

namespace AdvancedCommission.AR.CacheExtensions
{
    public sealed class TALMETIASalesPersonExt : PXCacheExtension<SalesPerson>
    {
        public static bool IsActive()
        {
            return true;
        }

        #region UsrTALMETIAVendorId
        /// <summary>
        /// Links the salesperson to a vendor record.
        /// </summary>
        [Vendor]
        public int? UsrTALMETIAVendorId { get; set; }
        public abstract class usrTALMETIAVendorId : BqlInt.Field<usrTALMETIAVendorId> { }
        #endregion UsrTALMETIAVendorId

        #region UsrTALMETIARole
        /// <summary>
        /// Stored as one Unicode character, with values taken from the TALMETIASalesPersonRole
        /// attribute. A new salesperson gets the SalesPerson role, and the role appears in selector
        /// lists.
        /// </summary>
        [TALMETIASalesPersonRole]
        [PXDBString(1, IsUnicode = true)]
        [PXDefault(TALMETIASalesPersonRoleAttribute.SalesPerson, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Role", Visibility = PXUIVisibility.SelectorVisible)]
        public string UsrTALMETIARole { get; set; }
        public abstract class usrTALMETIARole : BqlString.Field<usrTALMETIARole> { }
        #endregion UsrTALMETIARole

        #region UsrTALMETIAEmployeeID
        /// <summary>
        /// Links the salesperson to an employee record.
        /// </summary>
        [PX.Objects.PR.Employee(false)]
        public int? UsrTALMETIAEmployeeID { get; set; }
        public abstract class usrTALMETIAEmployeeID : BqlInt.Field<usrTALMETIAEmployeeID> { }
        #endregion

        #region UsrTALMETIAMinDrawAmt
        /// <summary>
        /// An amount in base-currency precision that defaults to 0.0.
        /// </summary>
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Min Draw Amount")]
        public decimal? UsrTALMETIAMinDrawAmt { get; set; }
        public abstract class usrTALMETIAMinDrawAmt : BqlDecimal.Field<usrTALMETIAMinDrawAmt> { }
        #endregion UsrTALMETIAMinDrawAmt

        #region UsrTALMETIAEnableMaxDrawPmt
        /// <summary>
        /// Controls whether the maximum draw payment below can be edited. It defaults to false.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Enable Max Draw Pmt")]
        public bool? UsrTALMETIAEnableMaxDrawPmt { get; set; }
        public abstract class usrTALMETIAEnableMaxDrawPmt : BqlBool.Field<usrTALMETIAEnableMaxDrawPmt> { }
        #endregion UsrTALMETIAEnableMaxDrawPmt

        #region UsrTALMETIAMaxDrawPmt
        /// <summary>
        /// Editable only while the enable flag is true. Clearing the flag only locks the field, so
        /// a value entered earlier stays stored.
        /// </summary>
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIEnabled(typeof(Where<usrTALMETIAEnableMaxDrawPmt, Equal<True>>))]
        [PXUIField(DisplayName = "Max Draw Payment")]
        public decimal? UsrTALMETIAMaxDrawPmt { get; set; }
        public abstract class usrTALMETIAMaxDrawPmt : BqlDecimal.Field<usrTALMETIAMaxDrawPmt> { }
        #endregion UsrTALMETIAMaxDrawPmt

        #region UsrTALMETIAIsAdvance
        /// <summary>
        /// Stored flag that defaults to false.
        /// </summary>
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Is Advance")]
        public bool? UsrTALMETIAIsAdvance { get; set; }
        public abstract class usrTALMETIAIsAdvance : BqlBool.Field<usrTALMETIAIsAdvance> { }
        #endregion UsrTALMETIAIsAdvance

        #region UsrTALMETIADrawBalance
        /// <summary>
        /// Read-only in the UI, so only code changes this balance. It starts at 0.0.
        /// </summary>
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Draw Balance", Enabled = false)]
        public decimal? UsrTALMETIADrawBalance { get; set; }
        public abstract class usrTALMETIADrawBalance : BqlDecimal.Field<usrTALMETIADrawBalance> { }
        #endregion UsrTALMETIADrawBalance
    }
}
