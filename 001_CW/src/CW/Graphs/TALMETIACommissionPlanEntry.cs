using AdvancedCommission.AR.DAC;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Graphs;
using AdvancedCommission.CW.Processors;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.SM;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
    /// <summary>
    ///     Displays a <see cref="TALMETIACommissionPlan" /> in a grid with it's associate fields.
    /// </summary>
    public class TALMETIACommissionPlanEntry : PXGraph<TALMETIACommissionPlanEntry, TALMETIACommissionPlan>
    {
        #region Views

        public
            PXAction<TALMETIACommissionPlan> Plan;
        public
            PXAction<TALMETIACommissionPlan> ActionInsert;
        public
            PXSelectReadonly<TALMETIACommissionPlan> CommissionPlan;

        #endregion

        #region Handlers

        /// <summary>
        ///     Filters the <see cref="CommissionPlan">plan</see> entries to only display the user's plans.
        ///     All <see cref="TALMETIASalesPersons">sales persons</see> associated to an employee the user can view,
        ///     are also displayed.
        /// </summary>
        /// <returns><see cref="PXResultset{T}">Result set</see> of <see cref="TALMETIACommissionPlan">plan</see> records.</returns>
        public virtual IEnumerable commissionPlan()
        {
            PXResultset<TALMETIACommissionPlan> allPlans =
                SelectFrom<TALMETIACommissionPlan>.View.Select(this);

            var usersInRoles = AdministrationSecurity.GetUsersInRoles(this, Accessinfo.UserName);

            if (!AdministrationSecurity.UserHasSuperAdminRights(this, usersInRoles))
            {
                List<int?> salesPersonIds = AdministrationSecurity.GetEmployeeSalesPersonIds(this, Accessinfo.UserID);

                List<TALMETIACommissionPlan> userPlanList = GetUserCommissionPlans();

                List<TALMETIACommissionPlan> referencedPlans = GetReferencedCommissionPlans(salesPersonIds);

                return userPlanList.Union(referencedPlans).ToList();
            }

            return allPlans;
        }

        /// <summary>
        ///     Redirects the user to <see cref="TALMETIACommissionPlanMaint">the Commission Plan Relationship screen </see>.
        /// </summary>
        [PXButton]
        [PXUIField]
        protected virtual void plan()
        {
            TALMETIACommissionPlanMaint graph = CreateInstance<TALMETIACommissionPlanMaint>();
            graph.CommissionPlan.Current = CommissionPlan.Current;

            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.New);
        }

        /// <summary>
        ///     Simultaneously creates a new record and redirects
        ///     the user to the <see cref="TALMETIACommissionPlanMaint">Commission Plan Relationship screen</see>.
        /// </summary>
        [PXUIField(DisplayName = "", MapEnableRights = PXCacheRights.Select)]
        [PXButton(ImageKey = PX.Web.UI.Sprite.Main.AddNew, Tooltip = "New Record", SpecialType = PXSpecialButtonType.AddNew)]
        protected virtual void actionInsert()
        {
            var graph = CreateInstance<TALMETIACommissionPlanMaint>();

            PXRedirectHelper.TryRedirect(graph, PXRedirectHelper.WindowMode.New);
        }

        #endregion

        #region Private / Support Methods

        /// <summary>
        ///     Get's a <see cref="List{T}">list</see> of <see cref="TALMETIACommissionPlan">DAC</see>
        ///     who's employee has a <see cref="TALMETIASalesPersonCommissionPlan">commission plan relation</see> ship.
        /// </summary>
        /// <param name="salesPersonIds"></param>
        /// <returns><see cref="List{T}">list</see> of <see cref="TALMETIACommissionPlan">DAC</see></returns>
        private List<TALMETIACommissionPlan> GetReferencedCommissionPlans(List<int?> salesPersonIds)
        {
            return SelectFrom<TALMETIACommissionPlan>
                .InnerJoin<TALMETIASalesPersonCommissionPlan>
                .On<TALMETIASalesPersonCommissionPlan.commissionPlanId.IsEqual<TALMETIACommissionPlan.commissionPlanId>>
                .Where<TALMETIASalesPersonCommissionPlan.salespersonId.IsIn<P.AsInt>>.View
                .Select(this, salesPersonIds.ToArray())
                .RowCast<TALMETIACommissionPlan>()
                .ToList();
        }

        /// <summary>
        ///     Get's a <see cref="List{T}">list</see> of <see cref="TALMETIACommissionPlan">DAC</see>
        ///     the user created.
        /// </summary>
        /// <returns><see cref="List{T}">list</see> of <see cref="TALMETIACommissionPlan">DAC</see></returns>
        private List<TALMETIACommissionPlan> GetUserCommissionPlans()
        {
            return SelectFrom<TALMETIACommissionPlan>
                .Where<TALMETIACommissionPlan.createdById.IsEqual<P.AsGuid>>
                .View.Select(this, Accessinfo.UserID).RowCast<TALMETIACommissionPlan>().ToList();
        }

        #endregion
    }
}
