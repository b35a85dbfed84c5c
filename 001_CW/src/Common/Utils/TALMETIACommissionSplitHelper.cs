/*
 * Validation helpers for the commission splits attached to a transaction by its note ID, fed by a
 * TALMETIACommissionSplitParameter. The dollar checks compare split amounts with the transaction
 * amount and the detail total and return an Error or Warning PXSetPropertyException, or null when
 * the values pass. The percentage checks sum SplitPercentage and warn when the total is above 100.
 */
using System;
using System.Linq;

using PX.Data;
using PX.Data.BQL;

using AdvancedCommission.CW.DAC;

namespace AdvancedCommission.Common.Utils
{
	public class TALMETIACommissionSplitHelper
	{
		public static PXSetPropertyException GetDollarAmtExceptionForTransaction(TALMETIACommissionSplitParameter parameter)
		{
			PXSetPropertyException exception = null;

			// The total check runs first, so when both conditions hold, only the total-exceeded
			// error is returned.
			if (IsTheSplitsTotalDollarAmtGreaterThanTheDetailTotal(parameter))
			{
				exception = new PXSetPropertyException(parameter.split,
					"The total Commission Split Dollar Amount is greater that the Detail Total. Please review the Commission Splits",
					PXErrorLevel.Error,
					parameter.tranAmt);
			}
			else if (IsTheTranSplitsDollarAmtGreaterThanTranAmt(parameter))
			{
				exception = new PXSetPropertyException(parameter.split,
					"Commission Split Dollar Amount is greater than the Transaction Amount",
					PXErrorLevel.Error,
					parameter.tranAmt);
			}

			return exception;
		}

		public static PXSetPropertyException GetDollarAmtException(TALMETIACommissionSplitParameter parameter)
		{
			PXSetPropertyException exception = null;

			// Checks only the split in the parameter, not the stored splits, and reports a warning
			// rather than an error.
			if (parameter.split.DollarAmt > parameter.tranAmt)
			{
				exception = new PXSetPropertyException(parameter.split,
					"Commission Split Dollar Amount is greater than the Transaction Amount",
					PXErrorLevel.Warning,
					parameter.split.DollarAmt);
			}
			return exception;
		}

		private static bool IsTheTranSplitsDollarAmtGreaterThanTranAmt(TALMETIACommissionSplitParameter parameter)
		{
			// Loads every TALMETIACommissionSplit that the graph returns and filters them in
			// memory; a null tranAmt makes every comparison false, so nothing is reported.
			var results = parameter.graph.Select<TALMETIACommissionSplit>().ToList()
				.Where(c => c.RefNoteId == parameter.tranNoteID
					&& c.DollarAmt > parameter.tranAmt);
			return (results != null && results.Count() > 0);
		}


		private static bool IsTheSplitsTotalDollarAmtGreaterThanTheDetailTotal(TALMETIACommissionSplitParameter parameter)
		{
			bool isTotalGreaterThanDetail = false;

			var results = parameter.graph.Select<TALMETIACommissionSplit>().ToList()
				.Where(c => c.RefNoteId == parameter.tranNoteID && c.DollarAmt != null);

			decimal? tranSplitDollarAmt = Decimal.Zero;
			// Stops as soon as the running sum exceeds detailTotal: with 40 and 70 against 100,
			// the sum reaches 110 on the second split and the loop ends. Splits with a null
			// DollarAmt are excluded beforehand so they cannot turn the sum into null.
			foreach (var result in results)
			{
				tranSplitDollarAmt = tranSplitDollarAmt + result.DollarAmt;
				if (tranSplitDollarAmt > parameter.detailTotal)
				{
					isTotalGreaterThanDetail = true;
					break;
				}
			}
			return isTotalGreaterThanDetail;
		}

		public static decimal? GetCommissionSplitPCTTotal(TALMETIACommissionSplitParameter parameter)
		{
			PXResultset<TALMETIACommissionSplit> records =
				PXSelect<TALMETIACommissionSplit,
					Where<TALMETIACommissionSplit.refNoteId, Equal<@P.AsGuid>>>
				.Select(parameter.graph, parameter.tranNoteID);

			// Returning null rather than zero marks a transaction with no splits; a single null
			// SplitPercentage also makes the lifted sum null.
			if (records.Count == 0)
			{
				return null;
			}
			decimal? total = decimal.Zero;
			foreach (TALMETIACommissionSplit split in records)
			{
				total += split.SplitPercentage;
			}
			return total;
		}

		public static PXSetPropertyException GetTotalSplitPCTExceptionForTransaction(object line, decimal? totalSplitPCT)
		{
			int MaxPercentage = 100;
			PXSetPropertyException exception = null;
			// A null total compares as false, so it gives no warning; percentages of 60 and 50
			// give 110 and produce the warning.
			if (totalSplitPCT > MaxPercentage)
			{
				exception = new PXSetPropertyException((IBqlTable)line, "The total Commission Split Percentage is greater than 100%.", PXErrorLevel.Warning);
			}
			return exception;
		}

		public class TALMETIACommissionSplitParameter
		{
			public PXGraph graph;
			public decimal? tranAmt;
			public Guid? tranNoteID;
			public TALMETIACommissionSplit split;
			public decimal? detailTotal;
		}
	}
}
