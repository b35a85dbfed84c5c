/*
 * Drives a commission plan maintenance screen. The plan view lists only the plans the current user
 * may see. Four rule views read one rule table, filtered by plan and plan type, one view per tab.
 * A license filter row decides in the plan's RowSelected whether the plan cache is editable at
 * all. When licensed, the same event sets field visibility, relaxes required-field checks for the
 * visible tab, validates the plan's inquiry, locks fields while pending commissions exist and
 * clears the rule caches of the hidden tabs. Saving a plan rechecks the date order, clears target
 * inquiry fields on flat plans and deletes rules of the opposite plan type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using AdvancedCommission.AR.DAC;
using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Descriptor.DataView;
using AdvancedCommission.CW.Processors;
using AdvancedCommission.CW.Repositories.Interfaces;
using AdvancedCommission.CW.Validators.Interfaces;
using PX.Api;
using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Data.Maintenance.GI;
using PX.Objects.CR;
using PX.Objects.SO;
using PX.SM;
using CommissionPlan = AdvancedCommission.CW.DAC.TALMETIACommissionPlan;

namespace AdvancedCommission.CW.Graphs;

/// <summary>
/// The graph is keyed on the plan DAC, so the standard Save, Cancel, Insert, Delete and navigation
/// actions work on the CommissionPlan view; Delete is switched on and off in
/// CommissionsPlanModifications.
/// </summary>
[Serializable]
public class TALMETIACommissionPlanMaint : PXGraph<TALMETIACommissionPlanMaint, CommissionPlan>
{
    /// <summary>
    /// Primary view; its records come from the commissionPlan delegate rather than a plain table
    /// read.
    /// </summary>
    public PXSelect<CommissionPlan> CommissionPlan;

    /// <summary>
    /// Setup record that must exist before the screen can be used, as required by PXCheckCurrent.
    /// </summary>
    [PXHidden]
    [PXCheckCurrent]
    public PXSetup<TALMETIACommissionSetup> Setup;

    /// <summary>
    /// Single unbound row holding the license result; the plan's RowSelected reads IsLicensed from
    /// it on every refresh.
    /// </summary>
    public PXFilter<TALMETIALicense> License;

    public PXSelect<SOOrder> SalesOrder;

    public PXSelect<TALMETIASalesPersonCommissionPlan> SalesPersonCommissionPlans;
    /// <summary>
    /// Generic inquiry results view; its Caption field is made visible by
    /// GIResult_Caption_CacheAttached.
    /// </summary>
    public PXSelect<GIResult> GenericInquiryResult;
    public TALMETIACommissionPlanCopyPaste<CommissionPlan> CopyPaste;
    /// <summary>
    /// All four rule views use the same filter (current plan id and current plan type) and sort by
    /// sortOrder. They differ only in the derived DAC, so each tab keeps its own cache. Which tab
    /// is in use follows the plan's TabVisibilityType.
    /// </summary>
    [PXImport(typeof(TALMETIACommissionRule))]
    public TALMETIACommissionRuleOrderedSelect<
        CommissionPlan,
        TALMETIACommissionRuleFlatRate,
        Where<
            TALMETIACommissionRule.commissionPlanId, Equal<Current<CommissionPlan.commissionPlanId>>,
            And<TALMETIACommissionRule.planType, Equal<Current<CommissionPlan.type>>>>,
        OrderBy<
            Asc<TALMETIACommissionRule.sortOrder>>>
        CommissionRuleFlatRate;

    [PXImport(typeof(TALMETIACommissionRule))]
    public TALMETIACommissionRuleOrderedSelect<
        CommissionPlan,
        TALMETIACommissionRuleFlatInquiry,
        Where<
            TALMETIACommissionRule.commissionPlanId, Equal<Current<CommissionPlan.commissionPlanId>>,
            And<TALMETIACommissionRule.planType, Equal<Current<CommissionPlan.type>>>>,
        OrderBy<
            Asc<TALMETIACommissionRule.sortOrder>>>
        CommissionRuleFlatInquiry;

    [PXImport(typeof(TALMETIACommissionRule))]
    public TALMETIACommissionRuleOrderedSelect<
        CommissionPlan,
        TALMETIACommissionRuleAccumulation,
        Where<
            TALMETIACommissionRule.commissionPlanId, Equal<Current<CommissionPlan.commissionPlanId>>,
            And<TALMETIACommissionRule.planType, Equal<Current<CommissionPlan.type>>>>,
        OrderBy<
            Asc<TALMETIACommissionRule.sortOrder>>>
        CommissionRuleAccumulation;

    [PXImport(typeof(TALMETIACommissionRule))]
    public TALMETIACommissionRuleOrderedSelect<
        CommissionPlan,
        TALMETIACommissionRuleQuotaFlat,
        Where<
            TALMETIACommissionRule.commissionPlanId, Equal<Current<CommissionPlan.commissionPlanId>>,
            And<TALMETIACommissionRule.planType, Equal<Current<CommissionPlan.type>>>>,
        OrderBy<
            Asc<TALMETIACommissionRule.sortOrder>>>
        CommissionRuleQuotaFlat;

    /// <summary>
    /// Base-DAC view over all rules; CleanCommissionRules deletes rules of the opposite plan type
    /// through its cache.
    /// </summary>
    public PXSelect<TALMETIACommissionRule> CommissionRules;

    /// <summary>
    /// Supplies the plan's rules for sort-order numbering and for the type cleanup on save; set by
    /// dependency injection.
    /// </summary>
    [InjectDependency]
    public ICommissionRuleRepository CommissionRuleRepository { private get; set; }

    /// <summary>
    /// Checks a selected generic inquiry and returns an error text, which is null or empty when the
    /// inquiry passes.
    /// </summary>
    [InjectDependency]
    public IInquiryValidator InquiryValidator { private get; set; }

    /// <summary>
    /// Events are raised per DAC type, so each of the four derived rule DACs gets its own
    /// registration of the same five handlers: insert, sort-order default, select, persist and
    /// delete. A fifth rule view would need all five registrations added here.
    /// </summary>
    public TALMETIACommissionPlanMaint()
    {
        RowInserting.AddHandler(typeof(TALMETIACommissionRuleFlatRate),
            (cache, args) => { CommissionRuleRowInsertingHandler(args); });
        RowInserting.AddHandler(typeof(TALMETIACommissionRuleFlatInquiry),
            (cache, args) => { CommissionRuleRowInsertingHandler(args); });
        RowInserting.AddHandler(typeof(TALMETIACommissionRuleAccumulation),
            (cache, args) => { CommissionRuleRowInsertingHandler(args); });
        RowInserting.AddHandler(typeof(TALMETIACommissionRuleQuotaFlat),
            (cache, args) => { CommissionRuleRowInsertingHandler(args); });

        FieldDefaulting.AddHandler(typeof(TALMETIACommissionRuleFlatRate), nameof(TALMETIACommissionRule.sortOrder),
            (cache, args) => CommissionRuleSortOrderFieldDefaultingHandler(args));
        FieldDefaulting.AddHandler(typeof(TALMETIACommissionRuleFlatInquiry), nameof(TALMETIACommissionRule.sortOrder),
            (cache, args) => CommissionRuleSortOrderFieldDefaultingHandler(args));
        FieldDefaulting.AddHandler(typeof(TALMETIACommissionRuleAccumulation), nameof(TALMETIACommissionRule.sortOrder),
            (cache, args) => CommissionRuleSortOrderFieldDefaultingHandler(args));
        FieldDefaulting.AddHandler(typeof(TALMETIACommissionRuleQuotaFlat), nameof(TALMETIACommissionRule.sortOrder),
            (cache, args) => CommissionRuleSortOrderFieldDefaultingHandler(args));

        RowSelected.AddHandler(typeof(TALMETIACommissionRuleFlatRate),
            (cache, args) => { CommissionRuleRowSelectedHandler(args, cache); });
        RowSelected.AddHandler(typeof(TALMETIACommissionRuleFlatInquiry),
            (cache, args) => { CommissionRuleRowSelectedHandler(args, cache); });
        RowSelected.AddHandler(typeof(TALMETIACommissionRuleAccumulation),
            (cache, args) => { CommissionRuleRowSelectedHandler(args, cache); });
        RowSelected.AddHandler(typeof(TALMETIACommissionRuleQuotaFlat),
            (cache, args) => { CommissionRuleRowSelectedHandler(args, cache); });

        RowPersisting.AddHandler(typeof(TALMETIACommissionRuleFlatRate),
            (cache, args) => { CommissionRuleRowPersistingHandler(args); });
        RowPersisting.AddHandler(typeof(TALMETIACommissionRuleFlatInquiry),
            (cache, args) => { CommissionRuleRowPersistingHandler(args); });
        RowPersisting.AddHandler(typeof(TALMETIACommissionRuleAccumulation),
            (cache, args) => { CommissionRuleRowPersistingHandler(args); });
        RowPersisting.AddHandler(typeof(TALMETIACommissionRuleQuotaFlat),
            (cache, args) => { CommissionRuleRowPersistingHandler(args); });

        RowDeleting.AddHandler(typeof(TALMETIACommissionRuleFlatRate),
            (cache, args) => { CommissionRuleRowDeletingHandler(args); });
        RowDeleting.AddHandler(typeof(TALMETIACommissionRuleFlatInquiry),
            (cache, args) => { CommissionRuleRowDeletingHandler(args); });
        RowDeleting.AddHandler(typeof(TALMETIACommissionRuleAccumulation),
            (cache, args) => { CommissionRuleRowDeletingHandler(args); });
        RowDeleting.AddHandler(typeof(TALMETIACommissionRuleQuotaFlat),
            (cache, args) => { CommissionRuleRowDeletingHandler(args); });
    }

    /// <summary>
    /// The ??= operator computes the license only while IsLicensed is still null, so a value
    /// already on the filter row is kept.
    /// </summary>
    protected virtual void _(Events.RowInserting<TALMETIALicense> args)
    {
        if (args.Row is null)
            return;

        args.Row.IsLicensed ??= TALMETIAUtils.IsTheLicenseValid(this);
    }


    /// <summary>
    /// Makes the identity column the key of the flat-rate rule cache, so rows are told apart by
    /// CommissionRuleId; the next three methods do the same for the other rule DACs.
    /// </summary>
    [PXCustomizeBaseAttribute(
        attributeType: typeof(PXDBIdentityAttribute),
        nameof(PXDBIdentityAttribute.IsKey),
        value: true)]
    public virtual void TALMETIACommissionRuleFlatRate_CommissionRuleId_CacheAttached(PXCache cache)
    {
    }

    [PXCustomizeBaseAttribute(
        attributeType: typeof(PXDBIdentityAttribute),
        nameof(PXDBIdentityAttribute.IsKey),
        value: true)]
    public virtual void TALMETIACommissionRuleFlatInquiry_CommissionRuleId_CacheAttached(PXCache cache)
    {
    }

    [PXCustomizeBaseAttribute(
        attributeType: typeof(PXDBIdentityAttribute),
        nameof(PXDBIdentityAttribute.IsKey),
        value: true)]
    public virtual void TALMETIACommissionRuleAccumulation_CommissionRuleId_CacheAttached(PXCache cache)
    {
    }

    [PXCustomizeBaseAttribute(
        attributeType: typeof(PXDBIdentityAttribute),
        nameof(PXDBIdentityAttribute.IsKey),
        value: true)]
    public virtual void TALMETIACommissionRuleQuotaFlat_CommissionRuleId_CacheAttached(PXCache cache)
    {
    }

    /// <summary>
    /// Pairs with the identity-key changes above: once CommissionRuleCd is no longer part of the
    /// key, the identity alone identifies a rule row.
    /// </summary>
    [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute),
        nameof(PXDBStringAttribute.IsKey),
        value: false)]
    public virtual void TALMETIACommissionRuleFlatRate_CommissionRuleCd_CacheAttached(PXCache cache)
    {
        //This DAC needs to be not key for reporting purposes
    }

    [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute),
        nameof(PXDBStringAttribute.IsKey),
        value: false)]
    public virtual void TALMETIACommissionRuleFlatInquiry_CommissionRuleCd_CacheAttached(PXCache cache)
    {
        //This DAC needs to be not key for reporting purposes
    }

    [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute),
        nameof(PXDBStringAttribute.IsKey),
        value: false)]
    public virtual void TALMETIACommissionRuleAccumulation_CommissionRuleCd_CacheAttached(PXCache cache)
    {
        //This DAC needs to be not key for reporting purposes
    }

    [PXCustomizeBaseAttribute(typeof(PXDBStringAttribute),
        nameof(PXDBStringAttribute.IsKey),
        value: false)]
    public virtual void TALMETIACommissionRuleQuotaFlat_CommissionRuleCd_CacheAttached(PXCache cache)
    {
        //This DAC needs to be not key for reporting purposes
    }

    [PXCustomizeBaseAttribute(
        attributeType: typeof(PXUIFieldAttribute),
        nameof(PXUIFieldAttribute.Visible),
        value: true)]
    public virtual void GIResult_Caption_CacheAttached(PXCache cache)
    {
        //This DAC's caption should be visible
    }

    /// <summary>
    /// View delegate matched to the CommissionPlan view by name, so browsing and navigation only
    /// reach the plans that GetAppropriateCommissionPlans returns.
    /// </summary>
    public virtual IEnumerable commissionPlan()
    {
        return GetAppropriateCommissionPlans();
    }

    protected virtual void _(Events.RowSelected<CommissionPlan> args)
    {
        // Reads .Value directly, so the filter row must already carry IsLicensed; its RowInserting
        // handler fills it.
        bool isLicense = License.Current.IsLicensed.Value;

        args.Cache.AllowInsert = isLicense;
        args.Cache.AllowUpdate = isLicense;
        args.Cache.AllowDelete = isLicense;

        // A null exception clears an earlier license error on the plan code. Without a license the
        // error stays, and the method returns before any other setup.
        args.Cache.RaiseExceptionHandling<CommissionPlan.commissionPlanCd>(args.Row, null,
            isLicense
                ? null
                : new PXSetPropertyException(args.Row, "No valid Advance Comission license key was found, please correct."));

        if (!isLicense) return;

        if (args.Row is null) return;

        // Quota plans ("Q") show the target inquiry fields and commission type and hide the flat
        // calculation type; all other types get the reverse. Roll-up is shown only for the
        // change-in-profit flat calculation.
        bool isQuotaPlan = args.Row.Type == "Q";
        PXUIFieldAttribute.SetVisible<CommissionPlan.flatCalculationType>(args.Cache, args.Row, !isQuotaPlan);
        PXUIFieldAttribute.SetVisible<CommissionPlan.targetGi>(args.Cache, args.Row, isQuotaPlan);
        PXUIFieldAttribute.SetVisible<CommissionPlan.targetGiResult>(args.Cache, args.Row, isQuotaPlan);
        PXUIFieldAttribute.SetVisible<CommissionPlan.commissionType>(args.Cache, args.Row, isQuotaPlan);
        PXUIFieldAttribute.SetVisible<CommissionPlan.isRollUpPlan>(args.Cache, args.Row,
            args.Row.FlatCalculationType == TALMETIACommissionPlanFlatCalculationTypeAttribute.ChangeInProfit);

        // Persisting checks are set here, ahead of any save. If the plan's inquiry cannot be
        // found, ValidatePlanInquiry throws and the commission-based locking step after it does
        // not run.
        SetupPersistingCheck(args.Row);

        ValidatePlanInquiry(args.Row);

        CommissionsPlanModifications();
    }

    /// <summary>
    /// Compares only when both dates exist, so an empty start date skips the check. The new end
    /// date is compared by its date part, and an end before the start is reported as a row warning.
    /// </summary>
    protected virtual void _(
        Events.FieldVerifying<CommissionPlan, CommissionPlan.endDate> args)
    {
        CommissionPlan plan = args.Row;
        if (plan is not null && args.NewValue is not null)
        {
            if (plan.StartDate.HasValue)
            {
                DateTime endDate = (DateTime)args.NewValue;
                VerifyEndDate(plan, endDate);
            }
        }
    }

    /// <summary>
    /// Mirror of the end-date check; the new start date is cut to its date part before it is
    /// compared with the stored end date.
    /// </summary>
    protected virtual void _(
        Events.FieldVerifying<CommissionPlan, CommissionPlan.startDate> args)
    {
        CommissionPlan plan = args.Row;
        if (plan is not null && args.NewValue is not null)
        {
            if (plan.EndDate.HasValue)
            {
                DateTime startDate = (DateTime)args.NewValue;
                VerifyStartDate(plan, startDate.Date);
            }
        }
    }

    /// <summary>
    /// Deletes skip every check. On insert or update the date order is checked again, flat plans
    /// lose their target inquiry, and rules of the opposite type are marked deleted in the same
    /// save.
    /// </summary>
    protected virtual void _(Events.RowPersisting<CommissionPlan> args)
    {
        if (args.Operation == PXDBOperation.Delete)
            return;

        CommissionPlan plan = args.Row;
        
        VerifyStartDate(plan, plan.StartDate);
        CleanTargetFieldsIfRequired(plan);
        CleanCommissionRules(plan);
    }

    /// <summary>
    /// Clears every rule cache except the one for the visible tab. Example: "I" keeps
    /// CommissionRuleFlatInquiry and clears the flat-rate, accumulation and quota caches; an
    /// unlisted value clears all four. Because RowSelected runs this, unsaved rows in hidden tabs
    /// are dropped.
    /// </summary>
    private void ClearRulesCaches(CommissionPlan plan)
    {
        List<PXCache> cachesForClearing = new()
        {
            CommissionRuleFlatRate.Cache, CommissionRuleFlatInquiry.Cache, CommissionRuleAccumulation.Cache,
            CommissionRuleQuotaFlat.Cache
        };
        switch (plan.TabVisibilityType)
        {
            case "F":
                cachesForClearing.Remove(CommissionRuleFlatRate.Cache);
                break;
            case "I":
                cachesForClearing.Remove(CommissionRuleFlatInquiry.Cache);
                break;
            case "A":
                cachesForClearing.Remove(CommissionRuleAccumulation.Cache);
                break;
            case "Q":
                cachesForClearing.Remove(CommissionRuleQuotaFlat.Cache);
                break;
        }

        cachesForClearing.ForEach(cache => cache.Clear());
    }

    /// <summary>
    /// Disables every field of one rule row in the given cache.
    /// </summary>
    private void DisabledRules(TALMETIACommissionRule rule, PXCache cache)
    {
        PXUIFieldAttribute.SetEnabled(cache, rule, false);
    }

    /// <summary>
    /// Cancels the deletion when a pending commission of the current plan still refers to this
    /// rule. Pending means not calculated and of the commission type. Example: a rule used by one
    /// pending commission stays; a rule used only by calculated commissions can be deleted.
    /// </summary>
    private void CommissionRuleRowDeletingHandler(PXRowDeletingEventArgs args)
    {
        TALMETIACommissionRule rule = (TALMETIACommissionRule)args.Row;
        List<TALMETIACommission> commissions = GetPlanCommissions(CommissionPlan.Current).ToList();
        
        if (GetNotCalculatedCommissions(commissions)
            .Select(x=>x.CommissionRuleId)
            .ToList()
            .Contains(rule.CommissionRuleId))
        {
            args.Cancel = true;
        }
    }

    /// <summary>
    /// Skips writing a rule whose PlanType differs from the current plan's type, so rules left over
    /// from an earlier type are not saved. Deletes always pass, which lets CleanCommissionRules
    /// remove them. With no current plan, every rule with a non-null PlanType is skipped.
    /// </summary>
    private void CommissionRuleRowPersistingHandler(PXRowPersistingEventArgs args)
    {
        if (((TALMETIACommissionRule)args.Row).PlanType != CommissionPlan.Current?.Type && args.Operation != PXDBOperation.Delete)
        {
            args.Cancel = true;
        }
    }

    /// <summary>
    /// Validates a rule's inquiry only when one is set; errors land on both the rule and the plan.
    /// </summary>
    private void CommissionRuleRowSelectedHandler(PXRowSelectedEventArgs args, PXCache cache)
    {
        TALMETIACommissionRule rule = (TALMETIACommissionRule)args.Row;
        if (rule is not null)
        {
            if (rule.TargetGi is not null)
            {
                ValidateRuleInquiry(cache, rule);
            }
        }
    }

    /// <summary>
    /// A new rule gets the next number after the highest existing sort order for the current plan
    /// and type. Example: orders 1, 2 and 5 give 6; with no rules, Max returns null, which becomes
    /// 0 + 1 = 1.
    /// </summary>
    private void CommissionRuleSortOrderFieldDefaultingHandler(PXFieldDefaultingEventArgs args)
    {
        if (args.Row is null) return;

        int maxSortOrder = GetMaxSortOrderOfTheCommissionRules() ?? 0;
        args.NewValue = maxSortOrder + 1;
    }

    /// <summary>
    /// Stamps the current plan's type on the new rule. The views' planType filter and the
    /// persisting handler both depend on it, and a current plan must exist.
    /// </summary>
    private void CommissionRuleRowInsertingHandler(PXRowInsertingEventArgs args)
    {
        args.Row.SetPropertyValue(nameof(TALMETIACommissionRule.PlanType), CommissionPlan.Current.Type);
    }

    /// <summary>
    /// Super-admins get every plan. Other users get only plans linked to their salespersons or
    /// created by them.
    /// </summary>
    private PXResultset<CommissionPlan> GetAppropriateCommissionPlans()
    {
        IEnumerable<UsersInRoles> usersInRoles =
            AdministrationSecurity.GetUsersInRoles(this, Accessinfo.UserName);

        return AdministrationSecurity.UserHasSuperAdminRights(this, usersInRoles)
            ? SelectFrom<CommissionPlan>.View
                .Select(this)
            : GetUserCommissionPlans();
    }

    private PXResultset<CommissionPlan> GetUserCommissionPlans()
    {
        List<int?> salesPersonIds = AdministrationSecurity.GetEmployeeSalesPersonIds(this, Accessinfo.UserID);
        return GetReferencedCommissionPlans(salesPersonIds, Accessinfo.UserID);
    }

    /// <summary>
    /// Passing a null row turns off the required-value check for the whole cache, for the fields
    /// that the visible tab does not use, so a save does not fail on values left empty there. The
    /// flat ("F") and inquiry ("I") tabs also release the plan's own target inquiry fields. An
    /// unlisted type changes nothing.
    /// </summary>
    private void SetupPersistingCheck(CommissionPlan plan)
    {
        switch (plan.TabVisibilityType)
        {
            case "A":
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.value>(CommissionRuleAccumulation.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(CommissionRuleAccumulation.Cache, null, PXPersistingCheck.Nothing);
                break;
            case "Q":
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGi>(CommissionRuleQuotaFlat.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(CommissionRuleQuotaFlat.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.value>(CommissionRuleQuotaFlat.Cache, null, PXPersistingCheck.Nothing);
                break;
            case "F":
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGi>(CommissionRuleFlatRate.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.targetGiResult>(CommissionRuleFlatRate.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(CommissionRuleFlatRate.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<CommissionPlan.targetGi>(CommissionPlan.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<CommissionPlan.targetGiResult>(CommissionPlan.Cache, null, PXPersistingCheck.Nothing);
                break;
            case "I":
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.value>(CommissionRuleFlatInquiry.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<CommissionPlan.targetGi>(CommissionPlan.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<CommissionPlan.targetGiResult>(CommissionPlan.Cache, null, PXPersistingCheck.Nothing);
                PXDefaultAttribute.SetPersistingCheck<TALMETIACommissionRule.flatValue>(CommissionRuleFlatInquiry.Cache, null, PXPersistingCheck.Nothing);
                break;
        }
    }

    /// <summary>
    /// Max over a nullable selector returns null for an empty sequence; the defaulting handler
    /// turns that into 0.
    /// </summary>
    private int? GetMaxSortOrderOfTheCommissionRules()
    {
        return CommissionRuleRepository.GetCommissionRulesByPlan(this, CommissionPlan.Current)
            .Where(rule => rule.PlanType == CommissionPlan.Current.Type)
            .Max(rule => rule.SortOrder);
    }

    /// <summary>
    /// Lifted comparison: when either date is null the condition is false and no warning is raised.
    /// </summary>
    private void VerifyStartDate(CommissionPlan commissionPlan, DateTime? startDate)
    {
        if (startDate > commissionPlan.EndDate)
        {
            CommissionPlan.Cache.RaiseException<CommissionPlan.startDate>(
                commissionPlan,
                "Planned Start Date for the given Commission Plan should be before the Planned End Date.",
                startDate,
                PXErrorLevel.RowWarning);
        }
    }

    /// <summary>
    /// Compares the date part of the new end date but reports the value as it was entered.
    /// </summary>
    private void VerifyEndDate(CommissionPlan commissionPlan, DateTime date)
    {
        DateTime endDate = date.Date;
        if (endDate < commissionPlan.StartDate)
        {
            CommissionPlan.Cache.RaiseException<CommissionPlan.endDate>(
                commissionPlan,
                "Planned Start Date for the given Commission Plan should be before the Planned End Date.",
                date,
                PXErrorLevel.RowWarning);
        }
    }

    /// <summary>
    /// Removes the plan's rules of the opposite type. Example: a plan of type "F" maps to "Q", so
    /// its quota rules are deleted; type "Q" maps to "F".
    /// </summary>
    private void CleanCommissionRules(CommissionPlan plan)
    {
        string invertedPlanType = GetInvertedPlanType(plan.Type);

        IEnumerable<TALMETIACommissionRule> rules = CommissionRuleRepository.GetCommissionRulesByPlan(this, plan)
            .Where(rule => rule.PlanType == invertedPlanType);

        CommissionRules.Cache.DeleteAll(rules);
    }

    /// <summary>
    /// The roll-up flag comes from the current plan and is false when there is no plan or the flag
    /// is unset. A non-empty message marks both the rule's target inquiry and the plan's flat
    /// calculation type as errors.
    /// </summary>
    private void ValidateRuleInquiry(PXCache cache, TALMETIACommissionRule rule)
    {
        if (rule.TargetGi is not null)
        {
            GIDescription selectedInquiry = GetInquiryDescription(rule.TargetGi);
            bool isRollUpPlan = false;
            if (CommissionPlan.Current is not null)
            {
                isRollUpPlan = CommissionPlan.Current.IsRollUpPlan ?? false;
            }

            string validationResult = InquiryValidator.ValidateRuleInquiry(selectedInquiry, this, isRollUpPlan);
            if (!validationResult.IsNullOrEmpty())
            {
                cache.RaiseException<TALMETIACommissionRule.targetGi>(rule, validationResult, rule.TargetGi, PXErrorLevel.Error);
                CommissionPlan.Cache.RaiseException<CommissionPlan.flatCalculationType>(
                    CommissionPlan.Current,
                    validationResult,
                    null,
                    PXErrorLevel.Error);
            }
        }
    }

    /// <summary>
    /// Same check for the plan's own inquiry, using its roll-up flag; the error is placed on the
    /// plan's targetGi field.
    /// </summary>
    private void ValidatePlanInquiry(CommissionPlan plan)
    {
        if (plan.TargetGi is not null)
        {
            GIDescription selectedInquiry = GetInquiryDescription(plan.TargetGi);
            string validationResult = InquiryValidator.ValidateRuleInquiry(selectedInquiry, this, plan.IsRollUpPlan ?? false);
            if (!validationResult.IsNullOrEmpty())
            {
                CommissionPlan.Cache.RaiseException<CommissionPlan.targetGi>(plan, validationResult, plan.TargetGi, PXErrorLevel.Error);
            }
        }
    }

    /// <summary>
    /// Fields and Delete use different tests. Fields lock while any commission of the plan is
    /// pending, while Delete is allowed only when the plan has no commissions at all. Example: one
    /// calculated commission keeps the fields editable but disables Delete.
    /// </summary>
    private void CommissionsPlanModifications()
    {
        List<TALMETIACommission> commissions = GetPlanCommissions(CommissionPlan.Current).ToList();
        
        bool isEnabledFields = IsEnabledFields(GetNotCalculatedCommissions(commissions).ToList());
        bool isEnabledDelete = IsEnabledDeleteButton(commissions);
        
        SetEnabledDeleteButton(isEnabledDelete);
        SetEnabledFieldsAttribute(isEnabledFields);
        ClearRulesCaches(CommissionPlan.Current);
    }

    private void SetEnabledDeleteButton(bool isEnabled)
    {
        Delete.SetEnabled(isEnabled);
    }

    /// <summary>
    /// Selects commissions and keeps only those carrying the plan's id.
    /// </summary>
    private IEnumerable<TALMETIACommission> GetPlanCommissions(CommissionPlan plan)
    {
        return Select<TALMETIACommission>()
            .Where(commission => commission.CommissionPlanId == plan.CommissionPlanId);
    }

    /// <summary>
    /// A null row applies the enabled state to these plan fields for every row in the cache.
    /// </summary>
    private void SetEnabledFieldsAttribute(bool isEnabled)
    {
        PXUIFieldAttribute.SetEnabled<CommissionPlan.type>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.payoutType>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.frequency>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.commissionType>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.flatCalculationType>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.targetGi>(CommissionPlan.Cache, null, isEnabled);
        PXUIFieldAttribute.SetEnabled<CommissionPlan.targetGiResult>(CommissionPlan.Cache, null, isEnabled);
    }

    /// <summary>
    /// The plan's rules of its own type, materialized into a list.
    /// </summary>
    private IEnumerable<TALMETIACommissionRule> GetCommissionRulesByPlan(CommissionPlan plan)
    {
        return CommissionRuleRepository.GetCommissionRulesByPlan(this, plan)
            .Where(rule => rule.PlanType == plan.Type)
            .ToList();
    }

    /// <summary>
    /// Left join to salesperson assignments. A plan qualifies when one of its assignments uses a
    /// listed salesperson, or when the user created it. Grouping by plan id returns a plan linked
    /// to several salespersons only once.
    /// </summary>
    private PXResultset<CommissionPlan> GetReferencedCommissionPlans(List<int?> salesPersonIds, Guid? userID)
    {
        return SelectFrom<CommissionPlan>
            .LeftJoin<TALMETIASalesPersonCommissionPlan>
            .On<TALMETIASalesPersonCommissionPlan.commissionPlanId.IsEqual<CommissionPlan.commissionPlanId>>
            .Where<
                TALMETIASalesPersonCommissionPlan.salespersonId.IsNotNull.And<
                    TALMETIASalesPersonCommissionPlan.salespersonId.IsIn<@P.AsInt>>
                .Or<CommissionPlan.createdById.IsEqual<@P.AsGuid>>
            >.AggregateTo<GroupBy<CommissionPlan.commissionPlanId>>.Select(this, salesPersonIds.ToArray(), userID);
    }

    /// <summary>
    /// Looks up the generic inquiry definition by design id; a missing one throws, which stops the
    /// calling event.
    /// </summary>
    private static GIDescription GetInquiryDescription(Guid? targetId)
    {
        GIDescription selectedInquiry = PXGenericInqGrph.Def.FirstOrDefault(x => x.DesignID == targetId);
        if (selectedInquiry is null)
        {
            throw new PXException("Inquiry could not be found in the System.");
        }

        return selectedInquiry;
    }

    /// <summary>
    /// Only "Q" maps to "F"; any other value, null included, maps to "Q".
    /// </summary>
    private static string GetInvertedPlanType(string type)
    {
        return "Q" == type
            ? "F"
            : "Q";
    }

    /// <summary>
    /// Runs during RowPersisting, so the cleared target values are written with the plan row.
    /// </summary>
    private static void CleanTargetFieldsIfRequired(CommissionPlan commissionPlan)
    {
        if (commissionPlan.Type == TALMETIACommissionPlanTypeAttribute.Flat)
        {
            commissionPlan.TargetGi = null;
            commissionPlan.TargetGiResult = null;
        }
    }

    /// <summary>
    /// Pending means a status other than calculated together with the commission type.
    /// </summary>
    private IEnumerable<TALMETIACommission> GetNotCalculatedCommissions(
        IEnumerable<TALMETIACommission> commissions)
    {
        return commissions.Where(commission =>
            commission.Status != TALMETIACommissionCalculationStatusAttribute.Calculated &&
            commission.CommissionType.Equals(TALMETIACommissionTypeAttribute.Commission));
    }

    /// <summary>
    /// Plan fields stay editable only when no pending commission exists.
    /// </summary>
    private static bool IsEnabledFields(IEnumerable<TALMETIACommission> notCalculatedCommissions)
    {
        return !notCalculatedCommissions.Any();
    }

    /// <summary>
    /// Delete is enabled only for plans with no commissions of any status or type.
    /// </summary>
    private static bool IsEnabledDeleteButton(IEnumerable<TALMETIACommission> commissions)
    {
        return !commissions.Any();
    }
}
