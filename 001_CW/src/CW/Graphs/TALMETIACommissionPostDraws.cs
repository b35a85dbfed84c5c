/*
 * Records a draw payout against a salesperson. For a commission of the draw type, PostDraw copies
 * the salesperson's draw settings into a new draw-history row, raises the salesperson's draw
 * balance and clears a one-time advance. Both changes stay in the graph caches until the graph is
 * persisted.
 */
using PX.Common;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.IN;
using PX.Objects.PM;
using AdvancedCommission.AR.CacheExtensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;

namespace AdvancedCommission.CW.Graphs
{
	public class TALMETIACommissionPostDraws : PXGraph<TALMETIACommissionPostDraws>
	{
		public PXSetup<TALMETIACommissionSetup> TALMETIASetup;
		public FbqlSelect<SelectFromBase<SalesPerson, TypeArrayOf<IFbqlJoin>.Empty>, SalesPerson>.View salesPerson;

		/// <summary>
		/// Filtered by the salesperson held as Current in the salesPerson cache, so PostDraw sets
		/// that Current before it inserts.
		/// </summary>
		public FbqlSelect<SelectFromBase<TALMETIACommissionDraw, TypeArrayOf<IFbqlJoin>.Empty>.Where<BqlOperand<TALMETIACommissionDraw.salespersonId, IBqlInt>.IsEqual<BqlField<SalesPerson.salesPersonID, IBqlInt>.FromCurrent>>, TALMETIACommissionDraw>.View spDrawHistory;

		public virtual void PostDraw(TALMETIACommission commission)
		{
			if (commission.CommissionType != TALMETIACommissionTypeAttribute.Draw)
				return;
			SalesPerson salesperson = SalesPerson.PK.Find(this, commission.SalesPersonId);
			salesPerson.Cache.Current = salesperson;
			TALMETIASalesPersonExt salespersonExt = salesPerson.Cache.GetExtension<TALMETIASalesPersonExt>(salesperson);
			// Balances are captured before the update below. With a balance of 500 and AmountToPay
			// 200, OrigDrawBalance is 500 and DrawBalance is 700.
			TALMETIACommissionDraw drawRecord = new TALMETIACommissionDraw()
			{
				SalespersonId = commission.SalesPersonId,
				CommissionDate = commission.CommissionDate,
				OrigDrawBalance = salespersonExt.UsrTALMETIADrawBalance,
				DrawBalance = salespersonExt.UsrTALMETIADrawBalance + commission.AmountToPay,
				MinDrawAmt = salespersonExt.UsrTALMETIAMinDrawAmt,
				MaxDrawPmt = salespersonExt.UsrTALMETIAMaxDrawPmt,
				CommCalcAmt = commission.FullCommissionAmount,
				DrawAmt = commission.AmountToPay,
				IsAdvance = salespersonExt.UsrTALMETIAIsAdvance
			};
			spDrawHistory.Insert(drawRecord);

			salespersonExt.UsrTALMETIADrawBalance += commission.AmountToPay;

			// IsAdvance has already been copied into the history row. Clearing it and the minimum
			// draw makes the advance apply to this posting only.
			if (salespersonExt.UsrTALMETIAIsAdvance.GetValueOrDefault())
			{
				salespersonExt.UsrTALMETIAMinDrawAmt = 0.0m;
				salespersonExt.UsrTALMETIAIsAdvance = false;
			}
			salesPerson.Update(salesperson);
		}
	}
}
