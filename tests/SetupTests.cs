using System;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.SM;
using Xunit;

namespace AdvancedCommission.Tests
{
	public class SetupTests
	{
		private static TALMETIACommissionSetupMaint Start()
		{
			TestSetup.Publish(new DateTime(2026, 1, 15)); // the numberings the setup defaults name
			return PXGraph.CreateInstance<TALMETIACommissionSetupMaint>();
		}

		[Fact]
		public void SavingTheSetupKeepsTheSuperadminRoleAndInvalidatesThePageCache()
		{
			TALMETIACommissionSetupMaint graph = Start();
			graph.Setup.Insert(new TALMETIACommissionSetup());
			Roles role = graph.AccessRights.Insert(new Roles { Rolename = "SalesManager" });
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			graph.AccessRights.Update(role);
			Assert.Equal(0, PXHost.PageCacheControl.Invalidations);
			graph.Save.Press();

			TALMETIACommissionSetup setup = Assert.Single(PXDatabase.SelectAll<TALMETIACommissionSetup>());
			Assert.Equal(("COMMISSPLN", "COMMISSRUL", "COMM", true), (setup.CommissionPlanNumberingId, setup.CommissionRuleNumberingId, setup.CommissionNumberingId, setup.EnableCommissionsFromSO));
			Assert.True(PXHost.PageCacheControl.Invalidations > 0);
			Roles saved = PXGraph.CreateInstance<TALMETIACommissionSetupMaint>().AccessRights.Select().RowCast<Roles>().Single(r => r.Rolename == "SalesManager");
			Assert.True(saved.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin);

			// After a refused save the next one updates the one setup row (a table without keys holds one row).
			var copy = (TALMETIACommissionSetup)graph.Setup.Cache.CreateCopy(graph.Setup.Current);
			copy.EnableGLIntegration = true; // no commission status allowed: refused
			graph.Setup.Update(copy);
			Assert.Throws<PXException>(() => graph.Save.Press());
			(copy.EnableGLIntegration, copy.EnableCommissionsFromSO) = (false, false);
			graph.Setup.Update(copy);
			graph.Save.Press();
			Assert.False(Assert.Single(PXDatabase.SelectAll<TALMETIACommissionSetup>()).EnableCommissionsFromSO);
			Assert.False(PXGraph.CreateInstance<TALMETIACommissionSetupMaint>().Setup.SelectSingle().EnableCommissionsFromSO);
		}

		[Fact]
		public void GlIntegrationNeedsAnAllowedCommissionStatusAndAnAccount()
		{
			TALMETIACommissionSetupMaint graph = Start();
			TALMETIACommissionSetup setup = graph.Setup.Insert(new TALMETIACommissionSetup { EnableGLIntegration = true });
			graph.Setup.Cache.RaiseRowSelected(setup);
			TALMETIACommissionStatusGLSetup status = graph.GLCommissionStatusSetup.Insert(new TALMETIACommissionStatusGLSetup { StatusName = "A" });

			var refused = Assert.Throws<PXException>(() => graph.Save.Press());
			Assert.Equal("You need allow at least onen commission status for the GL Integration.", refused.Message);

			status.Allowed = true;
			graph.GLCommissionStatusSetup.Update(status);
			var empty = Assert.Throws<PXOuterException>(() => graph.Save.Press());
			Assert.Contains("DefaultGLAccount", empty.InnerFields);
			Assert.Empty(PXDatabase.SelectAll<TALMETIACommissionSetup>());

			setup.DefaultGLAccount = 10;
			setup.DefaultGLSubID = 20;
			graph.Setup.Update(setup);
			graph.Save.Press();
			Assert.Equal(10, Assert.Single(PXDatabase.SelectAll<TALMETIACommissionSetup>()).DefaultGLAccount);
			Assert.True(Assert.Single(PXDatabase.SelectAll<TALMETIACommissionStatusGLSetup>()).Allowed);
		}
	}
}
