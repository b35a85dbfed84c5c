/*
 * Defines the stored commission record: one row per calculated or manually entered commission
 * amount for a salesperson. Each row carries links to the commission plan, the AR invoice and
 * invoice line, an AP bill, a payroll batch and a GL batch. It also holds copied invoice-line and
 * sales-order-line figures that the commission was computed from. Most columns are plain persisted
 * snapshots. ClosedFinPeriodId and InvoiceStatus are instead filled by SQL subqueries against
 * ARRegister whenever rows are selected. RelatedSPEmployee is an unbound value resolved from the
 * salesperson. The BQL field classes at the end are what queries, selectors and formulas in this
 * class and elsewhere use to name these columns.
 */
#nullable disable
namespace AdvancedCommission.CW.DAC;

using System;
using System.Collections.Generic;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Constants.InitializableConstants;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Graphs;
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Data.ReferentialIntegrity.Attributes;
using PX.Objects.AP;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.CR;
using PX.Objects.CS;
using PX.Objects.GL;
using PX.Objects.GL.FinPeriods.TableDefinition;
using PX.Objects.EP;
using PX.Objects.IN;
using PX.Objects.PM;
using PX.Objects.PR;
using PX.Objects.SO;
using AR_ARInvoiceType = PX.Objects.AR.ARInvoiceType;
using AR_ARDocStatus = PX.Objects.AR.ARDocStatus;
using AR_Customer = PX.Objects.AR.CustomerAttribute;

/// <summary>
/// PXPrimaryGraph makes links to a commission row open TALMETIACommissionEntry. PXCacheName gives
/// the record its display name in the UI and in messages.
/// </summary>
[Serializable]
[PXCacheName("Commissions")]
[PXPrimaryGraph(typeof(TALMETIACommissionEntry))]
public class TALMETIACommission : PXBqlTable, IBqlTable, IBqlTableSystemDataStorage
{
    /// <summary>
    /// Backing store for ExtPrice; the property only reads and writes this field. Derived classes
    /// can therefore reach the same value either through the property or directly.
    /// </summary>
    protected decimal? ExtPriceProp;

    /// <summary>
    /// Backing store for Margin, read and written only through the Margin property here.
    /// </summary>
    protected decimal? MarginProp;

    /// <summary>
    /// Backing store for TranAmt, read and written only through the TranAmt property here.
    /// </summary>
    protected decimal? TranAmtProp;

    /// <summary>
    /// Backing store for TranCost, read and written only through the TranCost property here.
    /// </summary>
    protected decimal? TranCostProp;

    /// <summary>
    /// Sole primary key, assigned by the database on insert; PK.Find looks rows up by this value,
    /// not by CommissionCd.
    /// </summary>
    [PXDBIdentity(IsKey = true)]
    public virtual int? CommissionId { get; set; }

    /// <summary>
    /// The human-readable number. AutoNumber takes the numbering sequence from
    /// TALMETIACommissionSetup.commissionNumberingId and dates it with the current business date.
    /// The mask upper-cases input and limits it to 15 characters. PXDefault without a value makes
    /// the field required when the row is saved.
    /// </summary>
    [PXDefault, TALMETIACommissionSelector]
    [PXDBString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
    [AutoNumber(typeof(Search<TALMETIACommissionSetup.commissionNumberingId>), typeof(AccessInfo.businessDate))]
    [PXUIField(DisplayName = "Commission ID", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string CommissionCd { get; set; }

    /// <summary>
    /// The selector searches this same table, so only codes of rows whose CommissionType equals the
    /// commission constant can be picked here. No default is set, so the field may stay empty.
    /// </summary>
    [PXDBString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
    [PXSelector(
        typeof(
            Search<
                commissionCd,
                Where<
                    commissionType,
                    Equal<TALMETIACommissionTypeAttribute.commission>>
            >))]
    [PXUIField(DisplayName = "Commission ID", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string RefCommissionCd { get; set; }

    /// <summary>
    /// Stored as the plan's integer ID; SubstituteKey makes the UI show and accept the plan code
    /// instead.
    /// </summary>
    [PXDBInt]
    [PXSelector(
        typeof(Search<TALMETIACommissionPlan.commissionPlanId>),
        SubstituteKey = typeof(TALMETIACommissionPlan.commissionPlanCd))]
    [PXUIField(DisplayName = "Plan ID", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual int? CommissionPlanId { get; set; }

    /// <summary>
    /// Limited to the AR invoice type list; together with InvoiceReferenceNumber it identifies an
    /// ARRegister row for the two subquery fields below.
    /// </summary>
    [PXDBString(3, IsUnicode = true)]
    [AR_ARInvoiceType.List()]
    [PXUIField(DisplayName = "Invoice Document Type", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string InvoiceDocumentType { get; set; }

    /// <summary>
    /// The selector only lists invoices of the current InvoiceDocumentType. The Default formula
    /// re-runs defaulting of this field whenever the type changes. Because no default value is
    /// declared, that clears a reference number chosen for the previous type.
    /// </summary>
    [PXDBString(15, IsUnicode = true)]
    [PXSelector(
        typeof(
            Search<
                ARInvoice.refNbr,
                Where<
                    ARInvoice.docType,
                    Equal<Current<invoiceDocumentType>>>>))]
    [PXUIField(DisplayName = "Invoice Ref. Nbr.", Visibility = PXUIVisibility.SelectorVisible)]
    [PXFormula(typeof(Default<invoiceDocumentType>))]
    public virtual string InvoiceReferenceNumber { get; set; }
    
    /// <summary>
    /// Only the bill reference number is stored; no bill type is kept alongside it.
    /// </summary>
    [PXDBString(15, IsUnicode = true)]
    [PXSelector(typeof(APInvoice.refNbr))]
    [PXUIField(DisplayName = "AP Bill Nbr", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string BillReferenceNumber { get; set; }

    [PXDBInt]
    [PXUIField(DisplayName = "Invoice Line Number", Visible = false)]
    public int? InvoiceLineNumber { get; set; }

    /// <summary>
    /// Base-currency precision decimal labelled as a percentage; this class sets no default or
    /// range for it.
    /// </summary>
    [PXDBBaseCury]
    [PXUIField(DisplayName = "Commission Split %", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual decimal? CommissionSplit { get; set; }

    /// <summary>
    /// May be saved as null, since PersistingCheck.Nothing turns off the required check.
    /// </summary>
    [PXDBInt]
    [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
    [PXUIField(DisplayName = "Commission Rule ID", Visible = false)]
    public virtual int? CommissionRuleId { get; set; }

    /// <summary>
    /// Like CommissionRuleId, hidden and allowed to be null on save.
    /// </summary>
    [PXDBInt]
    [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
    [PXUIField(DisplayName = "Commission Rule ID", Visible = false)]
    public virtual int? CommissionSplitId { get; set; }

    /// <summary>
    /// Required on save. PXParent registers the referenced SalesPerson row as this record's parent
    /// for the framework's parent-child handling. RelatedSPEmployee also resolves its default from
    /// this value.
    /// </summary>
    [PXDefault]
    [PXParent(
        typeof(
            Select<
                SalesPerson,
                Where<
                    SalesPerson.salesPersonID,
                    Equal<Current<salesPersonId>>>>))]
    [SalesPerson(DisplayName = "Salesperson ID", DescriptionField = typeof(SalesPerson.descr))]
    public virtual int? SalesPersonId { get; set; }

    /// <summary>
    /// Defaults to the Calculated status. PersistingCheck.Null rejects only a null value on save,
    /// not an empty string.
    /// </summary>
    [TALMETIACommissionCalculationStatus]
    [PXDefault(
        TALMETIACommissionCalculationStatusAttribute.Calculated,
        PersistingCheck = PXPersistingCheck.Null)]
    [PXDBString(1, IsFixed = true)]
    [PXUIField(DisplayName = "Commission Status", Visibility = PXUIVisibility.SelectorVisible)]
    public string Status { get; set; }

    /// <summary>
    /// Amount actually payable; may be saved as null because no persisting check applies.
    /// </summary>
    [PXDBBaseCury]
    [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
    [PXUIField(DisplayName = "Commission Amount", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual decimal? AmountToPay { get; set; }

    /// <summary>
    /// Base amount the commission is applied to; like AmountToPay, it is not required on save.
    /// </summary>
    [PXDBBaseCury]
    [PXDefault(PersistingCheck = PXPersistingCheck.Nothing)]
    [PXUIField(DisplayName = "Commissionable Amount", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual decimal? FullCommissionAmount { get; set; }

    /// <summary>
    /// New rows take the current business date unless one is supplied.
    /// </summary>
    [PXDBDate]
    [PXDefault(typeof(AccessInfo.businessDate))]
    [PXUIField(DisplayName = "Commission Date", Visibility = PXUIVisibility.SelectorVisible)]
    public DateTime? CommissionDate { get; set; }

    /// <summary>
    /// Unbound and never stored. Each row read from the database starts with false, so any
    /// selection is lost once the cache is reloaded.
    /// </summary>
    [PXBool]
    [PXUnboundDefault(false)]
    [PXUIField(DisplayName = "TALMETIASelected")]
    public bool? Selected { get; set; }

    /// <summary>
    /// Defaults to the commission type; the RefCommissionCd selector filters on this column.
    /// </summary>
    [TALMETIACommissionType]
    [PXDefault(TALMETIACommissionTypeAttribute.Commission, PersistingCheck = PXPersistingCheck.Null)]
    [PXDBString(1, IsFixed = true)]
    [PXUIField(DisplayName = "Commission Type", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string CommissionType { get; set; }

    [PXDBBaseCury]
    [PXUIField(DisplayName = "Threshold", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual decimal? Threshold { get; set; }

    /// <summary>
    /// Defaults to the commission-adjustment reason code. Because PXDefault keeps its standard
    /// check, a blank value is rejected on save.
    /// </summary>
    [PXDBString(20, IsUnicode = true)]
    [PXDefault(ReasonCodeConstants.CommissionAdjustment)]
    [PXUIField(DisplayName = "Reason Code", Visibility = PXUIVisibility.SelectorVisible)]
    [TALMETIACommissionReasonCodeType]
    public virtual string ReasonCode { get; set; }

    /// <summary>
    /// Defaults to the matching description constant, but unlike ReasonCode it may be saved empty.
    /// </summary>
    [PXDBString(60, IsUnicode = true)]
    [PXDefault(
        ReasonCodeConstants.CommissionAdjustmentDescription,
        PersistingCheck = PXPersistingCheck.Nothing)]
    [PXUIField(DisplayName = "Reason Code Description")]
    public virtual string Description { get; set; }

    [PXDBDecimal]
    [PXUIField(DisplayName = "Base Qty.", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    public virtual decimal? BaseQty { get; set; }

    /// <summary>
    /// Branch of the row; the persisting check is turned off, so the branch is optional on save.
    /// </summary>
    [Branch(null, null, true, true, false, PersistingCheck = PXPersistingCheck.Nothing, Visibility = PXUIVisibility.SelectorVisible)]
    public virtual int? BranchId { get; set; }

    /// <summary>
    /// Not stored. PXDBScalar adds a subquery to every select of this table, returning the
    /// ARRegister closed period for the row's invoice type and reference number. The result is null
    /// when no such invoice exists or it has no closed period. Editing it has no effect, since it
    /// is never written back.
    /// </summary>
    [FinPeriodIDFormatting]
    [PXDBScalar(
        typeof(
            Search<
                ARRegister.closedFinPeriodID,
                Where<
                    ARRegister.docType,
                    Equal<invoiceDocumentType>,
                    And<
                        ARRegister.refNbr,
                        Equal<
                            invoiceReferenceNumber>>>>))]
    [PXString(6)]
    [PXUIField(DisplayName = "Invoice Closed Period", Visibility = PXUIVisibility.SelectorVisible, Visible = false, Enabled = false)]
    public virtual string ClosedFinPeriodId { get; set; }

    /// <summary>
    /// Persisted snapshot of the invoice balance; nothing in this class refreshes it from the
    /// invoice.
    /// </summary>
    [PXUIField(DisplayName = "Doc.Bal.", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? DocBal { get; set; }

    /// <summary>
    /// Stored with fixed 4-decimal precision, while the neighbouring amounts use base-currency
    /// precision.
    /// </summary>
    [PXUIField(DisplayName = "Payment Total", Visible = false)]
    [PXDBDecimal(4)]
    public virtual decimal? PaymentTotal { get; set; }

    [PXUIField(DisplayName = "Amount", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? OrigDocAmt { get; set; }

    /// <summary>
    /// BQL field classes for these invoice-derived columns are declared here rather than in the
    /// Field Properties region. Queries and selectors refer to the columns through these names.
    /// </summary>
    public abstract class closedFinPeriodId : BqlString.Field<closedFinPeriodId> { }

    public abstract class docBal : BqlDecimal.Field<docBal> { }

    public abstract class paymentTotal : BqlDecimal.Field<paymentTotal> { }

    public abstract class origDocAmt : BqlDecimal.Field<origDocAmt> { }

    public abstract class lastPaymentDate : BqlDateTime.Field<lastPaymentDate> { }

    /// <summary>
    /// Persisted copy; not recomputed from the invoice's payments here.
    /// </summary>
    [PXUIField(DisplayName = "Last Payment Date", Visible = false)]
    [PXDBDate]
    public virtual DateTime? LastPaymentDate { get; set; }

    [PXUIField(DisplayName = "Cost", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? Cost { get; set; }

    /// <summary>
    /// Customer of the invoice line, shown with the customer account name as its description.
    /// </summary>
    [AR_Customer(DescriptionField = typeof(Customer.acctName))]
    public virtual int? CustomerId { get; set; }

    [PXUIField(DisplayName = "Tran Disc Amt", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? DiscAmt { get; set; }

    /// <summary>
    /// One-character class code copied from the source document; the values are not constrained
    /// here.
    /// </summary>
    [PXUIField(DisplayName = "Invoice Doc Class", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    [PXDBString(1, IsFixed = true)]
    public virtual string DocClass { get; set; }

    [PXUIField(DisplayName = "Date", Visibility = PXUIVisibility.SelectorVisible)]
    [PXDBDate]
    public virtual DateTime? DocDate { get; set; }

    [PXUIField(DisplayName = "Doc Description", Visibility = PXUIVisibility.SelectorVisible)]
    [PXDBString(256, IsUnicode = true)]
    public virtual string DocDesc { get; set; }

    /// <summary>
    /// Three-character document type stored independently of InvoiceDocumentType; nothing here
    /// keeps the two in step.
    /// </summary>
    [PXUIField(DisplayName = "Type", Visibility = PXUIVisibility.SelectorVisible)]
    [PXDBString(3, IsFixed = true)]
    public virtual string DocType { get; set; }

    [PXUIField(DisplayName = "Due Date", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    [PXDBDate]
    public virtual DateTime? DueDate { get; set; }

    /// <summary>
    /// Hidden extended price; the accessors forward to ExtPriceProp with no extra logic.
    /// </summary>
    [PXUIField(DisplayName = "Tran Ext. Price", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? ExtPrice
    {
        get => this.ExtPriceProp;
        set => this.ExtPriceProp = value;
    }

    /// <summary>
    /// Any existing financial period can be chosen; the value is not derived from the dates on the
    /// row.
    /// </summary>
    [PXSelector(typeof(FinPeriod.finPeriodID))]
    [PXDBString(6, IsFixed = true)]
    [PXUIField(DisplayName = "Tran Fin Period ID", Visible = false)]
    public virtual string FinPeriodId { get; set; }

    /// <summary>
    /// The Match on the current user name limits the item lookup to inventory items the user's
    /// restriction groups allow. The lookup shows the item code and description.
    /// </summary>
    [AnyInventory(typeof(Search<InventoryItem.inventoryID, Where<Match<Current<AccessInfo.userName>>>>),
        typeof(InventoryItem.inventoryCD), typeof(InventoryItem.descr), Filterable = true)]
    public virtual int? InventoryId { get; set; }

    /// <summary>
    /// Stored as given; nothing in this class derives Margin from price and cost, or MarginPercent
    /// from Margin.
    /// </summary>
    [PXUIField(DisplayName = "Margin", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? Margin
    {
        get => this.MarginProp;
        set => this.MarginProp = value;
    }

    [PXDBDecimal]
    [PXUIField(DisplayName = "Margin Percent", Visible = false)]
    public virtual decimal? MarginPercent { get; set; }

    /// <summary>
    /// Project of the source line; TaskId's selector depends on it.
    /// </summary>
    [Project(DisplayName = "Tran Project ID")]
    public virtual int? ProjectId { get; set; }

    [PXUIField(DisplayName = "Quantity", Visible = false)]
    [PXDBDecimal]
    public virtual decimal? Qty { get; set; }

    [PXDBBool]
    [PXUIField(DisplayName = "Tran Released", Visibility = PXUIVisibility.SelectorVisible, Visible = false)]
    public virtual bool? Released { get; set; }

    /// <summary>
    /// The lookup is by order number alone across all order types; the line's order type is kept
    /// separately in LineOrderType.
    /// </summary>
    [PXUIField(DisplayName = "Order Nbr.")]
    [PXDBString(15, IsUnicode = true)]
    [PXSelector(typeof(SOOrder.orderNbr))]
    public virtual string SoOrderNbr { get; set; }

    /// <summary>
    /// Not stored. PXDBScalar fills it from ARRegister.status by a subquery when rows are selected.
    /// The Selector formula also copies ARInvoice.status into the cache whenever
    /// InvoiceReferenceNumber changes, so the displayed status follows an edit before the row is
    /// saved. The status list attribute turns the one-character code into a label.
    /// </summary>
    [PXUIField(DisplayName = "Invoice Status", Visibility = PXUIVisibility.SelectorVisible, Enabled = false, Visible = false)]
    [AR_ARDocStatus.List]
    [PXDBScalar(
        typeof(
            Search<
                ARRegister.status,
                Where<
                    ARRegister.docType,
                    Equal<
                        invoiceDocumentType>,
                    And<
                        ARRegister.refNbr,
                        Equal<
                            invoiceReferenceNumber>>>>))]
    [PXString(1, IsFixed = true)]
    [PXFormula(typeof(Selector<invoiceReferenceNumber, ARInvoice.status>))]
    public virtual string InvoiceStatus { get; set; }

    /// <summary>
    /// The task lookup is limited to tasks of the project in projectId.
    /// </summary>
    [ProjectTask(typeof(projectId), DisplayName = "Project Task")]
    public virtual int? TaskId { get; set; }

    [PXUIField(DisplayName = "Tran Tax Amt", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? TaxAmt { get; set; }

    /// <summary>
    /// Hidden line amount; the accessors forward to TranAmtProp.
    /// </summary>
    [PXUIField(DisplayName = "Tran Amt", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? TranAmt
    {
        get => this.TranAmtProp;
        set => this.TranAmtProp = value;
    }

    [PXUIField(DisplayName = "Tran Class", Visible = false)]
    [PXDBString(1, IsFixed = true)]
    public virtual string TranClass { get; set; }

    /// <summary>
    /// Hidden extended cost; the accessors forward to TranCostProp.
    /// </summary>
    [PXUIField(DisplayName = "Ext. Cost", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? TranCost
    {
        get => this.TranCostProp;
        set => this.TranCostProp = value;
    }

    /// <summary>
    /// Labelled Document Date in the UI even though the column is the transaction date.
    /// </summary>
    [PXUIField(DisplayName = "Document Date", Visible = false)]
    [PXDBDate]
    public virtual DateTime? TranDate { get; set; }

    [PXUIField(DisplayName = "Transaction Descr.", Visible = false)]
    [PXDBString(256, IsUnicode = true)]
    public virtual string TranDesc { get; set; }

    /// <summary>
    /// Stored separately from FinPeriodId; both accept any existing financial period.
    /// </summary>
    [PXSelector(typeof(FinPeriod.finPeriodID))]
    [PXDBString(6, IsFixed = true)]
    [PXUIField(DisplayName = "Tran Period ID", Visible = false)]
    public virtual string TranPeriodId { get; set; }

    [PXUIField(DisplayName = "Tran Unit Cost", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? UnitCost { get; set; }

    [PXUIField(DisplayName = "Tran Unit Price", Visible = false)]
    [PXDBBaseCury]
    public virtual decimal? UnitPrice { get; set; }

    /// <summary>
    /// INUnit ties the unit list to inventoryId, so the units offered depend on the item on the
    /// row.
    /// </summary>
    [INUnit(typeof(inventoryId), Visible = false)]
    public virtual string UoM { get; set; }

    /// <summary>
    /// The plan's frequency is stored on the row itself. Nothing in this class keeps it in step
    /// with the plan referenced by CommissionPlanId.
    /// </summary>
    [TALMETIACommissionPlanFrequencyType]
    [PXDBString(1, IsUnicode = true)]
    [PXUIField(DisplayName = "Frequency", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string Frequency { get; set; }

    /// <summary>
    /// Payout type stored on the row; like Frequency, it is not read from the plan here.
    /// </summary>
    [TALMETIACommissionPlanPayoutType]
    [PXDBString(1, IsUnicode = true)]
    [PXUIField(DisplayName = "Pay Out Type", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string PayoutType { get; set; }

    /// <summary>
    /// Plan type stored on the row, using the plan-type list attribute.
    /// </summary>
    [TALMETIACommissionPlanType]
    [PXDBString(1, IsUnicode = true)]
    [PXUIField(DisplayName = "Plan Type", Visibility = PXUIVisibility.SelectorVisible)]
    public virtual string Type { get; set; }

    /// <summary>
    /// Defaults to zero, and the check is off, so a row saves even if the value is cleared.
    /// </summary>
    [PXDBDecimal]
    [PXUIField(DisplayName = "Actual Cost")]
    [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
    public decimal? ActualCost { get; set; }

    /// <summary>
    /// CacheGlobal keeps the order-type list in the shared global cache instead of re-reading it
    /// for each lookup.
    /// </summary>
    [PXDBString(2, IsFixed = true)]
    [PXUIField(DisplayName = "Order Type")]
    [PXSelector(typeof(Search<SOOrderType.orderType>), CacheGlobal = true)]
    public virtual string LineOrderType { get; set; }

    /// <summary>
    /// Order number of the sales-order line, looked up by number only; LineOrderType holds the
    /// type.
    /// </summary>
    [PXDBString(15, IsUnicode = true)]
    [PXUIField(DisplayName = "SO Order Nbr.")]
    [PXSelector(typeof(SOOrder.orderNbr))]
    public virtual string LineOrderNbr { get; set; }

    [PXDBInt]
    [PXUIField(DisplayName = "Line Nbr.")]
    public virtual int? LineNbr { get; set; }

    [AnyInventory(DisplayName = "SO Inventory ID", Filterable = true)]
    public virtual int? LineInventoryId { get; set; }

    /// <summary>
    /// The Where&lt;True, Equal&lt;True&gt;&gt; condition filters nothing, so the lookup lists
    /// every business account, not only customers.
    /// </summary>
    [AR_Customer(
        typeof(Search<
            BAccountR.bAccountID,
            Where<True, Equal<True>>>),
        DisplayName = "SO Customer",
        Visibility = PXUIVisibility.SelectorVisible,
        DescriptionField = typeof(Customer.acctName),
        Filterable = true)]
    public virtual int? LineCustomerId { get; set; }

    /// <summary>
    /// Required = false only affects the UI; no default or persisting check is set either.
    /// </summary>
    [PXUIField(DisplayName = "SO Date", Visibility = PXUIVisibility.SelectorVisible, Required = false)]
    [PXDBDate]
    public virtual DateTime? LineOrderDate { get; set; }

    [PXUIField(DisplayName = "Pay Date", Visibility = PXUIVisibility.SelectorVisible)]
    [PXDBDate]
    public DateTime? PayDate { get; set; }

    [PXUIField(DisplayName = "Net Sales Amt")]
    [PXDBBaseCury]
    public virtual decimal? NetSalesAmt { get; set; }

    [PXUIField(DisplayName = "Line Comm %")]
    [PXDBDecimal]
    public virtual decimal? LineCommPercent { get; set; }

    /// <summary>
    /// The batch lookup is restricted by MatchWithPayGroup on each batch's pay group. DisplayMode
    /// shows the batch number itself.
    /// </summary>
    [PXUIField(DisplayName = "Payroll Batch ID", Visibility = PXUIVisibility.SelectorVisible)]
    [PXDBString(15, IsUnicode = true)]
    [PXSelector(
        typeof(
            SearchFor<
                PRBatch.batchNbr>.Where<
                    MatchWithPayGroup<
                PRBatch.payGroupID>>),
        SelectorMode = PXSelectorMode.DisplayMode)]
    public string PayrollBatchNbr { get; set; }
    
    /// <summary>
    /// Plain integer with no selector or UI attribute; it is stored but not shown.
    /// </summary>
    [PXDBInt]
    public virtual int? PayrollEarningDetailID { get; set; }

    /// <summary>
    /// Not stored. PXUnboundDefault reads the employee linked to the salesperson on the row through
    /// the usrTALMETIAEmployeeID field of the SalesPerson extension. That lookup yields null when
    /// the salesperson has no linked employee. The dimension selector shows the employee's account
    /// code and name.
    /// </summary>
    [PXInt]
    [PXDimensionSelector("EMPLOYEE",
        typeof(SelectFrom<EPEmployee>.SearchFor<EPEmployee.bAccountID>), typeof(EPEmployee.acctCD),
    DescriptionField = typeof(EPEmployee.acctName))]
    [PXUnboundDefault(typeof(
        SelectFrom<SalesPerson>.Where<
                SalesPerson.salesPersonID.IsEqual<
                    TALMETIACommission.salesPersonId.FromCurrent>>.SearchFor<
            TALMETIASalesPersonExt.usrTALMETIAEmployeeID>))]
    [PXUIField(DisplayName = "Employee linked to SP", Visibility = PXUIVisibility.SelectorVisible)]
    public int? RelatedSPEmployee { get; set; }
    
    /// <summary>
    /// Read-only in the UI. The lookup lists only batches whose module is GL.
    /// </summary>
    [PXDBString(15, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
    [PXUIField(DisplayName = "GL Batch Number", Enabled = false, Visibility = PXUIVisibility.SelectorVisible)]
    [PXSelector(
        typeof(
            SearchFor<
                Batch.batchNbr>.Where<
                    Batch.module.IsEqual<BatchModule.moduleGL>>),
        SelectorMode = PXSelectorMode.DisplayMode)]
    public string GLBatchNbr { get; set; }

    /// <summary>
    /// Read-only in the UI; paired with GLBatchNbr to point at one GL transaction line.
    /// </summary>
    [PXDBInt]
    [PXUIField(DisplayName = "GL Tran Line Nbr.", Visibility = PXUIVisibility.Visible, Enabled = false)]
    public int? GLTranLineNbr { get; set; }
    
    #region Audit Fields

    /// <summary>
    /// Row version used by the framework's concurrency check: a save fails if the row changed since
    /// it was read.
    /// </summary>
    [PXDBTimestamp]
    public virtual byte[] Tstamp { get; set; }

    /// <summary>
    /// Standard audit columns filled by the framework on insert and update; none of them is set by
    /// code in this class.
    /// </summary>
    [PXDBCreatedByID]
    public virtual Guid? CreatedById { get; set; }

    [PXDBCreatedByScreenID]
    public virtual string CreatedByScreenId { get; set; }

    [PXDBCreatedDateTime]
    public virtual DateTime? CreatedDateTime { get; set; }

    [PXDBLastModifiedByID(Visibility = PXUIVisibility.Invisible)]
    public virtual Guid? LastModifiedById { get; set; }

    [PXDBLastModifiedByScreenID]
    public virtual string LastModifiedByScreenId { get; set; }

    [PXDBLastModifiedDateTime]
    public virtual DateTime? LastModifiedDateTime { get; set; }

    /// <summary>
    /// Links notes and attached files to the row.
    /// </summary>
    [PXNote]
    public virtual Guid? NoteId { get; set; }

    #endregion

    #region Keys
    /// <summary>
    /// Primary key declaration over commissionId alone; references to this record elsewhere resolve
    /// through it.
    /// </summary>
    public class PK : PrimaryKeyOf<TALMETIACommission>.By<commissionId>
    {
        /// <summary>
        /// Returns the row with the given ID through the framework's key lookup, or null when none
        /// exists.
        /// </summary>
        public static TALMETIACommission Find(PXGraph graph, int? commissionId)
        {
            return FindBy(graph, commissionId);
        }
    }

    #endregion

    #region Field Properties
    /// <summary>
    /// BQL field classes follow, one per property. Queries, selectors and formulas name the columns
    /// through these types rather than through the properties.
    /// </summary>
    public abstract class commissionId : BqlInt.Field<commissionId>
    {
    }

    public abstract class commissionCd : BqlString.Field<commissionCd>
    {
    }

    public abstract class refCommissionCd : BqlString.Field<refCommissionCd>
    {
    }

    public abstract class commissionPlanId : BqlInt.Field<commissionPlanId>
    {
    }

    public abstract class invoiceDocumentType : BqlString.Field<invoiceDocumentType>
    {
    }

    public abstract class invoiceReferenceNumber : BqlString.Field<invoiceReferenceNumber>
    {
    }
    public abstract class billReferenceNumber : BqlString.Field<billReferenceNumber>
    {
    }

    public abstract class invoiceLineNumber : BqlInt.Field<invoiceLineNumber>
    {
    }

    public abstract class commissionSplit : BqlDecimal.Field<commissionSplit>
    {
    }

    public abstract class commissionRuleId : BqlInt.Field<commissionRuleId>
    {
    }

    public abstract class commissionSplitId : BqlInt.Field<commissionSplitId>
    {
    }

    public abstract class salesPersonId : BqlInt.Field<salesPersonId>
    {
    }

    public abstract class status : BqlString.Field<status>
    {
    }

    public abstract class amountToPay : BqlDecimal.Field<amountToPay>
    {
    }

    public abstract class fullCommissionAmount : BqlDecimal.Field<fullCommissionAmount>
    {
    }

    public abstract class commissionDate : BqlDateTime.Field<commissionDate>
    {
    }

    public abstract class selected : BqlBool.Field<selected>
    {
    }

    public abstract class commissionType : BqlString.Field<commissionType>
    {
    }

    public abstract class threshold : BqlDecimal.Field<threshold>
    {
    }

    public abstract class reasonCode : BqlString.Field<reasonCode>
    {
    }

    public abstract class description : BqlString.Field<description>
    {
    }

    public abstract class baseQty : BqlDecimal.Field<baseQty>
    {
    }

    public abstract class branchId : BqlInt.Field<branchId>
    {
    }

    public abstract class cost : BqlDecimal.Field<cost>
    {
    }

    public abstract class customerId : BqlInt.Field<customerId>
    {
    }

    public abstract class discAmt : BqlDecimal.Field<discAmt>
    {
    }

    public abstract class docClass : BqlString.Field<docClass>
    {
    }

    public abstract class docDate : BqlDateTime.Field<docDate>
    {
    }

    public abstract class docDesc : BqlString.Field<docDesc>
    {
    }

    public abstract class docType : BqlString.Field<docType>
    {
    }

    public abstract class dueDate : BqlDateTime.Field<dueDate>
    {
    }

    public abstract class extPrice : BqlDecimal.Field<extPrice>
    {
    }

    public abstract class finPeriodId : BqlString.Field<finPeriodId>
    {
    }

    public abstract class inventoryId : BqlInt.Field<inventoryId>
    {
    }

    public abstract class margin : BqlDecimal.Field<margin>
    {
    }

    public abstract class marginPercent : BqlDecimal.Field<marginPercent>
    {
    }

    public abstract class projectId : BqlInt.Field<projectId>
    {
    }

    public abstract class qty : BqlDecimal.Field<qty>
    {
    }

    public abstract class released : BqlBool.Field<released>
    {
    }

    public abstract class sOOrderNbr : BqlString.Field<sOOrderNbr>
    {
    }
    public abstract class invoiceStatus : BqlString.Field<invoiceStatus>
    {
    }

    public abstract class taskId : BqlInt.Field<taskId>
    {
    }

    public abstract class taxAmt : BqlDecimal.Field<taxAmt>
    {
    }

    public abstract class tranAmt : BqlDecimal.Field<tranAmt>
    {
    }

    public abstract class tranClass : BqlString.Field<tranClass>
    {
    }

    public abstract class tranCost : BqlDecimal.Field<tranCost>
    {
    }

    public abstract class tranDate : BqlDateTime.Field<tranDate>
    {
    }

    public abstract class tranDesc : BqlString.Field<tranDesc>
    {
    }

    public abstract class tranPeriodId : BqlString.Field<tranPeriodId>
    {
    }

    public abstract class unitCost : BqlDecimal.Field<unitCost>
    {
    }

    public abstract class unitPrice : BqlDecimal.Field<unitPrice>
    {
    }

    public abstract class uoM : BqlString.Field<uoM>
    {
    }

    public abstract class frequency : BqlString.Field<frequency>
    {
    }

    public abstract class payoutType : BqlString.Field<payoutType>
    {
    }

    public abstract class type : BqlString.Field<type>
    {
    }

    public abstract class actualCost : BqlDecimal.Field<actualCost>
    {
    }

    public abstract class lineOrderType : BqlString.Field<lineOrderType>
    {
    }

    public abstract class lineOrderNbr : BqlString.Field<lineOrderNbr>
    {
    }

    public abstract class lineNbr : BqlInt.Field<lineNbr>
    {
    }

    public abstract class lineInventoryId : BqlInt.Field<lineInventoryId>
    {
    }

    public abstract class lineCustomerId : BqlInt.Field<lineCustomerId>
    {
    }

    public abstract class lineOrderDate : BqlDateTime.Field<lineOrderDate>
    {
    }

    public abstract class payDate : BqlDateTime.Field<payDate>
    {
    }

    public abstract class netSalesAmt : BqlDecimal.Field<netSalesAmt>
    {
    }

    public abstract class lineCommPercent : BqlDecimal.Field<lineCommPercent>
    {
    }

    public abstract class payrollBatchNbr : BqlString.Field<payrollBatchNbr>
    {
    }

    public abstract class payrollEarningDetailID : BqlInt.Field<payrollEarningDetailID>
    {
    }

    public abstract class relatedSPEmployee : BqlInt.Field<relatedSPEmployee>
    {
    }
	
    /// <summary>
    /// BQL name of the GLBatchNbr column; glTranLineNbr below completes the GL transaction link.
    /// </summary>
    public abstract class glBatchNbr : BqlString.Field<glBatchNbr>
    {
    }

    public abstract class glTranLineNbr : BqlInt.Field<glTranLineNbr>
    {
    }
    #region Audit Fields

    /// <summary>
    /// BQL field classes for the timestamp, audit and note columns.
    /// </summary>
    public abstract class tstamp : BqlByteArray.Field<tstamp>
    {
    }

    public abstract class createdById : BqlGuid.Field<createdById>
    {
    }

    public abstract class createdByScreenId : BqlString.Field<createdByScreenId>
    {
    }

    public abstract class createdDateTime : BqlDateTime.Field<createdDateTime>
    {
    }

    public abstract class lastModifiedById : BqlGuid.Field<lastModifiedById>
    {
    }

    public abstract class lastModifiedByScreenId : BqlString.Field<lastModifiedByScreenId>
    {
    }

    public abstract class lastModifiedDateTime : BqlDateTime.Field<lastModifiedDateTime>
    {
    }

    public abstract class noteId : BqlGuid.Field<noteId>
    {
    }
    #endregion
    #endregion
}
