using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.PM.GraphExtensions;
using PX.Data;
using PX.Data.Maintenance.GI;
using Xunit;
using static AdvancedCommission.Tests.TestSetup;

namespace AdvancedCommission.Tests
{
	public class GenericInquiryGuardTests
	{
		private static GenericInquiryDesigner Open(Guid designId)
		{
			GenericInquiryDesigner designer = PXGraph.CreateInstance<GenericInquiryDesigner>();
			designer.Designs.Current = designer.Designs.Select().FirstTableItems.Single(d => d.DesignID == designId);
			return designer;
		}

		[Fact]
		public void InquiryUsedByARuleCannotBeDeletedMustKeepItsTablesAndOpensTheRulesPlan()
		{
			Start(new DateTime(2026, 3, 31));
			Guid used = Inquiry("Used"), lacking = Inquiry("Lacking", withSplitTable: false), free = Inquiry("Free", withSplitTable: false);
			TALMETIACommissionPlan plan = InquiryPlan("F", "I", "A", used, 1);
			InquiryPlan("F", "I", "A", lacking, 1);
			PXDatabase.Seed(new GITable { DesignID = lacking, LineNbr = 3, Alias = "SOLine", Name = typeof(PX.Objects.SO.SOLine).FullName }); // SOLine does not stand for the split table

			GenericInquiryDesigner designer = Open(used);
			designer.Designs.Delete(designer.Designs.Current);
			PXException refused = Assert.ThrowsAny<PXException>(() => designer.Persist());
			Assert.Equal("This GI is related to a commission rule so it can't be deleted. Please delete the rule first", refused.Message);
			Assert.Contains(PXDatabase.SelectAll<GIDesign>(), d => d.DesignID == used);

			designer = Open(lacking);
			GIDesign design = designer.Designs.Current;
			design.Name = "Renamed";
			designer.Designs.Update(design);
			Assert.ThrowsAny<PXException>(() => designer.Persist());
			Assert.Equal("GI's used in a commission rule must have TALMETIASalespersonCommissionplan, TALMETIACommissionSplit AND (ARTran or SOLine) tables",
				designer.Designs.Cache.GetError<GIDesign.name>(design));

			designer = Open(free);
			designer.Designs.Delete(designer.Designs.Current);
			designer.Persist();
			Assert.DoesNotContain(PXDatabase.SelectAll<GIDesign>(), d => d.DesignID == free);

			designer = Open(used);
			TALMETIAGenericInquiryDesignerExt guard = designer.GetExtension<TALMETIAGenericInquiryDesignerExt>();
			guard.TALMETIACommissionRules.Current = guard.TALMETIACommissionRules.SelectSingle();
			PXRedirectRequiredException redirect = Assert.Throws<PXRedirectRequiredException>(() => guard.TALMETIAViewEntity.Press());
			Assert.Equal(plan.CommissionPlanId, ((TALMETIACommissionPlanMaint)redirect.Graph).CommissionPlan.Current.CommissionPlanId);
		}
	}
}
