/*
 * Extends the generic inquiry designer to protect inquiries that commission rules use as targets.
 * The TALMETIACommissionRules view lists the rules, joined to their plans, whose target is the
 * current design. A hidden action opens the selected rule's plan in the commission plan screen. On
 * save, a design referenced by any rule cannot be deleted, and it must include the salesperson
 * commission plan and commission split tables plus ARTran or SOLine.
 */
using System.Collections;
using System.Linq;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.Maintenance.GI;
using PX.Objects.AR;
using PX.Objects.SO;
using AdvancedCommission.Common.Extensions;

namespace AdvancedCommission.PM.GraphExtensions
{
	public class TALMETIAGenericInquiryDesignerExt : PXGraphExtension<GenericInquiryDesigner>
	{
		public static bool IsActive()
		{
			return true;
		}
		#region Selects

		public PXSelectJoin<TALMETIACommissionRule,
		InnerJoin<TALMETIACommissionPlan, On<TALMETIACommissionRule.commissionPlanId, Equal<TALMETIACommissionPlan.commissionPlanId>>>,
		Where<TALMETIACommissionRule.targetGi, Equal<Current<GIDesign.designID>>>>
		TALMETIACommissionRules;

		#endregion
		#region OperationsButtons

		#region ViewEntity

		public PXAction<GIDesign> TALMETIAViewEntity;

		[PXButton]
		[PXUIField(Visible = false)]
		protected virtual IEnumerable talmeTiaViewEntity(PXAdapter adapter)
		{
			// With no rule selected, the action does nothing and returns the adapter's records.
			if (this.TALMETIACommissionRules.Current == null)
			{
				return adapter.Get();
			}

			var graphMaint = PXGraph.CreateInstance<TALMETIACommissionPlanMaint>();
			graphMaint.CommissionPlan.Current = graphMaint.CommissionPlan.Search<TALMETIACommissionPlan.commissionPlanId>(this.TALMETIACommissionRules.Current.CommissionPlanId);
			// The redirect exception opens the plan graph, and true asks for it in a new window.
			throw new PXRedirectRequiredException(graphMaint, true, null);
		}

		#endregion

		#endregion

		#region Events

		protected virtual void _(Events.RowPersisting<GIDesign> args)
		{
			var association = SelectFrom<TALMETIACommissionRule>
				.Where<TALMETIACommissionRule.targetGi.IsEqual<P.AsGuid>>
				.View
				.Select(this.Base, args?.Row.DesignID);
			// Designs that no rule references skip both the delete check and the table check.
			if (association == null || association?.Count == 0)
			{
				return;
			}

			if (args?.Operation == PXDBOperation.Delete)
			{
				throw new PXException("This GI is related to a commission rule so it can't be deleted. Please delete the rule first");
			}


			// Each required table is matched by comparing a table item's Name with the DAC's full
			// type name.
			var tables = this.Base.Tables.Select().FirstTableItems;
			if (!tables.Any(x => x.Name == typeof(TALMETIASalesPersonCommissionPlan).FullName) ||
			   !tables.Any(x => x.Name == typeof(TALMETIACommissionSplit).FullName) ||
				(!tables.Any(x => x.Name == typeof(ARTran).FullName) &&
				!tables.Any(x => x.Name == typeof(SOLine).FullName)))
			{
				args.Cache.RaiseException<GIDesign.name>(args.Row, "GI's used in a commission rule must have TALMETIASalespersonCommissionplan, TALMETIACommissionSplit AND (ARTran or SOLine) tables", PXErrorLevel.Error);
			}
		}



		#endregion
	}
}
