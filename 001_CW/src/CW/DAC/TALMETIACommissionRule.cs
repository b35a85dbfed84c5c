/*
 * Defines a commission rule row belonging to a commission plan. It holds the rule's auto-numbered
 * code, a condition and value, minimum and flat amounts, and an optional generic inquiry with one
 * of its result columns. The row is keyed by its code rather than by its identity column.
 * PXDBDefault plus PXParent on CommissionPlanId attach the rule to the current
 * TALMETIACommissionPlan and fill in the plan id when the rule is saved. Through ISortOrder the
 * row exposes SortOrder and LineNbr, and LineNbr is computed from the identity.
 */
using System;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.ReferentialIntegrity.Attributes;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data.Maintenance.GI;
using PX.Objects.CS;

namespace AdvancedCommission.CW.DAC;

[PXCacheName("Commission Rule")]
[Serializable]
public class TALMETIACommissionRule : PXBqlTable, IBqlTable, IBqlTableSystemDataStorage, ISortOrder
{
    #region Keys

    /// <summary>
    /// The key is the string code, not the identity, so Find looks rules up by CommissionRuleCd.
    /// </summary>
    public class PK : PrimaryKeyOf<TALMETIACommissionRule>.By<commissionRuleCd>
    {
        public static TALMETIACommissionRule Find(PXGraph graph, string commissionRuleCd) => FindBy(graph, commissionRuleCd);
    }

    #endregion

    #region CommissionRuleId

    [PXDBIdentity]
    public virtual int? CommissionRuleId { get; set; }
    public abstract class commissionRuleId : PX.Data.BQL.BqlInt.Field<commissionRuleId> { }

    #endregion

    #region CommissionRuleCd

    /// <summary>
    /// New codes are drawn from the numbering sequence set in TALMETIACommissionSetup, dated with
    /// the business date. The mask upper-cases up to fifteen characters, and PXDefault makes the
    /// code required.
    /// </summary>
    [PXDBString(15, IsUnicode = true, IsKey = true, InputMask = ">CCCCCCCCCCCCCCC")]
    [PXDefault()]
    [PXUIField()]
    [AutoNumber(typeof(Search<TALMETIACommissionSetup.commissionRuleNumberingId>), typeof(AccessInfo.businessDate))]
    [PXSelector(typeof(Search<commissionRuleCd>))]
    public virtual string CommissionRuleCd { get; set; }
    public abstract class commissionRuleCd : PX.Data.BQL.BqlString.Field<commissionRuleCd> { }

    #endregion

    #region CommissionRuleName

    /// <summary>
    /// This field is unbound (PXString, not PXDBString), so it is never stored. Its value is
    /// supplied by the TALMETIACommissionRuleName attribute, and it is read-only in the UI.
    /// </summary>
    [TALMETIACommissionRuleName()]
    [PXString(255, IsUnicode = true)]
    [PXUIField(Visibility = PXUIVisibility.SelectorVisible, DisplayName = "Rule ID", Enabled = false)]
    public virtual string CommissionRuleName { get; set; }
    public abstract class commissionRuleName : PX.Data.BQL.BqlString.Field<commissionRuleName> { }

    #endregion

    #region CommissionPlanId
    /// <summary>
    /// PXDBDefault takes the plan id from the current parent plan, and when that plan is new it
    /// swaps the temporary identity for the real one at save time. PXParent makes the rule a child
    /// of that plan.
    /// </summary>
    [PXDBInt()]
    [PXDBDefault(typeof(TALMETIACommissionPlan.commissionPlanId))]
    [PXUIField(DisplayName = "Commission Plan ID", Visibility = PXUIVisibility.SelectorVisible)]
    [PXParent(typeof(Select<TALMETIACommissionPlan,
                    Where<TALMETIACommissionPlan.commissionPlanId,
                          Equal<Current<commissionPlanId>>>>))]
    public virtual int? CommissionPlanId { get; set; }
    public abstract class commissionPlanId : PX.Data.BQL.BqlInt.Field<commissionPlanId> { }

    #endregion

    #region Condition
    [PXDBString(IsUnicode = true)]
    [PXUIField(DisplayName = "Condition")]
    public virtual string Condition { get; set; }
    public abstract class condition : BqlString.Field<condition> { }
    #endregion

    #region Value
    /// <summary>
    /// The value is stored as free text and is required by PXDefault, while Condition beside it is
    /// optional.
    /// </summary>
    [PXDBString(IsUnicode = true)]
    [PXDefault]
    [PXUIField(DisplayName = "Value")]
    public virtual string Value { get; set; }
    public abstract class value : BqlString.Field<value> { }
    #endregion

    #region MinimumValue
    [PXDBDecimal()]
    [PXUIField(DisplayName = "Min")]
    public virtual decimal? MinimumValue { get; set; }
    public abstract class minimumValue : BqlDecimal.Field<minimumValue> { }
    #endregion
    #region FlatValue

    /// <summary>
    /// Unlike MinimumValue, this field has a PXDefault, so a row cannot be saved while it is empty.
    /// </summary>
    [PXDBDecimal]
    [PXDefault]
    [PXUIField(DisplayName = "Value")]
    public virtual decimal? FlatValue { get; set; }
    public abstract class flatValue : PX.Data.BQL.BqlDecimal.Field<flatValue> { }
    #endregion
    #region SortOrder

    /// <summary>
    /// The field is required but hidden and read-only, so code must set it rather than the user.
    /// </summary>
    [PXDBInt]
    [PXUIField(DisplayName = "Sort Order", Visible = false, Enabled = false)]
    [PXDefault]
    public int? SortOrder { get; set; }
    public abstract class sortOrder : PX.Data.BQL.BqlInt.Field<sortOrder> { }

    #endregion
    #region LineNbr

    /// <summary>
    /// This field is unbound, and the formula copies CommissionRuleId into it. Before the first
    /// save it therefore holds the temporary identity value, and after the save it holds the
    /// database value.
    /// </summary>
    [PXInt]
    [PXFormula(typeof(commissionRuleId))]
    [PXUIField(Visible = false, Enabled = false, DisplayName = "Line Nbr")]
    public int? LineNbr { get; set; }
    public abstract class lineNbr : PX.Data.BQL.BqlInt.Field<lineNbr> { }

    #endregion
    #region PlanType
    /// <summary>
    /// A one-character code that has no selector or default here.
    /// </summary>
    [PXDBString(1, IsUnicode = true)]
    public virtual string PlanType { get; set; }
    public abstract class planType : PX.Data.BQL.BqlString.Field<planType> { }

    #endregion

    #region TargetGiResult
    /// <summary>
    /// Stores the lineNbr of a GIResult row within the inquiry chosen in TargetGi. The selector
    /// lists only that inquiry's results (FromCurrent), showing object, field and caption, and
    /// displays the field name instead of the number. Because the field is required, TargetGi must
    /// be chosen first for the list to offer anything.
    /// </summary>
    [PXDBInt]
    [PXDefault]
    [PXUIField(DisplayName = "Calculated Result Value")]
    [PXSelector(
        typeof(
                SelectFrom
                <GIResult>
                .Where<GIResult.designID.IsEqual<targetGi.FromCurrent>>
                .SearchFor<GIResult.lineNbr>
            ),
        new[] { typeof(GIResult.objectName), typeof(GIResult.field), typeof(GIResult.caption) },
        SubstituteKey = typeof(GIResult.field)
    )]
    public virtual int? TargetGiResult { get; set; }

    public abstract class targetGiResult : PX.Data.BQL.BqlInt.Field<targetGiResult> { }
    #endregion
    #region TargetGi
    /// <summary>
    /// Picks a generic inquiry design, listed and displayed by name while the design's GUID is
    /// stored. PXDBGuid(false) keeps the chosen value rather than generating a new GUID on insert.
    /// </summary>
    [PXDBGuid(false)]
    [PXUIField(DisplayName = "Value")]
    [PXSelector(
                typeof(Search3<GIDesign.designID, OrderBy<Asc<GIDesign.name>>>),
                SubstituteKey = typeof(GIDesign.name))]
    public virtual Guid? TargetGi { get; set; }
    public abstract class targetGi : PX.Data.BQL.BqlGuid.Field<targetGi> { }
    #endregion

    #region Tstamp
    /// <summary>
    /// Row version used for optimistic concurrency checks on update.
    /// </summary>
    [PXDBTimestamp]
    public virtual Byte[] Tstamp { get; set; }
    public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp> { }

    #endregion

    #region CreatedBy
    [PXDBCreatedByID()]
    public virtual Guid? CreatedById { get; set; }
    public abstract class createdById : PX.Data.BQL.BqlGuid.Field<createdById> { }

    [PXDBCreatedByScreenID()]
    public virtual string CreatedByScreenId { get; set; }
    public abstract class createdByScreenId : PX.Data.BQL.BqlString.Field<createdByScreenId> { }

    [PXDBCreatedDateTime()]
    public virtual DateTime? CreatedDateTime { get; set; }
    public abstract class createdDateTime : PX.Data.BQL.BqlDateTime.Field<createdDateTime> { }
    #endregion

    #region LastModifiedBy
    [PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
    public virtual Guid? LastModifiedById { get; set; }
    public abstract class lastModifiedById : PX.Data.BQL.BqlGuid.Field<lastModifiedById> { }

    [PXDBLastModifiedByScreenID()]
    public virtual string LastModifiedByScreenId { get; set; }
    public abstract class lastModifiedByScreenId : PX.Data.BQL.BqlString.Field<lastModifiedByScreenId> { }

    [PXDBLastModifiedDateTime()]
    public virtual DateTime? LastModifiedDateTime { get; set; }
    public abstract class lastModifiedDateTime : PX.Data.BQL.BqlDateTime.Field<lastModifiedDateTime> { }

    #endregion

    #region NoteID
    [PXNote()]
    public virtual Guid? NoteId { get; set; }
    public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
    #endregion
}
