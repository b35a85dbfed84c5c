using AdvancedCommission.CW.DAC;
using PX.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
    #region CopyPaste
    /// <summary>
    ///     Copy and pastes a selected <see cref="TALMETIACommissionPlan">plan</see> and all of its related
    ///     <see cref="TALMETIACommissionRule">rules</see>.
    /// </summary>
    /// <typeparam name="TNode"><see cref="IBqlTable" /> the graph is based on.</typeparam>
    public class TALMETIACommissionPlanCopyPaste<TNode> : PXCopyPasteAction<TNode> where TNode : class, IBqlTable, new()
    {
        public TALMETIACommissionPlanCopyPaste(PXGraph graph, string name) : base(graph, name) { }

        [PXUIField(DisplayName = "", MapEnableRights = PXCacheRights.Select)]
        [PXButton(ImageKey = "Copy", SpecialType = PXSpecialButtonType.CopyPaste, Tooltip = "Clipboard")]
        protected override IEnumerable Handler(PXAdapter adapter)
        {
            if (adapter.Menu == bmCopy.Command)
                return CopyCommissionPlan(adapter);

            if (adapter.Menu == bmPaste.Command && PXSharedUserSession.CurrentUser.Items["TALMETIACommissionPlan"] is TALMETIACommissionPlan plan)
                return PasteCommissionPlan(plan, adapter);

            return adapter.Get();
        }

        /// <summary>
        ///     Saves the selected <see cref="TALMETIACommissionPlan">plan</see>
        ///     and all associated <see cref="TALMETIACommissionRule">rules</see>.
        /// </summary>
        /// <param name="adapter"></param>
        /// <returns></returns>
        IEnumerable CopyCommissionPlan(PXAdapter adapter)
        {
            base.Handler(adapter);

            List<TALMETIACommissionRule> rules = GetCommissionRules();
            PXSharedUserSession.CurrentUser.Add("TALMETIACommissionPlan", Graph.Caches[typeof(TALMETIACommissionPlan)].Current);
            PXSharedUserSession.CurrentUser.Add("TALMETIACommissionRule", rules);

            return adapter.Get();
        }

        /// <summary>
        ///     Pastes the coppied <see cref="TALMETIACommissionPlan">plan</see>
        ///     and all of its associated <see cref="TALMETIACommissionRule">rules</see>.
        /// </summary>
        /// <param name="plan"><see cref="TALMETIACommissionPlan" /> to paste.</param>
        /// <param name="adapter"></param>
        /// <returns></returns>
        IEnumerable PasteCommissionPlan(TALMETIACommissionPlan plan, PXAdapter adapter)
        {
            TALMETIACommissionPlan existingPlan = InsertPlan(plan);
            InsertRules(existingPlan);


            return adapter.Get();
        }

        /// <summary>
        ///     Inserts the <see cref="TALMETIACommissionPlan">plan</see>.
        /// </summary>
        /// <param name="plan"><see cref="TALMETIACommissionPlan" /> to paste.</param>
        /// <returns></returns>
        private TALMETIACommissionPlan InsertPlan(TALMETIACommissionPlan plan)
        {
            TALMETIACommissionPlan existing = (TALMETIACommissionPlan)Graph.Caches[typeof(TALMETIACommissionPlan)].Current;
            CopyPlan(plan, existing);
            return existing;
        }

        /// <summary>
        ///     Copies the fields from the <see cref="TALMETIACommissionPlan">old plan</see>
        ///     to the <see cref="TALMETIACommissionPlan">new plan</see>.
        /// </summary>
        /// <param name="oldPlan"><see cref="TALMETIACommissionPlan">Cached plan</see>.</param>
        /// <param name="newPlan"><see cref="TALMETIACommissionPlan">Plan entered by the user in the UI</see>.</param>
        private void CopyPlan(TALMETIACommissionPlan oldPlan, TALMETIACommissionPlan newPlan)
        {
            newPlan.TargetGiResult = oldPlan.TargetGiResult;
            newPlan.TargetGi = oldPlan.TargetGi;
            newPlan.CommissionType = oldPlan.CommissionType;
            newPlan.EndDate = oldPlan.EndDate;
            newPlan.StartDate = oldPlan.StartDate;
            newPlan.FlatCalculationType = oldPlan.FlatCalculationType;
            newPlan.Frequency = oldPlan.Frequency;
            newPlan.IsActive = oldPlan.IsActive;
            newPlan.Name = oldPlan.Name;
            newPlan.PayoutType = oldPlan.PayoutType;
            newPlan.Type = oldPlan.Type;

            Graph.Caches[typeof(TALMETIACommissionPlan)].Update(newPlan);
        }

        /// <summary>
        ///     Inserts a copied instance of each <see cref="TALMETIACommissionRule">rule</see> associated with the
        ///     <see cref="TALMETIACommissionPlan">plan</see>.
        /// </summary>
        /// <param name="plan"><see cref="TALMETIACommissionPlan">Plan</see> the <see cref="TALMETIACommissionRule">rules</see> belong to.</param>
        private void InsertRules(TALMETIACommissionPlan plan)
        {
            if (PXSharedUserSession.CurrentUser.Items["TALMETIACommissionRule"] is IEnumerable<TALMETIACommissionRule> rules)
                foreach (TALMETIACommissionRule rule in rules)
                    InsertCommissionRule(plan, rule);
        }

        /// <summary>
        ///     Retrieves all <see cref="TALMETIACommissionRule">rules</see> associated with the currently viewed
        ///     <see cref="TALMETIACommissionPlan">plan</see>.
        /// </summary>
        /// <returns></returns>
        List<TALMETIACommissionRule> GetCommissionRules()
        {
            return Graph.Select<TALMETIACommissionRule>()
                .Where(rule => rule.CommissionPlanId
                               == ((TALMETIACommissionPlan)Graph.Caches[typeof(TALMETIACommissionPlan)].Current).CommissionPlanId)
                .ToList();
        }

        /// <summary>
        ///     Inserts a copy of the <see cref="TALMETIACommissionRule">rule</see>
        ///     based on the <see cref="TALMETIACommissionPlan.TabVisibilityType">plan's visibility</see>.
        /// </summary>
        /// <param name="plan"><see cref="TALMETIACommissionPlan">Plan</see> the <see cref="TALMETIACommissionRule">rule</see> belongs to.</param>
        /// <param name="rule"><see cref="TALMETIACommissionRule">Rule</see> to copy.</param>
        void InsertCommissionRule(TALMETIACommissionPlan plan, TALMETIACommissionRule rule)
        {
            switch (plan?.TabVisibilityType)
            {
                case "F":
                    TALMETIACommissionRuleFlatRate fr = CreateRule<TALMETIACommissionRuleFlatRate>(plan, rule);
                    fr = (TALMETIACommissionRuleFlatRate)Graph.Caches[typeof(TALMETIACommissionRuleFlatRate)].Insert(fr);
                    fr.TargetGiResult = rule.TargetGiResult;
                    break;
                case "I":
                    TALMETIACommissionRuleFlatInquiry fi = CreateRule<TALMETIACommissionRuleFlatInquiry>(plan, rule);
                    fi = (TALMETIACommissionRuleFlatInquiry)Graph.Caches[typeof(TALMETIACommissionRuleFlatInquiry)].Insert(fi);
                    fi.TargetGiResult = rule.TargetGiResult;
                    break;
                case "A":
                    TALMETIACommissionRuleAccumulation ac = CreateRule<TALMETIACommissionRuleAccumulation>(plan, rule);
                    ac = (TALMETIACommissionRuleAccumulation)Graph.Caches[typeof(TALMETIACommissionRuleAccumulation)].Insert(ac);
                    ac.TargetGiResult = rule.TargetGiResult;

                    break;
                case "Q":
                    TALMETIACommissionRuleQuotaFlat qf = CreateRule<TALMETIACommissionRuleQuotaFlat>(plan, rule);
                    qf = (TALMETIACommissionRuleQuotaFlat)Graph.Caches[typeof(TALMETIACommissionRuleQuotaFlat)].Insert(qf);
                    qf.TargetGiResult = rule.TargetGiResult;

                    break;
                default:
                    TALMETIACommissionRuleFlatRate d = CreateRule<TALMETIACommissionRuleFlatRate>(plan, rule);
                    d = (TALMETIACommissionRuleFlatRate)Graph.Caches[typeof(TALMETIACommissionRuleFlatRate)].Insert(d);
                    d.TargetGiResult = rule.TargetGiResult;
                    break;
            }
        }

        /// <summary>
        ///     Creates a new instance of a <see cref="TALMETIACommissionRule">rule</see> to save.
        /// </summary>
        /// <typeparam name="TTableRule">
        ///     <see cref="TALMETIACommissionRuleFlatRate"/>,
        ///     <see cref="TALMETIACommissionRuleAccumulation"/>,
        ///     <see cref="TALMETIACommissionRuleFlatInquiry"/>
        ///     or <see cref="TALMETIACommissionRuleQuotaFlat"/>.
        /// </typeparam>
        /// <param name="plan"><see cref="TALMETIACommissionPlan">Plan</see> the <see cref="TALMETIACommissionRule">rule</see> belongs to.</param>
        /// <param name="rule"><see cref="TALMETIACommissionRule">Rule</see> to copy.</param>
        /// <returns></returns>
        private static TTableRule CreateRule<TTableRule>(TALMETIACommissionPlan plan, TALMETIACommissionRule rule)
            where TTableRule : TALMETIACommissionRule, new()
        {
            return new TTableRule()
            {
                PlanType = rule.PlanType,
                CommissionPlanId = plan.CommissionPlanId,
                MinimumValue = rule.MinimumValue,
                TargetGi = rule.TargetGi,
                Value = rule.Value,
                FlatValue = rule.FlatValue,
                Condition = rule.Condition,
                TargetGiResult = null,
            };
        }
    }

    #endregion
}
