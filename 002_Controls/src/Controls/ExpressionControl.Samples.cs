using PX.Web.UI;

namespace ObleTra.Controls
{
    public partial class ExpressionControl
    {
        // Sample field settings in the Table.Field.Caption form; kept apart so they do not redefine the control's properties.
        public class Samples
        {
        public readonly string Parameters = 
            "PXDATECALC1.FromDate,PXDATECALC1.Days,PXDATECALC1.ToDate,PXDATECALC1.Format,PXDATECALC1.Config,PXDATECALC1.Operation,PXDATECALC1.FirstDate,PXDATECALC1.SecondDate,PXDATECALC1.Level,PXDATECALC1.FirstLevel,PXDATECALC1.SecondLevel,PXDATECALC2.FromDate,PXDATECALC2.Days,PXDATECALC2.ToDate,PXDATECALC2.Format,PXDATECALC2.Config,PXDATECALC2.Operation,PXDATECALC2.FirstDate,PXDATECALC2.SecondDate,PXDATECALC2.Level,PXDATECALC2.FirstLevel,PXDATECALC2.SecondLevel";

        public string InventoryItemFields { get; } = "InventoryItem.SalesAcctID.SalesAccount,InventoryItem.COGSAcctID.COGSAccount,InventoryItem.SalesSubID.SalesAccountSubaccount,InventoryItem.COGSSubID.COGSAccountSubaccount,InventoryItem.InventoryAcctID.ReservedForOrderItemsAccount,InventoryItem.InventorySubID.ReservedForOrderItemsAccountSubaccount";

        public string CustomerFields { get; } = "Customer.RefNbr.ContactName,Customer.RefNbr.Salutation";

        public string SalesOrderFields { get; } =
                "SalesOrder.CuryDiscTot.GroupDiscountTotal,SalesOrder.CuryDiscTot.DocumentDiscountTotal,SalesOrder.ScheduleDate.ScheduleDate,SalesOrder.ScheduleDate.ScheduleDateCreate";

        public string SalesOrderLineFields { get; } =
                "SalesOrderLine.CuryExtPrice.ExtendedAmount,SalesOrderLine.CuryExtCost.ExtendedCost,SalesOrderLine.CuryDiscAmt.GroupDiscountAmount,SalesOrderLine.CuryDiscAmt.DocumentDiscountAmount,SalesOrderLine.InventoryID.CategoryDescription,SalesOrderLine.Discount.GroupDiscountRate,SalesOrderLine.Discount.GroupDiscountRateAbsolute,SalesOrderLine.Discount.DocumentDiscountRate,SalesOrderLine.Discount.DocumentDiscountRateAbsolute,SalesOrderLine.OrderDate.OrderDateCreate,SalesOrderLine.ScheduleDate.ScheduleDateCreate";

        public string ItemClassFields { get; } = "INItemClass.CurySalesPrice.CurySalesPriceL4Desc,INItemClass.CurySalesPrice.CurySalesPriceL5Desc";

        public string InvoiceFields { get; } = "Invoice.DocDate.DateCreate,Invoice.DocDate.InvoiceDate,Invoice.DocDate.PostPeriod,Invoice.DueDate.InvoiceDue";

        public string InvoiceLineFields { get; } =
                "InvoiceLine.InventoryID.ItemDescription,InvoiceLine.CuryTranAmt.ExtendedAmount,InvoiceLine.AccountID.SalesAccount";

        public string ContractFields { get; } =
                "Contract.RefNbr.BillingCustomerOrHP,Contract.StartDate.CompletionDate,Contract.StatusSD.ContractFullStatus";

        public string ContractItemFields { get; } = "ContractItem.RefNbr.ContractCompleted,ContractItem.Declined.ProductStartDate";

        public string ContractDetailFields { get; } =
                "ContractDetail.AccountID.RevenueAccount,ContractDetail.AccountID.CostOfRevenueAccount,ContractDetail.AccountID.DefferalAccountReversing,ContractDetail.AccountID.RecognitionAccountReversing,ContractDetail.AccountID.UpfrontClosingAccount,ContractDetail.OrigAccountID.OriginalCostAccount,ContractDetail.OrigAccountID.OriginalRevenueAccount,ContractDetail.OrigAccountID.RevenueExchangeGainLossAccount,ContractDetail.SubID.RevenueSubaccount,ContractDetail.SubID.CostOfRevenueSubaccount,ContractDetail.SubID.DefferalSubaccountReversing,ContractDetail.SubID.RecognitionSubaccountReversing,ContractDetail.SubID.UpfrontClosingSubaccount,ContractDetail.OrigSubID.OriginalCostSubaccount,ContractDetail.OrigSubID.OriginalRevenueSubaccount,ContractDetail.OrigSubID.RevenueExchangeGainLossSubaccount";

        public string RecurringItemFields { get; } =
                "RecurringItem.IsActive.Total,RecurringItem.IsActive.UnitPriceOverride,RecurringItem.IsActive.Description";

        public string ProjectFields { get; } =
                "Project.StartDate.StartDate,Project.CompanyID.ContactID,Project.CompanyID.ContactIDOverride,Project.CompanyID.Permissions";

        public string ProjectTaskFields { get; } =
                "ProjectTask.StartDate.StartDate,ProjectTask.SubID.RevenueID,ProjectTask.SubID.RetainageReceivableID,ProjectTask.SubID.AccountingID,ProjectTask.SubID.ProjectID,ProjectTask.SubID.CompanyID";
        }
    }
}
