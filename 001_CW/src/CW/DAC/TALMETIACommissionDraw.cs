/*
 * Defines the stored record of one salesperson's commission draw, keyed by a database identity.
 * Each row carries the draw date, the original and current draw balances, minimum and maximum draw
 * limits, the calculated commission, the draw amount and an advance flag. Every business field is
 * declared with Enabled = false on its UI field, so it is read-only on screen. A new row takes the
 * session's business date and zero for each amount that has a default. The framework fills the
 * timestamp, audit and note columns.
 */
using System;
using PX.Data;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.AR;
using PX.Common.Extensions;
using PX.Objects.CS;
using PX.Objects.IN;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.CM;

namespace AdvancedCommission.CW.DAC
{
    [Serializable]
    [PXCacheName("Commission Draw")]
    public class TALMETIACommissionDraw : PXBqlTable, IBqlTable
    {
        #region Keys
        /// <summary>
        /// Primary key on the identity column; Find reads one draw by that number through the graph
        /// and returns null when no row matches.
        /// </summary>
        public class PK : PrimaryKeyOf<TALMETIACommissionDraw>.By<commissionDrawID>
        {
            public static TALMETIACommissionDraw Find(PXGraph graph, int? commissionDrawID)
                => FindBy(graph, commissionDrawID);
        }
        #endregion

        #region Field Definitions
        // Commission Draw ID
        [PXDBIdentity(IsKey = true)]
        [PXUIField(DisplayName = "Commission Draw ID")]
        public virtual int? CommissionDrawID { get; set; }
        public abstract class commissionDrawID : PX.Data.BQL.BqlInt.Field<commissionDrawID> { }

        // Salesperson ID
        [SalesPerson(DescriptionField = typeof(SalesPerson.descr), DisplayName = "Salesperson ID")]
        public virtual int? SalespersonId { get; set; }
        /// <summary>
        /// The SalesPerson attribute turns this into a salesperson selector that shows each
        /// salesperson's description. No default is declared, so the value stays null until
        /// something sets it.
        /// </summary>
        public abstract class salespersonId : PX.Data.BQL.BqlInt.Field<salespersonId> { }

        // Commission Date
        [PXDBDate]
        [PXDefault(typeof(AccessInfo.businessDate))]
        [PXUIField(DisplayName = "Draw Date", Enabled = false)]
        public DateTime? CommissionDate { get; set; }
        /// <summary>
        /// Defaults on insert from AccessInfo.businessDate, the business date of the current
        /// session, rather than the machine clock.
        /// </summary>
        public abstract class commissionDate : PX.Data.BQL.BqlDateTime.Field<commissionDate> { }

        // Original Draw Balance
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Orig Draw Balance", Enabled = false)]
        public virtual decimal? OrigDrawBalance { get; set; }
        /// <summary>
        /// Stored with base-currency precision through PXDBBaseCury and starting at zero; nothing
        /// in this class ties it to DrawBalance below.
        /// </summary>
        public abstract class origDrawBalance : PX.Data.BQL.BqlDecimal.Field<origDrawBalance> { }

        // Draw Balance
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Draw Balance", Enabled = false)]
        public virtual decimal? DrawBalance { get; set; }
        public abstract class drawBalance : PX.Data.BQL.BqlDecimal.Field<drawBalance> { }

        // Minimum Draw Amount
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Min Draw Amount", Enabled = false)]
        public virtual decimal? MinDrawAmt { get; set; }
        /// <summary>
        /// Each of these zero-defaulted amounts avoids null arithmetic on a freshly inserted row.
        /// </summary>
        public abstract class minDrawAmt : PX.Data.BQL.BqlDecimal.Field<minDrawAmt> { }

        // Maximum Draw Payment
        [PXDBBaseCury]
        [PXUIField(DisplayName = "Max Draw Payment", Enabled = false)]
        public decimal? MaxDrawPmt { get; set; }
        /// <summary>
        /// Unlike the other amounts there is no PXDefault here, so a new row keeps null rather than
        /// zero, and any code reading it must allow for null.
        /// </summary>
        public abstract class maxDrawPmt : PX.Data.BQL.BqlDecimal.Field<maxDrawPmt> { }

        // Commission Calc Amount
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Calculated Commission", Enabled = false)]
        public virtual decimal? CommCalcAmt { get; set; }
        public abstract class commCalcAmt : PX.Data.BQL.BqlDecimal.Field<commCalcAmt> { }

        // Commission Draw Amount
        [PXDBBaseCury]
        [PXDefault(TypeCode.Decimal, "0.0")]
        [PXUIField(DisplayName = "Draw Amount", Enabled = false)]
        public virtual decimal? DrawAmt { get; set; }
        public abstract class drawAmt : PX.Data.BQL.BqlDecimal.Field<drawAmt> { }

        // Is Advance
        [PXDBBool]
        [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Is Advance", Enabled = false)]
        public bool? IsAdvance { get; set; }
        /// <summary>
        /// PersistingCheck.Nothing lets the row save even when this flag is null; inserted rows
        /// still start as false.
        /// </summary>
        public abstract class isAdvance : PX.Data.BQL.BqlBool.Field<isAdvance> { }

        #region Audit Fields
        [PXDBTimestamp]
        public virtual byte[] Tstamp
        {
            get;
            set;
        }
        /// <summary>
        /// Row-version column the framework compares on save to detect concurrent edits of the same
        /// draw.
        /// </summary>
        public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp> { }

        [PXDBCreatedByID]
        public virtual Guid? CreatedById { get; set; }
        public abstract class createdById : PX.Data.BQL.BqlGuid.Field<createdById> { }

        [PXDBCreatedByScreenID]
        public virtual string CreatedByScreenId { get; set; }
        public abstract class createdByScreenId : PX.Data.BQL.BqlString.Field<createdByScreenId> { }

        [PXDBCreatedDateTime]
        public virtual DateTime? CreatedDateTime { get; set; }
        public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
        [PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
        public virtual Guid? LastModifiedById { get; set; }
        public abstract class lastModifiedById : PX.Data.BQL.BqlGuid.Field<lastModifiedById> { }
        [PXDBLastModifiedByScreenID]
        public virtual string LastModifiedByScreenId { get; set; }
        public abstract class lastModifiedByScreenId : PX.Data.BQL.BqlString.Field<lastModifiedByScreenId> { }
        [PXDBLastModifiedDateTime]
        public virtual DateTime? LastModifiedDateTime { get; set; }
        public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }
        [PXNote]
        public virtual Guid? NoteId { get; set; }
        /// <summary>
        /// PXNote gives the row a note ID through which notes and attachments attach to it.
        /// </summary>
        public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
        #endregion
        #endregion
    }
}
