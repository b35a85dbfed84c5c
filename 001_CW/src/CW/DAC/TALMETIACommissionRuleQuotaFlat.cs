/*
 * Declares the quota-flat commission rule as a subtype of TALMETIACommissionRule. It narrows the
 * TargetGiResult lookup to result columns of the generic inquiry whose design ID is held in the
 * current record's targetGi. Its PK class finds a rule by commissionRuleCd.
 */
using AdvancedCommission.CW.Descriptor;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.CS;
using static PX.Data.BQL.BqlPlaceholder;
namespace AdvancedCommission.CW.DAC
{
    [PXCacheName("TALMETIACommissionRuleQuotaFlat")]
    public class TALMETIACommissionRuleQuotaFlat : TALMETIACommissionRule
	{
		#region LineCntr
		#endregion
		#region CommissionRuleID
		#endregion
		#region TargetComponents
		#endregion
		#region TargetGi
		/// <summary>
		/// The lookup saves GIResult.lineNbr, shows the field name in its place, and lists object,
		/// field and caption. A null value fails the save because PXDefault keeps its default
		/// persisting check.
		/// </summary>
		[PXDBInt]
		[PXDefault]
		[PXSelector(typeof(SearchFor<PX.Data.Maintenance.GI.GIResult.lineNbr>.Where<PX.Data.Maintenance.GI.GIResult.designID.IsEqual<targetGi.FromCurrent>>),
			typeof(PX.Data.Maintenance.GI.GIResult.objectName),
			typeof(PX.Data.Maintenance.GI.GIResult.field),
			typeof(PX.Data.Maintenance.GI.GIResult.caption),
			SubstituteKey = typeof(PX.Data.Maintenance.GI.GIResult.field))]
		[PXUIField(DisplayName = "Calculated Result Value")]
		public override int? TargetGiResult { get; set; }
		/// <summary>
		/// Guid field whose current value filters the selector's GIResult.designID.
		/// </summary>
		public abstract class targetGi : BqlGuid.Field<targetGi> { }
		#endregion
		#region COMPUTING METHODS & OUTPUTS.
		#endregion
		#region PK
		/// <summary>
		/// A one-column key on commissionRuleCd. Find delegates to FindBy for the supplied graph.
		/// </summary>
		public class PK : PrimaryKeyOf<TALMETIACommissionRuleQuotaFlat>.By<commissionRuleCd>
		{
			public static TALMETIACommissionRuleQuotaFlat Find(PXGraph graph, string commissionRuleCd)
				=> FindBy(graph, commissionRuleCd);
		}
		#endregion
	}
}
