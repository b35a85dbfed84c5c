/*
 * Specializes TALMETIACommissionRule for accumulation rules, looked up by rule code. It redeclares
 * the targetGi BQL field and overrides TargetGiResult, so the result value is required and is
 * picked from the result columns of the rule's chosen generic inquiry.
 */
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.Maintenance.GI;
using PX.Data.ReferentialIntegrity.Attributes;

namespace AdvancedCommission.CW.DAC;

[PXCacheName(nameof(TALMETIACommissionRuleAccumulation))]

public class TALMETIACommissionRuleAccumulation : TALMETIACommissionRule
{
    #region keys

    public class PK : PrimaryKeyOf<TALMETIACommissionRuleAccumulation>.By<commissionRuleCd>
    {
        public static TALMETIACommissionRuleAccumulation Find(PXGraph graph, string commissionRuleCd) => FindBy(graph, commissionRuleCd);
    }
    #endregion

    #region TargetGi
    /// <summary>
    /// Hides the base field class so that targetGi.FromCurrent in the selector below reads the
    /// current record of this DAC's cache.
    /// </summary>
    public new abstract class targetGi : PX.Data.BQL.BqlGuid.Field<targetGi> { }
    #endregion
    #region TargetGiResult
    /// <summary>
    /// PXDefault without a value makes the field mandatory on save. The selector lists the target
    /// inquiry's GIResult rows and stores lineNbr, but displays the field name.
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
    public override int? TargetGiResult { get; set; }
    #endregion
}
