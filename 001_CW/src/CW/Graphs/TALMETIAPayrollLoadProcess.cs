/*
 * Loads the selected commissions into a payroll batch, either a new batch or an existing one. The
 * constructor restricts the list to three statuses and registers a processing delegate. That
 * delegate checks the filter, creates or selects the PRBatch, and hands off to
 * UploadCommissionsToPRBatch. The upload sums commissions per salesperson, project and task into
 * earning lines, saves the batch, then marks the commissions paid and posts draws in one
 * transaction. FilterCommission narrows the list to unbatched commissions matching the filter, and
 * the RowSelected handlers show fields and flag missing values according to the chosen process
 * action.
 */
#nullable disable

using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.PR.CacheExtensions;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.PR;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.CW.Graphs
{
  public class TALMETIAPayrollLoadProcess : TALMETIABaseCommissionsProcess
  {
    /// <summary>
    /// Separator appended after the main message and after each inner message in
    /// GetFullErrorMessage, so its result always ends with a space.
    /// </summary>
    private const string BLANK = " ";

    /// <summary>
    /// Commission preferences; IsPRIntegrationEnabled reads its EnablePayrollIntegration flag,
    /// which gates both the commission query and the filter warnings.
    /// </summary>
    public PXSetup<TALMETIACommissionSetup> TALMETIASetup;

    /// <summary>
    /// Button that opens the salesperson of the current commission row; its handler is
    /// GotoSalesPerson.
    /// </summary>
    public PXAction<TALMETIACalculateCommissionFilter> goToSalesPerson;

    /// <summary>
    /// Refuses to build the graph without a valid license before any view or delegate is set up.
    /// </summary>
    public TALMETIAPayrollLoadProcess()
    {
      if (!TALMETIAUtils.IsTheLicenseValid(this))
        throw new PXException("No valid Advance Comission license key was found, please correct.");

      // Paid, the status UploadCommissionsToPRBatch assigns, is not among these statuses.
      this.FilterByThisCommissionStatus = new List<string>() { TALMETIACommissionCalculationStatusAttribute.Approved, TALMETIACommissionCalculationStatusAttribute.Accrued, TALMETIACommissionCalculationStatusAttribute.ReadyForPayment };

      // The list overload receives all selected commissions at once, so one call loads them all
      // into the same payroll batch.
      this.Commissions.SetProcessDelegate(delegate (List<TALMETIACommission> commissions)
      {
        // A new batch needs every field used to create the PRBatch and its earning lines; an
        // existing batch is only checked for its number.
        if (this.Filter.Current?.ProcessAction == TALMETIAProcessActionAttribute.NewBatch)
        {
          if (this.Filter.Current?.PayGroupID == null
            || this.Filter.Current?.PayrollType == null
            || this.Filter.Current?.EarningTypeCD == null
            || this.Filter.Current?.PayPeriodID == null
            || this.Filter.Current?.CommissionDate == null)
            throw new PXException("Please provide all required payroll fields for processing.");
        }
        else if(this.Filter.Current?.PayrollBatchNbr == null)
          throw new PXException("Please provide all required payroll fields for processing.");

        // Separate graphs hold the batch and the draw postings, so nothing in them is written
        // until their own save calls in UploadCommissionsToPRBatch.
        var graphPRPayBatchEntry = PXGraph.CreateInstance<PRPayBatchEntry>();
        var graphPostDraw = PXGraph.CreateInstance<TALMETIACommissionPostDraws>();

        // A new batch is only inserted into the cache here and is saved later by Save.Press in
        // UploadCommissionsToPRBatch; otherwise the batch is selected by the filter's
        // PayrollBatchNbr.
        if (this.Filter.Current?.ProcessAction == TALMETIAProcessActionAttribute.NewBatch)
          GeneratePRBatchDocument(graphPRPayBatchEntry, this.Filter.Current);
        else
          graphPRPayBatchEntry.Document.Current = PXSelectBase<PRBatch, PXViewOf<PRBatch>.BasedOn<SelectFromBase<PRBatch, TypeArrayOf<IFbqlJoin>.Empty>.Where<BqlOperand<PRBatch.batchNbr, IBqlString>.IsEqual<Current<TALMETIACalculateCommissionFilter.payrollBatchNbr>>>>.Config>.SelectSingleBound(this, new object[1]
          {
            this.Filter.Current?.PayrollBatchNbr
          });

        this.UploadCommissionsToPRBatch(commissions, graphPRPayBatchEntry, graphPostDraw);
      });
    }

    #region Actions

    /// <summary>
    /// Searches SalesPersonMaint for the salesperson of the highlighted commission and opens it in
    /// a new window; if no row is found, nothing happens.
    /// </summary>
    [PXButton(Tooltip = "Open SalesPerson")]
    [PXUIField(DisplayName = "Open SalesPerson")]
    public virtual void GotoSalesPerson()
    {
      var graph = PXGraph.CreateInstance<SalesPersonMaint>();
      var currentSalesperson = Commissions.Current;
      graph.Salesperson.Current = graph.Salesperson.Search<SalesPerson.salesPersonID>(currentSalesperson?.SalesPersonId);
      if (graph.Salesperson.Current != null)
        throw new PXRedirectRequiredException(graph, true, "SalesPerson");
    }

    #endregion

    #region Events

    /// <summary>
    /// Shows pay type, group, period and commission date only for a new batch, and the batch number
    /// only for an existing one. It also flags the visible required fields that are empty. For
    /// example, with an existing batch and no batch number, payrollBatchNbr gets the error while
    /// payrollType is hidden and its error cleared.
    /// </summary>
    protected virtual void _(Events.RowSelected<TALMETIACalculateCommissionFilter> args)
    {
      if (args.Row is null)
        return;

      var isPayrollEnabled = IsPRIntegrationEnabled();

      // A null exception clears the warning once integration is enabled again.
      args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.processAction>(args.Row, null, isPayrollEnabled ? null : new PXSetPropertyException(args.Row, "Payroll integration is not enabled on the Commissions Preferences, please enable it if you want to use this screen."));

      var isProcessNew = args.Row.ProcessAction == TALMETIAProcessActionAttribute.NewBatch;

      PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.payrollType>(args.Cache, isProcessNew);
      PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.payGroupID>(args.Cache, isProcessNew);
      PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.payPeriodID>(args.Cache, isProcessNew);

      PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.payrollType>(args.Cache, args.Row, isProcessNew);
      PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.payGroupID>(args.Cache, args.Row, isProcessNew);
      PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.payPeriodID>(args.Cache, args.Row, isProcessNew);
      PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.commissionDate>(args.Cache, args.Row, isProcessNew);

      PXUIFieldAttribute.SetRequired<TALMETIACalculateCommissionFilter.payrollBatchNbr>(args.Cache, !isProcessNew);
      PXUIFieldAttribute.SetVisible<TALMETIACalculateCommissionFilter.payrollBatchNbr>(args.Cache, args.Row, !isProcessNew);

      if (isPayrollEnabled)
      {
        // One exception instance is shared by every empty field below.
        var exception = new PXSetPropertyException(args.Row, "Please provide a value for processing.");

        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.payrollType>(args.Row, args.Row.PayrollType, isProcessNew && (args.Row.PayrollType == null) ? exception : null);
        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.payGroupID>(args.Row, args.Row.PayGroupID, isProcessNew && (args.Row.PayGroupID == null) ? exception : null);
        // Earning type and commission date are flagged in both modes, because every earning line
        // takes its type and date from the filter.
        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.earningTypeCD>(args.Row, args.Row.EarningTypeCD, (args.Row.EarningTypeCD == null) ? exception : null);
        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.payPeriodID>(args.Row, args.Row.PayPeriodID, isProcessNew && (args.Row.PayPeriodID == null) ? exception : null);
        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.commissionDate>(args.Row, args.Row.CommissionDate, (args.Row.CommissionDate is null) ? exception : null);

        args.Cache.RaiseExceptionHandling<TALMETIACalculateCommissionFilter.payrollBatchNbr>(args.Row, args.Row.PayrollBatchNbr, (!isProcessNew && args.Row.PayrollBatchNbr == null) ? exception : null);
      }
    }

    /// <summary>
    /// Puts a row-level error on commissions whose RelatedSPEmployee is empty.
    /// </summary>
    protected virtual void _(Events.RowSelected<TALMETIACommission> args)
    {
      if (args.Row is null)
        return;

      args.Cache.RaiseExceptionHandling<TALMETIACommission.relatedSPEmployee>(args.Row, args.Row.RelatedSPEmployee, args.Row.RelatedSPEmployee == null ? new PXSetPropertyException(args.Row, "There is no employee linked to the SalesPerson.", PXErrorLevel.RowError) : null);
    }

    #endregion

    /// <summary>
    /// Adds a condition only for filter fields that have a value, each compared with the current
    /// filter row.
    /// </summary>
    protected override BqlCommand FilterCommission(
      TALMETIACalculateCommissionFilter filter,
      BqlCommand bqlCommand)
    {
      var command = bqlCommand;

      // The always-false condition True = False yields an empty list, so nothing can be selected
      // while integration is off.
      if (!IsPRIntegrationEnabled())
        return command.WhereAnd<Where<BqlOperand<True, IBqlBool>.IsEqual<False>>>();

      if (filter.CommissionPlanId.HasValue)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.commissionPlanId, IBqlInt>.IsEqual<TALMETIACalculateCommissionFilter.commissionPlanId.FromCurrent>>>();

      if (filter.CommissionDateFrom.HasValue)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.commissionDate, IBqlDateTime>.IsGreaterEqual<TALMETIACalculateCommissionFilter.commissionDateFrom.FromCurrent>>>();

      if (filter.CommissionDateTo.HasValue)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.commissionDate, IBqlDateTime>.IsLessEqual<TALMETIACalculateCommissionFilter.commissionDateTo.FromCurrent>>>();

      if (filter.Frequency != null)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.frequency, IBqlString>.IsEqual<TALMETIACalculateCommissionFilter.frequency.FromCurrent>>>();

      if (filter.PayoutType != null)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.payoutType, IBqlString>.IsEqual<TALMETIACalculateCommissionFilter.payoutType.FromCurrent>>>();

      if (filter.SalesPersonId.HasValue)
        command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.salesPersonId, IBqlInt>.IsEqual<TALMETIACalculateCommissionFilter.salespersonId.FromCurrent>>>();

      // Commissions that already carry a batch number are excluded, so a loaded commission no
      // longer appears on this list.
      command = command.WhereAnd<Where<BqlOperand<TALMETIACommission.payrollBatchNbr, IBqlString>.IsNull>>();
      return command;
    }

    /// <summary>
    /// Builds one earning line per group in the batch graph's cache and saves the batch. It then
    /// matches the saved lines back to the commissions to mark them paid. Failures are mapped to
    /// messages by the type of the failing row.
    /// </summary>
    private void UploadCommissionsToPRBatch(List<TALMETIACommission> commissions, PRPayBatchEntry graphPRPayBatchEntry, TALMETIACommissionPostDraws graphPostDraw)
    {
      // One query loads the salesperson rows for all selected commissions; GetSPLinkedEmployee
      // then resolves each group's employee from this list.
      var relatedEmployeeList = GetRelatedSalesPersonList(commissions, graphPRPayBatchEntry);
      var insertedEarningList = new List<EarningDetailCommission>();

      int? graphEmployeeId;
      decimal? sumAmountToPay;
      // Amounts 100, -30 and 50 with the same salesperson, project and task make one line of 120;
      // a group summing to -10 gets no line, while a zero sum still gets one.
      foreach (var group in commissions.GroupBy(x => new { x.SalesPersonId, x.ProjectId, x.TaskId }))
      {
        sumAmountToPay = group.Sum(x => x.AmountToPay);
        if (sumAmountToPay < 0)
          continue;

        // Null when the salesperson has no linked employee; AddPayrollBatchEmployeeIfNotExists
        // then adds nothing and the line keeps a null EmployeeID.
        graphEmployeeId = GetSPLinkedEmployee(group.Key.SalesPersonId, relatedEmployeeList);

        var insertedEarningRow = new PREarningDetail
        {
          EmployeeID = graphEmployeeId,
          TypeCD = this.Filter.Current.EarningTypeCD,
          Date = this.Filter.Current.CommissionDate,
          Amount = sumAmountToPay,
          ProjectID = group.Key.ProjectId,
          ProjectTaskID = group.Key.TaskId,
        };

        AddPayrollBatchEmployeeIfNotExists(graphEmployeeId, graphPRPayBatchEntry);

        insertedEarningRow = graphPRPayBatchEntry.EarningDetails.Insert(insertedEarningRow);

        // Stores the group's first commission ID on the line; after saving, this ID is how the
        // loop below finds the group again.
        var insertedEarningExt = graphPRPayBatchEntry.EarningDetails.Cache.GetExtension<CWACPREarningDetailExt>(insertedEarningRow);
        if (insertedEarningExt is not null)
          insertedEarningExt.UsrTALMETIACommissionID = group.First().CommissionId;

        // Update registers the extension field change so it is saved with the line.
        graphPRPayBatchEntry.EarningDetails.Update(insertedEarningRow);
      }

      try
      {
        // The batch save, commission updates, draw postings and commission persist share this
        // scope; an exception before Complete rolls all of them back.
        using (PXTransactionScope transactionScope = new PXTransactionScope())
        {
          graphPRPayBatchEntry.Save.Press();

          // Reselects every earning line of the batch, so lines already in an existing batch are
          // also read; only lines carrying a commission ID are used.
          var prEarnings = graphPRPayBatchEntry.EarningDetails.Select().RowCast<PREarningDetail>().ToList();

          foreach (var earningRow in prEarnings)
          {
            var earningExt = graphPRPayBatchEntry.EarningDetails.Cache.GetExtension<CWACPREarningDetailExt>(earningRow);
            if (earningExt is not null && earningExt.UsrTALMETIACommissionID is int)
            {
              insertedEarningList.Add(new EarningDetailCommission { CommissionId = earningExt.UsrTALMETIACommissionID, EarningRecordID = earningRow.RecordID });
              var comm = commissions.FirstOrDefault(row => row.CommissionId == earningExt.UsrTALMETIACommissionID);
              // The null checks skip commissions already assigned in this loop, so each is linked
              // to one earning line. If the stored ID is not among this call's commissions, comm
              // is null and nothing matches.
              foreach (var commission in commissions.Where(x => comm != null && x.SalesPersonId == comm.SalesPersonId && x.ProjectId == comm.ProjectId && x.TaskId == comm.TaskId && x.PayrollBatchNbr == null && x.PayrollEarningDetailID == null).ToList())
              {
                insertedEarningList.Add(new EarningDetailCommission { CommissionId = commission.CommissionId, EarningRecordID = earningRow.RecordID });
                commission.PayrollEarningDetailID = earningRow.RecordID;
                commission.PayrollBatchNbr = earningRow.BatchNbr;
                commission.Status = TALMETIACommissionCalculationStatusAttribute.Paid;
                // Pay date is the server's local time when processing runs.
                commission.PayDate = DateTime.Now;
                this.Commissions.Update(commission);

                // Draw commissions are also posted through the draw graph; clearing it first stops
                // cached rows from a previous draw from carrying over.
                if (commission.CommissionType == TALMETIACommissionTypeAttribute.Draw)
                {
                  graphPostDraw.Clear(PXClearOption.PreserveTimeStamp);
                  graphPostDraw.PostDraw(commission);
                  graphPostDraw.Actions.PressSave();
                }
              }
            }
          }

          // Writes only the commission updates made above, inside the same transaction.
          this.Commissions.Cache.Persist(PXDBOperation.Update);
          transactionScope.Complete();
        }
      }
      catch (PXOuterException ex)
      {
        if (ex.Row is PRBatchEmployee)
        {
          PXTrace.WriteError(GetFullErrorMessage(ex.Message, ex.InnerMessages));
          throw new PXException("There was an error inserting an Employee into Batch.  Review the trace for more details");
        }

        if (ex.Row is PRBatch)
        {
          PXTrace.WriteError(GetFullErrorMessage(ex.Message, ex.InnerMessages));
          throw new PXException("There was an error inserting the batch document. Review the trace for more details");
        }

        if (ex.Row is PREarningDetail earningDetailRow)
        {
          var earningDetailCommission = insertedEarningList.FirstOrDefault(row => row.EarningRecordID == earningDetailRow.RecordID);
          if (earningDetailCommission is not null)
          {
            var commission = commissions.FirstOrDefault(row => row.CommissionId == earningDetailCommission.CommissionId);

            if (commission is not null)
              PXProcessing<TALMETIACommission>.SetError(commissions.IndexOf(commission), "There was an error inserting the commission in the batch document. Review the trace for more details");
          }

          PXTrace.WriteError(GetFullErrorMessage(ex.Message, ex.InnerMessages));
          throw new PXException("There was an error inserting the commission in the batch document. Review the trace for more details");
        }

        throw;
      }
      catch (Exception ex)
      {
        throw ex;
      }

      // After success, each commission with no entry in insertedEarningList gets a warning, such
      // as the members of a group whose sum was negative.
      foreach (var c in commissions)
      {
        var earningDetailCommission = insertedEarningList.FirstOrDefault(r => r.CommissionId == c.CommissionId);
        if (earningDetailCommission is null || earningDetailCommission.CommissionId is null)
        {
          var message = "Transaction skipped due to net negative commission total.";
          PXProcessing<TALMETIACommission>.SetWarning(commissions.IndexOf(c), message);
        }
      }
    }

    /// <summary>
    /// Adds the employee to the batch's employee list once; a null ID or an employee already
    /// present leaves the list unchanged.
    /// </summary>
    private void AddPayrollBatchEmployeeIfNotExists(int? employeeID, PRPayBatchEntry graphPRPayBatchEntry)
    {
      if (employeeID is null)
        return;

      if (graphPRPayBatchEntry.Transactions.Search<PRBatchEmployee.employeeID>(employeeID).TopFirst != null)
        return;

      var insertRow = new PRBatchEmployeeExt
      {
        EmployeeID = employeeID,

      };

      graphPRPayBatchEntry.Transactions.Insert(insertRow);
    }

    #region Supporting Functions

    /// <summary>
    /// Joins the message and inner messages with spaces: "Error" with ["A", "B"] gives "Error A B
    /// ".
    /// </summary>
    private string GetFullErrorMessage(string message, string[] innerMessages)
    {
      var ret = message + BLANK;
      foreach (var innerMessage in innerMessages)
        ret += innerMessage + BLANK;

      return ret;
    }

    /// <summary>
    /// Returns null when the salesperson is not in the list or its extension has no employee.
    /// </summary>
    private int? GetSPLinkedEmployee(int? salespersonId, List<SalesPerson> salespersonEmployeeList)
    {
      var graphEmployeeId = default(int?);
      var row = salespersonEmployeeList.FirstOrDefault(row => row.SalesPersonID == salespersonId);
      if (row != null)
        graphEmployeeId = PXCache<SalesPerson>.GetExtension<TALMETIASalesPersonExt>(row)?.UsrTALMETIAEmployeeID;

      return graphEmployeeId;
    }

    /// <summary>
    /// Duplicate IDs are removed before the IN query; IDs 5, 5 and 7 query for 5 and 7.
    /// </summary>
    private List<SalesPerson> GetRelatedSalesPersonList(List<TALMETIACommission> commissions, PXGraph graph)
    {
      var commissionsSPIDList = new List<int?>();
      commissions.ForEach(row => commissionsSPIDList.Add(row.SalesPersonId));
      commissionsSPIDList = commissionsSPIDList.Distinct().ToList();

      return SelectFromBase<SalesPerson, TypeArrayOf<IFbqlJoin>.Empty>.Where<BqlOperand<SalesPerson.salesPersonID, IBqlInt>.IsIn<@P.AsInt>>.View.Select(graph, commissionsSPIDList.ToArray()).RowCast<SalesPerson>().ToList();
    }

    /// <summary>
    /// Inserts a batch with defaults and changes a copy, so Update receives both old and new
    /// values. It then sets the filter's type, group and period. The batch is saved later, in
    /// UploadCommissionsToPRBatch.
    /// </summary>
    private PRBatch GeneratePRBatchDocument(PRPayBatchEntry graphPRPayBatchEntry, TALMETIACalculateCommissionFilter filter)
    {
      PRBatch newPrBatch = graphPRPayBatchEntry.Document.Insert();
      newPrBatch = (PRBatch)graphPRPayBatchEntry.Document.Cache.CreateCopy(newPrBatch);

      newPrBatch.PayrollType = filter.PayrollType;
      newPrBatch.PayGroupID = filter.PayGroupID;
      newPrBatch.PayPeriodID = filter.PayPeriodID;
      newPrBatch.DocDesc = "Auto generated by the Advanced Commissions module";

      return graphPRPayBatchEntry.Document.Update(newPrBatch);
    }

    private bool IsPRIntegrationEnabled()
    {
      // A null flag counts as disabled.
      return TALMETIASetup.Current.EnablePayrollIntegration == true;
    }

    #endregion

    /// <summary>
    /// Pairs a commission ID with an earning line RecordID. The pairs map a failing line back to
    /// its commission and reveal commissions that got no line.
    /// </summary>
    private class EarningDetailCommission
    {
      public int? CommissionId { get; set; }
      public int? EarningRecordID { get; set; }
    }
  }
}
