/*
 * Looks up the records that decide a signed-in user's commission access: the user's role
 * memberships by user name, whether any of those roles carries the commission admin flag, and the
 * employee records linked to a user. Each query runs through the caller's graph. The sales person
 * id list pairs the user's own employee with that employee's supervisor.
 */
using System;
using System.Collections.Generic;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.GL.CacheExtensions;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Objects.EP;
using PX.SM;

namespace AdvancedCommission.CW.Processors
{
    public static class AdministrationSecurity
    {
        public static IEnumerable<UsersInRoles> GetUsersInRoles(PXGraph graph, string userName)
            => PXSelect<UsersInRoles,
                Where<UsersInRoles.username, Equal<Required<UsersInRoles.username>>>>
                .Select(graph, userName).FirstTableItems;

        /// <summary>
        /// Returns true as soon as one role has the commission admin flag set, and returns false
        /// for an empty role list. Each role costs one lookup by name.
        /// </summary>
        public static bool UserHasSuperAdminRights(PXGraph graph, IEnumerable<UsersInRoles> userRoles)
        {
            foreach (var userRole in userRoles)
            {
                var role = GetRole(graph, userRole.Rolename);

                if (role.GetExtension<TALMETIARolesExt>().UsrTALMETIACommissionAdmin == true)
                    return true;
            }

            return false;
        }

        public static EPEmployee GetEmployee(PXGraph graph, Guid userId)
        {
            return PXSelect<EPEmployee,
                            Where<EPEmployee.userID,
                            Equal<Required<EPEmployee.userID>>>>
                        .Select(graph, userId);
        }

        public static EPEmployee GetEmployee(PXGraph graph, int? bAccountId)
        {
            return PXSelect<EPEmployee,
                            Where<EPEmployee.bAccountID,
                            Equal<Required<EPEmployee.bAccountID>>>>
                        .Select(graph, bAccountId);
        }

        /// <summary>
        /// The user's own sales person id always comes first, and it is null when no employee is
        /// linked to the user. The supervisor's id, which may also be null, is added only when the
        /// employee names a supervisor, so the list holds one or two entries.
        /// </summary>
        public static List<int?> GetEmployeeSalesPersonIds(PXGraph graph, Guid userId)
        {
            var loggedInEmployee = GetEmployee(graph, userId); //the login user's contact should be linked to an Employee Lead with a SalesPerson
            List<int?> salesPersonIds = new List<int?>
            {
                loggedInEmployee?.SalesPersonID
            };

            if (loggedInEmployee != null && loggedInEmployee.SupervisorID != null)
            {
                // SupervisorID is looked up as a business account id, so the supervisor is found
                // through the bAccountID overload.
                var supervisor = GetEmployee(graph, loggedInEmployee.SupervisorID);
                salesPersonIds.Add(supervisor?.SalesPersonID);
            }

            return salesPersonIds;
        }

        private static Roles GetRole(PXGraph graph, string roleName) =>
                PXSelect<Roles,
                    Where<Roles.rolename,
                    Equal<Required<Roles.rolename>>>>
                    .Select(graph, roleName);
    }
}
