using System;
using System.Reflection;
using AdvancedCommission.Common.Modules;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Objects.CS;
using PX.SM;

namespace AdvancedCommission.Tests
{
	internal static class PlanSetup
	{
		internal static readonly Guid Admin = Guid.NewGuid(), Clerk = Guid.NewGuid();

		// Fresh database, the package started, the plan/rule numberings and the setup row; user "admin" is Superadmin.
		internal static void Start(Guid user)
		{
			PXHost.Reset();
			PXHost.Start(new AdvancedCommissionRegistration());
			Login(user);
			var graph = PXGraph.CreateInstance<PXGraph>();
			foreach (var (id, prefix) in new[] { ("COMMISSPLN", "PLAN"), ("COMMISSRUL", "RULE"), ("COMM", "COMM") })
			{
				graph.Caches[typeof(Numbering)].Insert(new Numbering { NumberingID = id, NewSymbol = "<NEW>" });
				graph.Caches[typeof(NumberingSequence)].Insert(new NumberingSequence { NumberingID = id, StartNbr = prefix + "000000", StartDate = new DateTime(2000, 1, 1), NbrStep = 1 });
			}
			graph.Caches[typeof(TALMETIACommissionSetup)].Insert(new TALMETIACommissionSetup());
			var role = (Roles)graph.Caches[typeof(Roles)].Insert(new Roles { Rolename = "CommissionAdmin" });
			role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = true;
			graph.Caches[typeof(UsersInRoles)].Insert(new UsersInRoles { Username = "admin", Rolename = "CommissionAdmin" });
			graph.Persist();
		}

		internal static void Login(Guid user) => PXHost.AccessInfo = new AccessInfo
		{
			UserID = user, UserName = user == Admin ? "admin" : "clerk", BusinessDate = new DateTime(2026, 1, 15), ScreenID = "CW.20.10.00"
		};

		// What the plan screen's RowSelected does after its licence check (the check itself stays failing).
		internal static void BehindLicence(TALMETIACommissionPlanMaint graph, string method, params object[] args) =>
			typeof(TALMETIACommissionPlanMaint).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(graph, args);

		internal static TALMETIACommissionPlan NewPlan(TALMETIACommissionPlanMaint graph, string name)
		{
			var plan = graph.CommissionPlan.Insert(new TALMETIACommissionPlan { Name = name, StartDate = new DateTime(2026, 1, 1), EndDate = new DateTime(2026, 12, 31) });
			BehindLicence(graph, "SetupPersistingCheck", plan);
			return plan;
		}
	}
}
