/*
 * Holds the on-screen criteria and posting options for selecting commission records and sending
 * them either to a payroll batch or to a GL batch. Every field is unbound, so the values live only
 * in the graph's cache for the current session. Three date ranges and the status, plan,
 * salesperson, frequency and payout type fields narrow the selection. The payroll fields and the
 * GL fields describe the target batch. Several defaults come from TALMETIACommissionSetup when the
 * row is created. The ledger default reads the branch, and the post period reads the date and
 * branch, so those inputs should be set first.
 */
using System;

using PX.Data;
using PX.Data.BQL.Fluent;
using PX.Data.EP;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.CS;
using PX.Objects.EP;
using PX.Objects.GL;
using PX.Objects.GL.DAC;
using PX.Objects.PR;

using AdvancedCommission.CW.Descriptor.Attributes;

namespace AdvancedCommission.CW.DAC
{
    [PXCacheName("TALMETIACalculateCommissionFilter")]
    public sealed class TALMETIACalculateCommissionFilter : PXBqlTable, IBqlTable
    {
        #region Fields

        #region StartDateFrom
        /// <summary>
        /// StartDateFrom and StartDateTo form one range, but the UI labels are only "From" and
        /// "To", so the screen layout must show which range they belong to. Nothing here checks
        /// that From is not after To, and either bound may stay null.
        /// </summary>
        [PXDate]
        [PXUIField(DisplayName = "From", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? StartDateFrom { get; set; }

        public abstract class startDateFrom : PX.Data.BQL.BqlDateTime.Field<startDateFrom> { }
        #endregion

        #region StartDateTo

        [PXDate]
        [PXUIField(DisplayName = "To", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? StartDateTo { get; set; }

        public abstract class startDateTo : PX.Data.BQL.BqlDateTime.Field<startDateTo> { }
        #endregion

        #region EndDateFrom

        /// <summary>
        /// The end-date range is built the same way as the start-date range and has the same bare
        /// From/To labels.
        /// </summary>
        [PXDate]
        [PXUIField(DisplayName = "From", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? EndDateFrom { get; set; }

        public abstract class endDateFrom : PX.Data.BQL.BqlDateTime.Field<endDateFrom> { }
        #endregion

        #region EndDateTo

        [PXDate]
        [PXUIField(DisplayName = "To", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? EndDateTo { get; set; }

        public abstract class endDateTo : PX.Data.BQL.BqlDateTime.Field<endDateTo> { }
        #endregion

        #region CommissionDateFrom
        /// <summary>
        /// The commission-date range is also independent, and no ordering check is enforced on it
        /// here.
        /// </summary>
        [PXDate]
        [PXUIField(DisplayName = "From", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? CommissionDateFrom { get; set; }

        public abstract class commissionDateFrom : PX.Data.BQL.BqlDateTime.Field<commissionDateFrom> { }
        #endregion

        #region CommissionDateTo
        [PXDate]
        [PXUIField(DisplayName = "To", Visibility = PXUIVisibility.SelectorVisible)]
        public DateTime? CommissionDateTo { get; set; }

        public abstract class commissionDateTo : PX.Data.BQL.BqlDateTime.Field<commissionDateTo> { }
        #endregion

        #region Status
        /// <summary>
        /// Holds a one-character code, and TALMETIACommissionPlanStatus supplies the allowed values
        /// and their display text.
        /// </summary>
        [TALMETIACommissionPlanStatus]
        [PXString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Status", Visibility = PXUIVisibility.SelectorVisible)]
        public string Status { get; set; }
        public abstract class status : PX.Data.BQL.BqlString.Field<status> { }
        #endregion

        #region CommissionPlanId
        /// <summary>
        /// Keeps the plan's integer ID, while the selector shows and accepts commissionPlanCd
        /// through SubstituteKey, so users never type the numeric key.
        /// </summary>
        [PXInt]
        [PXSelector(typeof(Search<TALMETIACommissionPlan.commissionPlanId>), SubstituteKey = typeof(TALMETIACommissionPlan.commissionPlanCd))]
        [PXUIField(DisplayName = "Plan ID", Visibility = PXUIVisibility.SelectorVisible)]
        public int? CommissionPlanId { get; set; }
        public abstract class commissionPlanId : PX.Data.BQL.BqlInt.Field<commissionPlanId> { }
        #endregion

        #region SalesPersonID
        /// <summary>
        /// PXParent links this row to the SalesPerson whose ID equals the current salesperson
        /// value, and the SalesPerson attribute adds the lookup with the description shown beside
        /// it.
        /// </summary>
        [PXParent(typeof(Select<SalesPerson, Where<SalesPerson.salesPersonID, Equal<Current<salespersonId>>>>))]
        [SalesPerson(DescriptionField = typeof(SalesPerson.descr), DisplayName = "Salesperson ID")]
        public int? SalesPersonId { get; set; }
        public abstract class salespersonId : PX.Data.BQL.BqlInt.Field<salespersonId> { }
        #endregion

        #region Frequency
        /// <summary>
        /// Frequency and PayoutType are one-character codes whose lists come from their TALMETIA
        /// attributes.
        /// </summary>
        [TALMETIACommissionPlanFrequencyType]
        [PXString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Frequency", Visibility = PXUIVisibility.SelectorVisible)]
        public string Frequency { get; set; }
        public abstract class frequency : PX.Data.BQL.BqlString.Field<frequency> { }
        #endregion

        #region PayoutType
        [TALMETIACommissionPlanPayoutType]
        [PXString(1, IsUnicode = true)]
        [PXUIField(DisplayName = "Pay Out Type", Visibility = PXUIVisibility.SelectorVisible)]
        public string PayoutType { get; set; }
        public abstract class payoutType : PX.Data.BQL.BqlString.Field<payoutType> { }
        #endregion

        #region PayrollType
        /// <summary>
        /// Defaults from the setup's defaultPayrollType when the row is inserted.
        /// PersistingCheck.Nothing means an empty value is not rejected. BatchList limits input to
        /// the payroll batch types.
        /// </summary>
        [PXUnboundDefault(typeof(SelectFrom<TALMETIACommissionSetup>.SearchFor<TALMETIACommissionSetup.defaultPayrollType>), PersistingCheck = PXPersistingCheck.Nothing)]
        [PXString(3, IsFixed = true)]
        [PXUIField(DisplayName = "Payroll Type")]
        [PayrollType.BatchList]
        public string PayrollType { get; set; }
        public abstract class payrollType : PX.Data.BQL.BqlString.Field<payrollType> { }
        #endregion

        #region PayGroupID
        /// <summary>
        /// Defaults from the setup's defaultPayGroupID. The selector lists only pay groups that
        /// pass MatchWithPayGroup and shows each group's description.
        /// </summary>
        [PXUnboundDefault(typeof(SelectFrom<TALMETIACommissionSetup>.SearchFor<TALMETIACommissionSetup.defaultPayGroupID>), PersistingCheck = PXPersistingCheck.Nothing)]
        [PXString(15, IsUnicode = true)]
        [PXUIField(DisplayName = "Pay Group")]
        [PXSelector(typeof(SearchFor<PRPayGroup.payGroupID>.
            Where<MatchWithPayGroup<PRPayGroup.payGroupID>>),
            DescriptionField = typeof(PRPayGroup.description))]
        public string PayGroupID { get; set; }

        public abstract class payGroupID : PX.Data.BQL.BqlString.Field<payGroupID> { }
        #endregion

        #region EarningTypeCD
        /// <summary>
        /// Unlike PayrollType and PayGroupID, this field uses PersistingCheck.NullOrBlank and
        /// Required, so a missing code fails when checks run. The input mask upper-cases up to 15
        /// characters. The restrictor rejects inactive earning types, and its message names the
        /// chosen typeCD.
        /// </summary>
        [PXUnboundDefault(typeof(SelectFrom<TALMETIACommissionSetup>.SearchFor<TALMETIACommissionSetup.defaultTypeCD>), PersistingCheck = PXPersistingCheck.NullOrBlank)]
        [PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXUIField(DisplayName = "Code", Required = true)]
        [PXRestrictor(typeof(Where<EPEarningType.isActive, Equal<True>>), "'{0}' Earning Type is not active. Choose another Earning Type.", typeof(EPEarningType.typeCD))]
        [PREarningTypeSelector]
        public string EarningTypeCD { get; set; }
        public abstract class earningTypeCD : PX.Data.BQL.BqlString.Field<earningTypeCD> { }
        #endregion

        #region PayPeriodID
        /// <summary>
        /// PRPayGroupPeriodID is given payGroupID and the three dummy date fields, so the periods
        /// offered depend on the pay group chosen above.
        /// </summary>
        [PRPayGroupPeriodID(typeof(payGroupID), typeof(dummyStartDate), null, typeof(dummyEndDate), typeof(dummyTranDate), false, null, false)]
        [PXUIField(DisplayName = "Pay Period", Visibility = PXUIVisibility.SelectorVisible)]
        public string PayPeriodID { get; set; }
        public abstract class payPeriodID : PX.Data.BQL.BqlString.Field<payPeriodID> { }

        /// <summary>
        /// DummyStartDate, DummyEndDate and DummyTranDate have no PXUIField. They exist only as the
        /// date fields passed to the pay-period attribute.
        /// </summary>
        [PXDate]
        public DateTime? DummyStartDate { get; set; }
        public abstract class dummyStartDate : PX.Data.BQL.BqlDateTime.Field<dummyStartDate> { }

        [PXDate]
        public DateTime? DummyEndDate { get; set; }
        public abstract class dummyEndDate : PX.Data.BQL.BqlDateTime.Field<dummyEndDate> { }

        [PXDate]
        public DateTime? DummyTranDate { get; set; }
        public abstract class dummyTranDate : PX.Data.BQL.BqlDateTime.Field<dummyTranDate> { }
        #endregion

        #region ProcessAction

        /// <summary>
        /// Starts as the newBatch constant of TALMETIAProcessActionAttribute, and
        /// TALMETIAProcessAction supplies the other choices.
        /// </summary>
        [PXUnboundDefault(typeof(TALMETIAProcessActionAttribute.newBatch))]
        [PXString(1, IsFixed = true)]
        [PXUIField(DisplayName = "Action")]
        [TALMETIAProcessAction]
        public string ProcessAction { get; set; }
        public abstract class processAction : PX.Data.BQL.BqlString.Field<processAction> { }
        #endregion

        #region CommissionDate

        /// <summary>
        /// Defaults to the user's business date. It is marked required on the UI as the payroll
        /// transaction date.
        /// </summary>
        [PXDate]
        [PXUIField(DisplayName = "PR Tran Date", Required = true)]
        [PXUnboundDefault(typeof(AccessInfo.businessDate))]
        public DateTime? CommissionDate { get; set; }
        public abstract class commissionDate : PX.Data.BQL.BqlDateTime.Field<commissionDate> { }

        #endregion

        #region PayrollBatchNbr
        /// <summary>
        /// The selector offers only payroll batches whose status is not closed. The string has no
        /// fixed length, so the selector alone limits the values.
        /// </summary>
        [PXString]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Batch ID")]
        [PXSelector(typeof(SearchFor<PRBatch.batchNbr>.Where<PRBatch.status.IsNotEqual<PX.Objects.PR.BatchStatus.closed>>))]
        public string PayrollBatchNbr { get; set; }
        public abstract class payrollBatchNbr : PX.Data.BQL.BqlString.Field<payrollBatchNbr> { }
        #endregion

        #region GLBatchBranchID
        /// <summary>
        /// The Branch attribute supplies the branch lookup. PersistingCheck.Nothing lets the field
        /// stay empty, and the ledger default and restrictor below read it.
        /// </summary>
        [Branch(null, null, true, true, true, PersistingCheck = PXPersistingCheck.Nothing)]
        public int? GLBatchBranchID { get; set; }
        public abstract class glBatchBranchID : PX.Data.BQL.BqlInt.Field<glBatchBranchID> { }
        #endregion

        #region GLBatchLedgerID
        /// <summary>
        /// Defaults to the ledger of the chosen branch. The selector left-joins each ledger to its
        /// organizations and to the chosen branch, drops budget ledgers, and groups by ledger so a
        /// ledger linked to several organizations appears once. The restrictor accepts any
        /// non-budget ledger when no branch is set. For example, with a branch in organization A
        /// and a ledger linked only to organization B, the join leaves Branch.branchID null, and
        /// the "not associated with the branch" message is raised.
        /// </summary>
        [PXInt]
        [PXUnboundDefault(typeof(Search<Branch.ledgerID, Where<Branch.branchID, Equal<Current<glBatchBranchID>>>>), PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Ledger", Visibility = PXUIVisibility.SelectorVisible)]
        [PXSelector(typeof(Search5<Ledger.ledgerID,
            LeftJoin<OrganizationLedgerLink, On<Ledger.ledgerID, Equal<OrganizationLedgerLink.ledgerID>>,
            LeftJoin<Branch, On<Branch.organizationID, Equal<OrganizationLedgerLink.organizationID>,
                And<Branch.branchID, Equal<Current2<glBatchBranchID>>>>>>,
            Where<Ledger.balanceType, NotEqual<LedgerBalanceType.budget>>,
            Aggregate<GroupBy<Ledger.ledgerID>>>),
            SubstituteKey = typeof(Ledger.ledgerCD),
            DescriptionField = typeof(Ledger.descr))]
        [PXRestrictor(typeof(Where<Branch.branchID, Equal<Current2<glBatchBranchID>>, Or<Current2<glBatchBranchID>, IsNull>>),
            "The {0} ledger is not associated with the branch.", typeof(Ledger.ledgerCD))]
        public int? GLBatchLedgerID { get; set; }
        public abstract class glBatchLedgerID : PX.Data.BQL.BqlInt.Field<glBatchLedgerID> { }
        #endregion

        #region GLBatchDateEntered
        /// <summary>
        /// Defaults to the business date and serves as the date source for the post period below.
        /// </summary>
        [PXDate]
        [PXUIField(DisplayName = "Transaction Date", Visibility = PXUIVisibility.SelectorVisible)]
        [PXUnboundDefault(typeof(AccessInfo.businessDate), PersistingCheck = PXPersistingCheck.Nothing)]
        public DateTime? GLBatchDateEntered { get; set; }
        public abstract class glBatchDateEntered : PX.Data.BQL.BqlDateTime.Field<glBatchDateEntered> { }
        #endregion

        #region GLBatchFinPeriodID
        /// <summary>
        /// OpenPeriod derives the financial period from glBatchDateEntered and glBatchBranchID, so
        /// changing either may change this value. IsHeader marks it as a document-level period.
        /// </summary>
        [OpenPeriod(dateFieldType: typeof(glBatchDateEntered), branchSourceType: typeof(glBatchBranchID), IsHeader = true)]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]

        [PXUIField(DisplayName = "Post Period", Visibility = PXUIVisibility.SelectorVisible, Required = true)]
        public string GLBatchFinPeriodID { get; set; }
        public abstract class glBatchFinPeriodID : PX.Data.BQL.BqlString.Field<glBatchFinPeriodID> { }
        #endregion

        #region GLBatchNbr
        /// <summary>
        /// The selector lists GL-module batches that are neither draft nor posted, ordered with the
        /// highest batch numbers first. Filterable lets the user filter that list.
        /// </summary>
        [PXString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
        [PXUnboundDefault(PersistingCheck = PXPersistingCheck.Nothing)]
        [PXUIField(DisplayName = "Batch Number")]
        [PXSelector(typeof(Search<Batch.batchNbr, Where<Batch.module, Equal<BatchModule.moduleGL>, And<Batch.draft, Equal<False>, And<Batch.posted, Equal<False>>>>, OrderBy<Desc<Batch.batchNbr>>>), Filterable = true)]
        [PXFieldDescription]
        public string GLBatchNbr { get; set; }
        public abstract class glBatchNbr : PX.Data.BQL.BqlString.Field<glBatchNbr> { }
        #endregion

        #region GLBatchAccount
        /// <summary>
        /// IsDBField = false keeps the account unbound. Unlike the SearchFor defaults above, this
        /// default reads defaultGLAccount from the current TALMETIACommissionSetup record in the
        /// graph, so it stays empty unless that record is current.
        /// </summary>
        [PX.Objects.GL.Account(DisplayName = "Account", IsDBField = false, Required = true)]
        [PXUnboundDefault(typeof(TALMETIACommissionSetup.defaultGLAccount), PersistingCheck = PXPersistingCheck.Nothing)]
        public int? GLBatchAccount { get; set; }
        public abstract class glBatchAccount : PX.Data.BQL.BqlInt.Field<glBatchAccount> { }
        #endregion

        #region GLBatchSubID
        /// <summary>
        /// The subaccount follows the same pattern, taking defaultGLSubID from the current setup
        /// record. Required applies on the UI, while PersistingCheck.Nothing skips the check on
        /// persist.
        /// </summary>
        [PX.Objects.GL.SubAccount(DisplayName = "Subaccount", IsDBField = false, Required = true)]
        [PXUnboundDefault(typeof(TALMETIACommissionSetup.defaultGLSubID), PersistingCheck = PXPersistingCheck.Nothing)]
        public int? GLBatchSubID { get; set; }
        public abstract class glBatchSubID : PX.Data.BQL.BqlInt.Field<glBatchSubID> { }
        #endregion
        #endregion
    }
}
