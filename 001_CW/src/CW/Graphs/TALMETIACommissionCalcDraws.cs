/*
 * Builds a processing screen that lists salespersons with a positive draw balance or minimum draw
 * amount, and keeps one draw commission row up to date for each selected one. The data delegate
 * builds each row in memory from the salesperson extension fields and that salesperson's
 * ready-for-payment commissions, splitting their amounts into draw and non-draw totals.
 * ProcessDraws repeats the same queries and the same CalcDrawAmt call in a new graph. It inserts
 * or updates the draw commission only when the computed amount differs from the draw amount
 * already ready to pay. Changes for all selected salespersons are persisted by a single save at
 * the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.CM;
using PX.Objects.CS;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.Common.Utils;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;

namespace AdvancedCommission.CW.Graphs
{
    public class TALMETIACommissionCalcDraws : PXGraph<TALMETIACommissionCalcDraws>
    {
        public PXCancel<TALMETIADrawSummary> Cancel;
        public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
        [PXFilterable]
        [PXVirtualDAC]
        public SelectFrom<TALMETIADrawSummary>.ProcessingView CWACSPDrawSummary;
        /// <summary>
        /// ProcessDraws inserts and updates draw commission rows through this view's cache.
        /// </summary>
        public SelectFrom<TALMETIACommission>.View commission;
        public SelectFrom<TALMETIACommissionDraw>.View commissionDraw;

        public TALMETIACommissionCalcDraws()
        {
            // These checks run for every instance, including the one ProcessDraws creates, so
            // processing also throws if the license or the draw setting fails at that point.
            if (!TALMETIAUtils.IsTheLicenseValid(this))
            {
                throw new PXException("No valid Advance Comission license key was found, please correct.");
            }

            // A missing setting is treated as disabled.
            if (!TALMETIASetup.Current.EnableDraws.GetValueOrDefault(false))
            {
                throw new PXException("Draws are not enabled on the Preferences Screen.");
            }

            this.CWACSPDrawSummary.SetProcessDelegate(ProcessDraws);
        }

        /// <summary>
        /// One unbound row per salesperson; SalesPersonId is the only key, and the delegate yields
        /// each salesperson once.
        /// </summary>
        [PXHidden]
        public class TALMETIADrawSummary : PXBqlTable, IBqlTable
        {
            #region Selected
            public abstract class selected : PX.Data.BQL.BqlBool.Field<selected> { }
            [PXBool()]
            [PXUnboundDefault(false)]
            [PXUIField(DisplayName = "TALMETIASelected")]
            public bool? Selected { get; set; }
            #endregion
            #region SalesPersonId
            public abstract class salesPersonId : PX.Data.BQL.BqlInt.Field<salesPersonId> { }
            [SalesPerson(IsKey = true, DescriptionField = typeof(SalesPerson.descr), DisplayName = "Salesperson ID")]
            [PXDefault()]
            public virtual int? SalesPersonId { get; set; }
            
            #endregion
            #region MinDrawAmt
            public abstract class minDrawAmt : PX.Data.BQL.BqlDecimal.Field<minDrawAmt> { }
            [PXDBBaseCury]
            [PXUIField(DisplayName = "Min Draw Amount")]
            [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
            public decimal? MinDrawAmt
            {
                get;
                set;
            }
            #endregion
            #region MaxDrawPmt
            public abstract class maxDrawPmt : PX.Data.BQL.BqlDecimal.Field<maxDrawPmt> { }
            [PXDBBaseCury]
            [PXUIField(DisplayName = "Max Draw Pmt")]
            public decimal? MaxDrawPmt
            {
                get;
                set;
            }
            #endregion
            #region IsAdvance
            public abstract class isAdvance : PX.Data.BQL.BqlBool.Field<isAdvance> { }
            [PXDBBool]
            [PXUIField(DisplayName = "Is Advance")]
            [PXDefault(false, PersistingCheck = PXPersistingCheck.Nothing)]
            public bool? IsAdvance
            {
                get;
                set;
            }
            #endregion
            #region DrawBalance
            public abstract class drawBalance : PX.Data.BQL.BqlDecimal.Field<drawBalance> { }
            [PXDBBaseCury]
            [PXUIField(DisplayName = "Draw Balance", Enabled = false)]
            [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
            public decimal? DrawBalance
            {
                get;
                set;
            }
            #endregion
            #region CommissionTotal
            public abstract class commissionTotal : PX.Data.BQL.BqlDecimal.Field<commissionTotal> { }
            [PXDBBaseCury]
            [PXUIField(DisplayName = "Total Commission Ready For Pymt", Enabled = false)]
            [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
            public decimal? CommissionTotal
            {
                get;
                set;
            }
            #endregion
            #region DrawCalc
            /// <summary>
            /// Result of CalcDrawAmt. It is positive when non-draw commissions fall below the
            /// minimum, and zero or negative otherwise.
            /// </summary>
            public abstract class drawCalc : PX.Data.BQL.BqlDecimal.Field<drawCalc> { }
            [PXDBBaseCury]
            [PXUIField(DisplayName = "Draw Calc Amt", Enabled = false)]
            [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
            public decimal? DrawCalc
            {
                get;
                set;
            }
            #endregion
            #region DrawReadyToPay
            /// <summary>
            /// Sum of existing ready-for-payment draw commissions; processing acts only when this
            /// differs from the recomputed draw amount.
            /// </summary>
            public abstract class drawReadyToPay : PX.Data.BQL.BqlDecimal.Field<drawReadyToPay> { }

            [PXDBBaseCury]
            [PXUIField(DisplayName = "Draw Amt Ready to Pay", Enabled = false)]
            [PXDefault(TypeCode.Decimal, "0.0", PersistingCheck = PXPersistingCheck.Nothing)]
            public decimal? DrawReadyToPay
            {
                get;
                set;
            }

            #endregion           
        }

        #region Actions
        #region UserDefinedFunctions

        protected virtual IEnumerable cWACSPDrawSummary()
        {
            // With all three flags false, the platform applies the screen's filters, sorting and
            // paging itself to the full list this delegate returns.
            PXDelegateResult result = new PXDelegateResult();

            result.IsResultFiltered = false;
            result.IsResultTruncated = false;
            result.IsResultSorted = false;

            // Salespersons whose draw balance and minimum draw amount are both zero or lower get
            // no row at all.
            foreach (SalesPerson salesp in
                SelectFrom<SalesPerson>.Where<TALMETIASalesPersonExt.usrTALMETIADrawBalance.IsGreater<decimal0>
                        .Or<TALMETIASalesPersonExt.usrTALMETIAMinDrawAmt.IsGreater<decimal0>>>.View.Select(this))
            {
                TALMETIASalesPersonExt salespExt = salesp.GetExtension<TALMETIASalesPersonExt>();

                List<TALMETIACommission> commissions = PXSelect<TALMETIACommission,
                    Where<TALMETIACommission.salesPersonId, Equal<Required<TALMETIACommission.salesPersonId>>,
                    And<TALMETIACommission.status, Equal<TALMETIACommissionCalculationStatusAttribute.readyForPayment>>>>
                    .Select(this, salesp.SalesPersonID).RowCast<TALMETIACommission>().ToList();

                // Sum skips null amounts and yields 0 when nothing matches, so a salesperson with
                // no ready-for-payment commissions gets totals of 0, not null.
                decimal? drawReadyToPay = commissions.Where(z => z.CommissionType == TALMETIACommissionTypeAttribute.Draw)
                    .Sum(x => x.AmountToPay);

                decimal? commissionTotal = commissions.Where(z => z.CommissionType != TALMETIACommissionTypeAttribute.Draw)
                    .Sum(x => x.AmountToPay);

                // The maximum payment is passed only when the salesperson has it enabled; null
                // makes CalcDrawAmt skip the cap.
                TALMETIADrawSummary drawSummary = new TALMETIADrawSummary
                {
                    SalesPersonId = salesp.SalesPersonID,
                    MinDrawAmt = salespExt.UsrTALMETIAMinDrawAmt,
                    MaxDrawPmt = salespExt.UsrTALMETIAMaxDrawPmt,
                    IsAdvance = salespExt.UsrTALMETIAIsAdvance,
                    DrawBalance = salespExt.UsrTALMETIADrawBalance,
                    DrawCalc = CalcDrawAmt(commissionTotal, salespExt.UsrTALMETIAMinDrawAmt, salespExt.UsrTALMETIADrawBalance,
                        salespExt.UsrTALMETIAEnableMaxDrawPmt != true ? null : salespExt.UsrTALMETIAMaxDrawPmt),
                    CommissionTotal = commissionTotal,
                    DrawReadyToPay = drawReadyToPay,
                };

                result.Add(drawSummary);
            }
            return result;

        }

        /// <summary>
        /// Works on a new graph instance and recomputes every amount from the database instead of
        /// using the values shown in the selected rows.
        /// </summary>
        private static void ProcessDraws(List<TALMETIADrawSummary> drawSummaries)
        {
            TALMETIACommissionCalcDraws graph = CreateInstance<TALMETIACommissionCalcDraws>();
          
            foreach (TALMETIADrawSummary drawSummary in drawSummaries)
            {
                SalesPerson record = SelectFrom<SalesPerson>
                    .Where<SalesPerson.salesPersonID.IsEqual<P.AsInt>>.View.Select(graph, drawSummary.SalesPersonId);
                TALMETIASalesPersonExt salespExt = record.GetExtension<TALMETIASalesPersonExt>();

                List<TALMETIACommission> commissions = PXSelect<TALMETIACommission,
                    Where<TALMETIACommission.salesPersonId, Equal<Required<TALMETIACommission.salesPersonId>>,
                    And<TALMETIACommission.status, Equal<TALMETIACommissionCalculationStatusAttribute.readyForPayment>>>>
                    .Select(graph, record.SalesPersonID).RowCast<TALMETIACommission>().ToList();

                decimal? drawReadyToPay = commissions.Where(z => z.CommissionType == TALMETIACommissionTypeAttribute.Draw)
                    .Sum(x => x.AmountToPay);

                decimal? commissionTotal = commissions.Where(z => z.CommissionType != TALMETIACommissionTypeAttribute.Draw)
                    .Sum(x => x.AmountToPay);

                decimal? calcAmtUpdate = graph.CalcDrawAmt(commissionTotal, salespExt.UsrTALMETIAMinDrawAmt, salespExt.UsrTALMETIADrawBalance,
                        salespExt.UsrTALMETIAEnableMaxDrawPmt != true ? null : salespExt.UsrTALMETIAMaxDrawPmt);

                // An unchanged amount leaves the salesperson untouched, so a rerun does not
                // rewrite the date or description. Example: commissions 300 and minimum 500
                // compute 200; an existing draw of 200 means no update.
                if (calcAmtUpdate != drawReadyToPay)
                {
                    // Only the first ready-for-payment draw row found is reused; any further draw
                    // rows keep their amounts.
                    TALMETIACommission rowCommission =
                         commissions.Where(z => z.CommissionType == TALMETIACommissionTypeAttribute.Draw).FirstOrDefault();

                    if (rowCommission == null)
                    {
                        rowCommission = new TALMETIACommission();
                        // Insert returns the cached row with defaults applied; its fields are set
                        // next and committed through the Update call below.
                        rowCommission = graph.commission.Cache.Insert(rowCommission) as TALMETIACommission;
                    }

                    rowCommission.SalesPersonId = record.SalesPersonID;
                    rowCommission.Status = TALMETIACommissionCalculationStatusAttribute.ReadyForPayment;
                    rowCommission.AmountToPay = calcAmtUpdate;
                    // Keeps the non-draw commission total that the draw amount was computed from.
                    rowCommission.FullCommissionAmount = commissionTotal;
                    rowCommission.CommissionDate = DateTime.Today;
                    rowCommission.CommissionType = TALMETIACommissionTypeAttribute.Draw;
                    rowCommission.Description = salespExt.UsrTALMETIAIsAdvance == true ? "Commission Draw (Advance)" : "Commission Draw";
                    graph.commission.Cache.Update(rowCommission);
                }
            }
            // Saves once after the loop, so the changes for every selected salesperson are
            // persisted together.
            graph.Actions.PressSave();
        }


       
        /// <summary>
        /// Calculates the amount taking in account min draw amt, draw balance, max draw payment, commission total.
        /// </summary>
        public decimal? CalcDrawAmt(decimal? commAmt, decimal? minDrawAmt, decimal? drawBal, decimal? maxDrawPmt)
        {
            // The result is negated on the excess branch, so its sign tells a shortfall from an
            // excess.
            int sign = -1;
            // Shortfall branch: the gap is returned as a positive amount, and the maximum payment
            // cap is not applied here. Example: commission 300 and minimum 500 return 200.
            if (commAmt < minDrawAmt)
            {
                return minDrawAmt - commAmt;
            }

            // Excess branch: the amount over the minimum, limited to the draw balance. Example:
            // commission 800, minimum 500 and balance 200 give min(300, 200) = 200. If minDrawAmt
            // is null, both comparisons are false and the lifted subtraction makes drawAmt null,
            // so the method returns null.
            decimal? drawAmt = commAmt - minDrawAmt > drawBal ? drawBal : commAmt - minDrawAmt;
            // A null cap means no limit. With a cap of 150, the 200 from the example above becomes
            // 150.
            if (maxDrawPmt.HasValue && drawAmt > maxDrawPmt)
            {
                drawAmt = maxDrawPmt;
            }
            // Continuing the example, the method returns -150. A commission equal to the minimum
            // gives a result equal to zero.
            return sign * drawAmt;
        }       
        #endregion
        #endregion
    }
}
