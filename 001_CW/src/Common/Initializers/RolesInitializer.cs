/*
 * Makes sure a security role with a given name exists and carries the given commission-admin flag,
 * using one TALMETIACommissionSetupMaint graph per call. The role is looked up by name: when none
 * is found, a new Roles record with name and description is inserted; otherwise the existing
 * record is kept and only its TALMETIARolesExt flag changes. Either path updates the record and
 * saves at once.
 */
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.Common.Initializers.Interfaces;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.SM;
using AdvancedCommission.GL.CacheExtensions;

namespace AdvancedCommission.Common.Initializers
{
    public class RolesInitializer : IRolesInitializer
    {
        /// <summary>
        /// On the update path the description argument is not applied; only the admin flag of the
        /// existing role is changed.
        /// </summary>
        public void CreateRoleIfRequired(string rolename, string description, bool commissionAdmin)
        {
            var commissionSetupMaint = PXGraph.CreateInstance<TALMETIACommissionSetupMaint>();
           
            if (NeedToInsertUserRole(commissionSetupMaint, rolename))
            {
                this.InsertRole(commissionSetupMaint, rolename, description, commissionAdmin);
            }
            else
            {
                UpdateRoleStatus(commissionSetupMaint, rolename, commissionAdmin);
            }
        }

        private void InsertRole(TALMETIACommissionSetupMaint commissionSetupMaint, string role, string description, bool commissionAdmin)
        {
            // The flag is set on the row returned by Insert, and the following Update marks that
            // row as modified before the save.
            var createdRole = commissionSetupMaint.AccessRights.Insert(CreateRole(role, description));

            UpdateRole(commissionAdmin, createdRole);

            commissionSetupMaint.AccessRights.Update(createdRole);

            commissionSetupMaint.Actions.PressSave();
        }

        private static void UpdateRole(bool commissionAdmin, Roles createdRole) => createdRole.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = commissionAdmin;
        private static Roles CreateRole(string role, string description) => new Roles { Rolename = role, Descr = description };

        private static void UpdateRoleStatus(TALMETIACommissionSetupMaint graph, string rolename, bool commissionAdmin)
        {
            var role = GetRole(graph, rolename);
            Update(role, commissionAdmin);
            graph.AccessRights.Cache.Update(role);
            graph.Actions.PressSave();
        }

        private static void Update(Roles role, bool commissionAdmin) => role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin = commissionAdmin;
        private static bool NeedToInsertUserRole(PXGraph graph, string rolename) => GetRole(graph, rolename) == null;
        /// <summary>
        /// Selects by exact rolename match; a null result is what NeedToInsertUserRole treats as
        /// the role being absent.
        /// </summary>
        private static Roles GetRole(PXGraph graph, string rolename) => new PXViewOf<Roles>.BasedOn<SelectFromBase<Roles, TypeArrayOf<IFbqlJoin>.Empty>.Where<Roles.rolename.IsEqual<@P.AsString>>>.Config
            .Select(graph, rolename);
    }
}
