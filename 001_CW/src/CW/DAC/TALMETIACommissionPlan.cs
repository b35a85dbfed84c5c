/*
 * Defines the stored commission plan record, which opens for editing in
 * TALMETIACommissionPlanMaint. A plan is keyed by its auto-numbered code, not by its identity
 * column. It holds a name, a required date range, one-letter codes for plan type, flat calculation
 * type, frequency, payout type and commission type, and a generic inquiry design plus one of its
 * result columns as the target. Some members are unbound: a row selection flag, a salesperson ID,
 * and two read-only codes computed on each read, Status from IsActive and TabVisibilityType from
 * the type fields.
 */
using System;
using PX.Data;
using PX.Common;
using PX.Common.Extensions;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.EP;
using PX.Objects.GL;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.TX;
using PX.Objects.CS;
using PX.Objects.FA;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data.Maintenance.GI;

namespace AdvancedCommission.CW.DAC
{
    [Serializable]
    [PXPrimaryGraph(typeof(Graphs.TALMETIACommissionPlanMaint))]
    [PXCacheName("Commission Plan")]
    public class TALMETIACommissionPlan : PXBqlTable, IBqlTable
    {
        #region Keys
        /// <summary>
        /// The key is CommissionPlanCd, so Find looks a plan up by its code string, never by
        /// CommissionPlanId.
        /// </summary>
        public class PK : PrimaryKeyOf<TALMETIACommissionPlan>.By<commissionPlanCd>
        {
            public static TALMETIACommissionPlan Find(PXGraph graph, string commissionPlanCd)
                => FindBy(graph, commissionPlanCd);
        }
        #endregion

        #region Field Definitions
        // Commission Plan ID
        [PXDBIdentity]
        public virtual int? CommissionPlanId
        {
            get;
            set;
        }
        /// <summary>
        /// The database assigns this value; it is not marked as a key, and PK uses the code
        /// instead.
        /// </summary>
        public abstract class commissionPlanId : PX.Data.BQL.BqlInt.Field<commissionPlanId> { }

        // Commission Plan Code
        [TALMETIACommissionPlanSelector]
        [PXDBString(15, IsUnicode = true, InputMask = ">CCCCCCCCCC", IsKey = true)]
        [AutoNumber(typeof(Search<TALMETIACommissionSetup.commissionPlanNumberingId>), typeof(AccessInfo.businessDate))]
        [PXUIField(DisplayName = "Plan ID", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string CommissionPlanCd
        {
            get;
            set;
        }
        /// <summary>
        /// AutoNumber draws the next code from the sequence named in the setup record's
        /// commissionPlanNumberingId, using the business date. The input mask uppercases what is
        /// typed, and TALMETIACommissionPlanSelector supplies the lookup of existing plans.
        /// </summary>
        public abstract class commissionPlanCd : PX.Data.BQL.BqlString.Field<commissionPlanCd> { }

        // Commission Plan Name
        [PXDefault]
        [PXDBString(100, IsUnicode = true)]
        [PXUIField(DisplayName = "Plan Name", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string Name
        {
            get;
            set;
        }
        /// <summary>
        /// A bare PXDefault gives no starting value but makes the field required, so a save fails
        /// while the name is empty.
        /// </summary>
        public abstract class name : PX.Data.BQL.BqlString.Field<name> { }

        // Commission Plan Start Date
        [PXDefault]
        [PXDBDate()]
        [PXUIField(DisplayName = "Start Date", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? StartDate
        {
            get;
            set;
        }
        /// <summary>
        /// Required like the name; no start date is supplied automatically.
        /// </summary>
        public abstract class startDate : PX.Data.BQL.BqlDateTime.Field<startDate> { }

        // Commission Plan End Date
        [PXDefault]
        [PXDBDate()]
        [PXUIField(DisplayName = "End Date", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? EndDate
        {
            get;
            set;
        }
        /// <summary>
        /// Also required with no default.
        /// </summary>
        public abstract class endDate : PX.Data.BQL.BqlDateTime.Field<endDate> { }

        // CommissionPlanType
        [TALMETIACommissionPlanType]
        [PXDefault(TALMETIACommissionPlanTypeAttribute.Flat)]
        [PXDBString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Plan Type", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string Type
        {
            get;
            set;
        }
        /// <summary>
        /// One letter from TALMETIACommissionPlanTypeAttribute; new plans start as Flat ("F").
        /// </summary>
        public abstract class type : PX.Data.BQL.BqlString.Field<type> { }

        // CommissionPlanFlatCalculationType
        [TALMETIACommissionPlanFlatCalculationType]
        [PXDefault(TALMETIACommissionPlanFlatCalculationTypeAttribute.EquipmentList)]
        [PXDBString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Commission Value Type", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string FlatCalculationType
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to EquipmentList ("E"). Together with Type, this chooses the first two branches
        /// of TabVisibilityType.
        /// </summary>
        public abstract class flatCalculationType : PX.Data.BQL.BqlString.Field<flatCalculationType> { }

        // CommissionPlanFrequencyType
        [TALMETIACommissionPlanFrequencyType]
        [PXDefault(TALMETIACommissionPlanFrequencyTypeAttribute.Monthly)]
        [PXDBString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Frequency", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string Frequency
        {
            get;
            set;
        }

        /// <summary>
        /// One of "D", "W" or "M"; new plans default to Monthly.
        /// </summary>
        public abstract class frequency : PX.Data.BQL.BqlString.Field<frequency> { }

        // CommissionPlanPayoutType
        [TALMETIACommissionPlanPayoutType]
        [PXDefault(TALMETIACommissionPlanPayoutTypeAttribute.Immediate)]
        [PXDBString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Pay Out Type", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string PayoutType
        {
            get;
            set;
        }
        /// <summary>
        /// New plans default to Immediate ("I").
        /// </summary>
        public abstract class payoutType : PX.Data.BQL.BqlString.Field<payoutType> { }

        // TargetGI
        [PXDefault]
        [PXDBGuid(false)]
        [PXSelector(typeof(
                Search3<GIDesign.designID,
                OrderBy<
                    Asc<GIDesign.name>>>),
            SubstituteKey = typeof(GIDesign.name))]
        [PXUIField(DisplayName = "Target")]
        public Guid? TargetGi
        {
            get;
            set;
        }
        /// <summary>
        /// Stores the GUID of a generic inquiry design. The selector lists designs ordered by name
        /// and shows the name in place of the GUID; PXDefault makes it required on save.
        /// </summary>
        public abstract class targetGi : PX.Data.BQL.BqlGuid.Field<targetGi> { }

        // TargetGIResult
        [PXDefault]
        [PXDBInt()]
        [PXSelector(typeof(
                Search2<GIResult.lineNbr,
                InnerJoin<GIDesign, On<GIDesign.designID, Equal<GIResult.designID>>>,
                Where<GIResult.designID, Equal<Current<targetGi>>>>),
            typeof(GIResult.objectName),
            typeof(GIResult.field),
            typeof(GIResult.caption),
            SubstituteKey = typeof(GIResult.field))]
        [PXUIField(DisplayName = "Calculated Result Value")]
        public int? TargetGiResult
        {
            get;
            set;
        }
        /// <summary>
        /// Holds a line number from a generic inquiry's result list. The selector keeps only
        /// results whose design matches Current&lt;targetGi&gt;, so it offers columns only once a
        /// target inquiry is set. It shows object name, field and caption, and displays the field
        /// name instead of the number.
        /// </summary>
        public abstract class targetGiResult : PX.Data.BQL.BqlInt.Field<targetGiResult> { }

        // CommissionType
        [TALMETIACommissionPlanCommissionType]
        [PXDefault(TALMETIACommissionPlanCommissionTypeAttribute.Advanced, PersistingCheck = PXPersistingCheck.NullOrBlank)]
        [PXDBString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Commission Type", Visibility = PXUIVisibility.SelectorVisible)]
        public virtual string CommissionType
        {
            get;
            set;
        }
        /// <summary>
        /// Defaults to Advanced. PersistingCheck.NullOrBlank still blocks a save if the value is
        /// cleared.
        /// </summary>
        public abstract class commissionType : PX.Data.BQL.BqlString.Field<commissionType> { }

        // IsActive
        [PXDBBool()]
        [PXDefault(true)]
        [PXUIField(DisplayName = "Is Active")]
        public virtual bool? IsActive
        {
            get;
            set;
        }
        /// <summary>
        /// Starts true on new plans and is the only input to Status below.
        /// </summary>
        public abstract class isActive : PX.Data.BQL.BqlBool.Field<isActive> { }

        // IsDraft
        [PXDBBool()]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Draft Commissions")]
        public virtual bool? IsDraft
        {
            get;
            set;
        }
        public abstract class isDraft : PX.Data.BQL.BqlBool.Field<isDraft> { }

        // CalCommissionsSalesPersonId
        [PXInt]
        public int? CalCommissionsSalesPersonId
        {
            get;
            set;
        }
        /// <summary>
        /// Unbound PXInt with no UI field, so it is never written to the table and exists only on
        /// the in-memory record.
        /// </summary>
        public abstract class calCommissionsSalesPersonId : PX.Data.BQL.BqlInt.Field<calCommissionsSalesPersonId> { }

        // SkipEmpty
        [PXDBBool()]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Skip 0 Commissions")]
        public virtual bool? SkipEmpty
        {
            get;
            set;
        }
        public abstract class skipEmpty : PX.Data.BQL.BqlBool.Field<skipEmpty> { }

        // Selected
        [PXBool]
        [PXUnboundDefault(false)]
        [PXUIField(DisplayName = "TALMETIASelected")]
        public bool? Selected
        {
            get;
            set;
        }
        /// <summary>
        /// Unbound selection flag that is never saved; PXUnboundDefault sets it to false on each
        /// inserted or loaded record.
        /// </summary>
        public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }

        // Status
        [PXString(IsUnicode = true)]
        [PXUIField(DisplayName = "Status")]
        public virtual string Status
        {
            get
            {
                // A null IsActive counts the same as false, so a plan whose flag was never set
                // reads as "Inactive".
                if (!IsActive.HasValue || !IsActive.Value)
                    return "Inactive";

                return "Active";
            }
        }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }

        /// <summary>
        /// Hidden, unbound and without a setter: it folds three stored fields into one letter each
        /// time it is read.
        /// </summary>
        [PXString(IsUnicode = true)]
        [PXUIField(Visible = false)]
        public virtual string TabVisibilityType
        {
            get
            {
                // The tests run in order and the first match wins. A Flat plan with "E" gives "F",
                // and with "I" gives "I". Any other plan gives "A" when CommissionType is Advanced
                // and "Q" otherwise, even when CommissionType is null. A Flat plan with a null
                // flat calculation type also falls through to the commission type test.
                if (Type == TALMETIACommissionPlanTypeAttribute.Flat && FlatCalculationType == TALMETIACommissionPlanFlatCalculationTypeAttribute.EquipmentList)
                    return "F";
                else if (Type == TALMETIACommissionPlanTypeAttribute.Flat && FlatCalculationType == TALMETIACommissionPlanFlatCalculationTypeAttribute.ChangeInProfit)
                    return "I";
                else if (CommissionType == TALMETIACommissionPlanCommissionTypeAttribute.Advanced)
                    return "A";
                else
                    return "Q";
            }
        }
        public abstract class tabVisibilityType : PX.Data.BQL.BqlString.Field<tabVisibilityType> { }

        [PXDBBool()]
        [PXDefault(false)]
        [PXUIField(DisplayName = "Roll Up Plan")]
        public virtual bool? IsRollUpPlan
        {
            get;
            set;
        }
        public abstract class isRollUpPlan : PX.Data.BQL.BqlBool.Field<isRollUpPlan> { }
        #region Audit Fields
        [PXDBTimestamp]
        public virtual byte[] Tstamp
        {
            get;
            set;
        }
        /// <summary>
        /// Row-version column used by the framework to detect concurrent edits of the same plan.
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
        /// Note ID through which notes and attachments link to the plan.
        /// </summary>
        public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
        #endregion
        #endregion
    }
}
