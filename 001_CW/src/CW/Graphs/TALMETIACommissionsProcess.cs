/*
 * Moves accrued commissions to ready-for-payment once the period of their plan has passed. The
 * Commissions view lists accrued rows joined to salesperson and vendor. Its delegate limits users
 * who are not superadmins to their own salesperson. Processing runs ProcessCommissions on a fresh
 * graph, which passes each selected row through Perform, updates it in the cache and persists all
 * rows in one call. Draft rows are never moved.
 */
using PX.Common;
using PX.Data;
using PX.Objects.SO;
using System;
using System.Collections.Generic;
using System.Linq;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using AdvancedCommission.CW.Processors;
using AdvancedCommission.Common.Extensions;
using PX.Objects.AR;
using PX.Objects.AP;
using System.Collections;
using PX.Data.BQL.Fluent;
using PX.Data.BQL;
using PX.Objects.IN;

namespace AdvancedCommission.CW.Graphs
{
	public class TALMETIACommissionsProcess : PXGraph<TALMETIACommissionsProcess>
	{
		public PXFilter<TALMETIACalculateCommissionFilter> Filter;

		public PXCancel<TALMETIACalculateCommissionFilter> Cancel;

		[PXFilterable]
		public PXProcessingJoin<TALMETIACommission, LeftJoin<SalesPerson, On<TALMETIACommission.salesPersonId, Equal<SalesPerson.salesPersonID>>, LeftJoin<Vendor, On<AdvancedCommission.AR.CacheExtensions.TALMETIASalesPersonExt.usrTALMETIAVendorId, Equal<Vendor.bAccountID>>>>, Where<TALMETIACommission.status, Equal<TALMETIACommissionCalculationStatusAttribute.accrued>>> Commissions;
		public TALMETIACommissionsProcess()
		{
			Commissions.SetProcessDelegate(ProcessCommissions);
		}

		public virtual IEnumerable commissions()
		{
			// Repeats the Commissions declaration as a command so that a salesperson condition can
			// be appended to it.
			BqlCommand selectComms = new SelectFromBase<TALMETIACommission, TypeArrayOf<IFbqlJoin>.Append<TypeArrayOf<IFbqlJoin>.Append<TypeArrayOf<IFbqlJoin>.Empty, FbqlJoins.Left<SalesPerson>.On<BqlOperand<TALMETIACommission.salesPersonId, IBqlInt>.IsEqual<SalesPerson.salesPersonID>>>, FbqlJoins.Left<Vendor>.On<BqlOperand<AdvancedCommission.AR.CacheExtensions.TALMETIASalesPersonExt.usrTALMETIAVendorId, IBqlInt>.IsEqual<Vendor.bAccountID>>>>.Where<BqlOperand<TALMETIACommission.status, IBqlString>.IsEqual<TALMETIACommissionCalculationStatusAttribute.accrued>>();
			
			var usersInRoles = AdministrationSecurity.GetUsersInRoles(this, this.Accessinfo.UserName);  // get roles for this user

			bool isSuperAdmin = AdministrationSecurity.UserHasSuperAdminRights(this, usersInRoles);

			if (!isSuperAdmin)                        // if not superadmin, get their sales person id and only show that list of comms
			{
				var employee = AdministrationSecurity.GetEmployee(this, this.Accessinfo.UserID);   // find the employee row for this userid
				int? salesPersonId = employee?.SalesPersonID;

				// The condition below reads the salesperson from the filter's Current, so the id
				// is written there first.
				this.Filter.Current.SalesPersonId = salesPersonId;

				selectComms = selectComms.WhereAnd<Where<BqlOperand<TALMETIACommission.salesPersonId, IBqlInt>.IsEqual<BqlField<TALMETIACalculateCommissionFilter.salespersonId, IBqlInt>.FromCurrent>>>();
			}

			var view = new PXView(this, true, selectComms);
			int startRow = PXView.StartRow;
			int totalRows = 0;
			var result = view.Select(PXView.Currents, new object[] { }, PXView.Searches, PXView.SortColumns,
				PXView.Descendings, PXView.Filters, ref startRow, PXView.MaximumRows, ref totalRows);
			// view.Select has already paged the rows using StartRow. Resetting it keeps the
			// framework from applying the offset a second time.
			PXView.StartRow = 0;
			return result;
		}

		/// <summary>
		/// Static and builds its own graph instance, so the processing run keeps no reference to
		/// the screen's graph.
		/// </summary>
		static void ProcessCommissions(List<TALMETIACommission> commissions)
		{
			PXGraph.CreateInstance<TALMETIACommissionsProcess>().CalculateCommissions(commissions);
		}

		void CalculateCommissions(List<TALMETIACommission> commissions)
		{
			commissions.ForEach(PerformCommissionCalculation);
			// A single save after the loop writes every updated row together.
			Persist(); // Save processing results.
		}

		void PerformCommissionCalculation(TALMETIACommission commission)
		{
			commission = Perform(commission);
			Commissions.Update(commission);
		}

		TALMETIACommission Perform(TALMETIACommission commission)
		{
			var commissionPlan = GetCommissionPlan(commission);
			var businessDate = this.Accessinfo.BusinessDate;
			// Without a commission date, a business date or a plan, the status is left unchanged,
			// except in the adjustment case below.
			if (commission.CommissionDate != null && businessDate != null && commissionPlan != null)
			{
				switch (commissionPlan.Frequency)
				{
					case TALMETIACommissionPlanFrequencyTypeAttribute.Monthly:
						{
							// A commission dated in March gives nextMonth 4, so a business date in
							// April or later, or in any later year, marks it ready. Within March
							// it stays accrued. For December, nextMonth is 13, so only the year
							// test can pass.
							int nextMonth = commission.CommissionDate.Value.Month + 1;
							bool monthIsGreater = businessDate.Value.Month >= nextMonth;
							bool yearIsGreater = businessDate.Value.Year > commission.CommissionDate.Value.Year;
							if (monthIsGreater || yearIsGreater)
								return UpdateCommissionStatus(commission);

							break;
						}
					case "Q":
						{
							// Same rule using the GetQuarter value. A commission in quarter 2
							// becomes ready once the business date's quarter is 3 or more, or its
							// year is later.
							int nextQuarter = commission.CommissionDate.Value.GetQuarter() + 1;
							bool quarterIsGreater = businessDate.Value.GetQuarter() >= nextQuarter;
							bool yearIsGreater = businessDate.Value.Year > commission.CommissionDate.Value.Year;
							if (quarterIsGreater || yearIsGreater)
								return UpdateCommissionStatus(commission);

							break;
						}
					case "Y":
						{
							// A commission dated in year N qualifies once the business date falls
							// in year N+1 or later, whatever the month.
							DateTime dateExecPeriod = commission.CommissionDate.Value.AddYears(1);
							if (businessDate.Value.Year >= dateExecPeriod.Year)
								return UpdateCommissionStatus(commission);

							break;
						}
					case "B":
					case TALMETIACommissionPlanFrequencyTypeAttribute.Weekly:
					case TALMETIACommissionPlanFrequencyTypeAttribute.Daily:
						{
							// Adds 15 days for "B", 7 for weekly and 1 for daily. The status moves
							// when that date is on or before the business date, so a daily
							// commission dated the 3rd becomes ready from the 4th.
							DateTime dateCalc = commission.CommissionDate.Value.AddDays(commissionPlan.Frequency == "B" ? 15 : commissionPlan.Frequency == TALMETIACommissionPlanFrequencyTypeAttribute.Weekly ? 7 : 1);

							if (DateTime.Compare(dateCalc, businessDate.Value) <= 0)
								return UpdateCommissionStatus(commission);

							break;
						}
					// Any other frequency code leaves the commission unchanged.
					default: return commission;
				}
			}
			else if (commissionPlan == null && commission.CommissionType == TALMETIACommissionTypeAttribute.Adjustment && commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
			{
				// An adjustment without a plan is made ready right away, unless it is still Draft.
				commission.Status = TALMETIACommissionCalculationStatusAttribute.ReadyForPayment;
			}
			return commission;
		}

		static TALMETIACommission UpdateCommissionStatus(TALMETIACommission commission)
		{
			if (commission.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
				commission.Status = TALMETIACommissionCalculationStatusAttribute.ReadyForPayment;

			return commission;
		}

		/// <summary>
		/// Loads the plans and filters them in memory. Returns null when no plan matches, which
		/// sends Perform to its adjustment branch.
		/// </summary>
		TALMETIACommissionPlan GetCommissionPlan(TALMETIACommission commission) => Select<TALMETIACommissionPlan>()
			.SingleOrDefault(x => x.CommissionPlanId == commission.CommissionPlanId);

		IEnumerable<TALMETIACommission> GetAccruedCommissions() => SelectFrom<TALMETIACommission>
			.Where<TALMETIACommission.status.IsEqual<TALMETIACommissionCalculationStatusAttribute.accrued>>
			.View.Select(this).FirstTableItems;
	}
}
