/*
 * Creates a numbering scheme on demand through a NumberingMaint graph. Each public entry point
 * looks up the Numbering by ID, and only when none exists does it save a new Numbering header and
 * then one sequence row. The overload with a prefix builds six-digit numbers after "prefix-", and
 * the other builds bare six-digit numbers. The protected virtual steps let a subclass change how
 * the header or the sequence is built.
 */
using System;

using PX.Data;
using PX.Objects.CS;

using AdvancedCommission.Common.Initializers.Interfaces;

namespace AdvancedCommission.Common.Initializers
{
	public class NumberingSequenceInitializer : INumberingSequenceInitializer
	{
		/// <summary>
		/// Does nothing when a Numbering with this ID already exists, so repeated calls leave an
		/// existing scheme and its sequences untouched.
		/// </summary>
		public void InsertNumberingSequenceIfRequired(string numberingId, string prefix, string description)
		{
			NumberingMaint numberingMaint = PXGraph.CreateInstance<NumberingMaint>();

			if (NeedToInsertNumberingSequence(numberingMaint, numberingId))
			{
				// The header is written and saved before the sequence row is inserted, and each
				// step is followed by its own save.
				InsertDefaultNumbering(numberingMaint, numberingId, description);
				InsertDefaultNumberingSequence(numberingMaint, numberingId, prefix);
			}
		}

		public void InsertNumberingSequenceIfRequired(string numberingId, string description)
		{
			NumberingMaint numberingMaint = PXGraph.CreateInstance<NumberingMaint>();

			if (NeedToInsertNumberingSequence(numberingMaint, numberingId))
			{
				InsertDefaultNumbering(numberingMaint, numberingId, description);
				InsertDefaultNumberingSequence(numberingMaint, numberingId);
			}
		}

		protected virtual void InsertDefaultNumberingSequence(NumberingMaint numberingMaint, string numberingId, string prefix)
		{
			NumberingSequence numberingSequence = this.CreateNumberingSequence(numberingId, prefix);
			Insert(numberingMaint, numberingSequence);
		}

		protected virtual void InsertDefaultNumberingSequence(NumberingMaint numberingMaint, string numberingId)
		{
			NumberingSequence numberingSequence = this.CreateNumberingSequence(numberingId);
			Insert(numberingMaint, numberingSequence);
		}

		private static void Insert(NumberingMaint numberingMaint, NumberingSequence numberingSequence)
		{
			numberingMaint.Sequence.Insert(numberingSequence);
			numberingMaint.Actions.PressSave();
		}

		protected virtual void InsertDefaultNumbering(NumberingMaint numberingMaint, string numberingId, string description)
		{
			Numbering numbering = CreateNumbering(numberingId, description);
			numbering.NewSymbol = "<NEW>";
			numberingMaint.Header.Update(numbering);
			numberingMaint.Actions.PressSave();
		}

		protected virtual Numbering GetNumbering(PXGraph graph, string numberingId)
		{
			// Returns the first Numbering whose ID matches, or null when none does; that null
			// result is what triggers insertion.
			return PXSelect<Numbering, Where<Numbering.numberingID, Equal<Required<Numbering.numberingID>>>>.Select(graph, numberingId);
		}

		private bool NeedToInsertNumberingSequence(PXGraph graph, string numberingId)
		{
			return GetNumbering(graph, numberingId) == null;
		}

		/// <summary>
		/// For prefix "COM" this gives StartNbr and LastNbr "COM-000000", WarnNbr "COM-999899" and
		/// EndNbr "COM-999999", stepping by one and starting on 1 January 1900.
		/// </summary>
		public virtual NumberingSequence CreateNumberingSequence(string numberingId, string prefix)
		{
			return new NumberingSequence
			{
				NumberingID = numberingId,
				StartDate = new DateTime(1900, 1, 1),
				NbrStep = 1,
				StartNbr = $"{prefix}-{"000000"}",
				LastNbr = $"{prefix}-{"000000"}",
				WarnNbr = $"{prefix}-{"999899"}",
				EndNbr = $"{prefix}-{"999999"}"
			};
		}

		public virtual NumberingSequence CreateNumberingSequence(string numberingId)
		{
			return new NumberingSequence
			{
				NumberingID = numberingId,
				StartDate = new DateTime(1900, 1, 1),
				NbrStep = 1,
				StartNbr = "000000",
				LastNbr = "000000",
				WarnNbr = "999899",
				EndNbr = "999999"
			};
		}

		private static Numbering CreateNumbering(string numberingId, string description)
		{
			return new Numbering
			{
				NumberingID = numberingId,
				Descr = description,
				UserNumbering = false,
				NewSymbol = "<NEW>"
			};
		}
	}
}
