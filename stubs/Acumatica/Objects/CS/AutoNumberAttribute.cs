// Stand-in for Acumatica: AutoNumberAttribute, numbering a document key from a Numbering sequence.
using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;

namespace PX.Objects.CS
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class AutoNumberAttribute : PXEventSubscriberAttribute, IPXFieldDefaultingSubscriber, IPXFieldVerifyingSubscriber, IPXRowPersistingSubscriber, IPXRowPersistedSubscriber
	{
		public AutoNumberAttribute(Type numberingSetupField, Type dateField)
		{
			NumberingSetupField = numberingSetupField;
			DateField = dateField;
		}

		public Type NumberingSetupField { get; }

		public Type DateField { get; }

		// the rows given a number by the running save, with the value each had before it
		private Dictionary<object, object> _numbered;

		public override void CacheAttached(PXCache sender)
		{
			base.CacheAttached(sender);
			_numbered = new Dictionary<object, object>(PXReferenceComparer.Instance);
		}

		public static string GetNewNumberSymbol<TField>(PXCache cache, object row)
			where TField : IBqlField
		{
			AutoNumberAttribute attribute = cache.GetAttributes<TField>(row).OfType<AutoNumberAttribute>().FirstOrDefault();
			if (attribute == null)
			{
				return null;
			}
			return attribute.GetNumbering(cache, row)?.NewSymbol;
		}

		public virtual void FieldDefaulting(PXCache sender, PXFieldDefaultingEventArgs e)
		{
			Numbering numbering = GetNumbering(sender, e.Row);
			if (numbering != null && numbering.UserNumbering != true && numbering.NewSymbol != null)
			{
				e.NewValue = numbering.NewSymbol;
			}
		}

		public virtual void FieldVerifying(PXCache sender, PXFieldVerifyingEventArgs e)
		{
			if (e.NewValue != null && Equals(e.NewValue, GetNumbering(sender, e.Row)?.NewSymbol))
			{
				e.Cancel = true;
			}
		}

		public virtual void RowPersisting(PXCache sender, PXRowPersistingEventArgs e)
		{
			if (e.Operation != PXDBOperation.Insert || e.Row == null)
			{
				return;
			}
			string numberingID = GetNumberingID(sender, e.Row);
			Numbering numbering = FindNumbering(sender.Graph, numberingID);
			string current = sender.GetValue(e.Row, _FieldName) as string;
			if (numbering == null)
			{
				if (string.IsNullOrWhiteSpace(current))
				{
					throw new PXException(string.Format("The numbering sequence '{0}' cannot be found.", numberingID));
				}
				return;
			}
			if (numbering.UserNumbering == true)
			{
				return;
			}
			if (!string.IsNullOrWhiteSpace(current) && current != numbering.NewSymbol)
			{
				return;
			}
			string number = TakeNextNumber(numbering.NumberingID, GetDate(sender, e.Row));
			_numbered[e.Row] = current;
			sender.SetValue(e.Row, _FieldName, number);
		}

		// a save that does not complete gives the number back: the row shows the new-number symbol again
		public virtual void RowPersisted(PXCache sender, PXRowPersistedEventArgs e)
		{
			if (e.TranStatus == PXTranStatus.Open || e.Row == null || !_numbered.TryGetValue(e.Row, out object before))
			{
				return;
			}
			_numbered.Remove(e.Row);
			if (e.TranStatus == PXTranStatus.Aborted)
			{
				sender.SetValue(e.Row, _FieldName, before);
			}
		}

		protected Numbering GetNumbering(PXCache sender, object row)
		{
			return FindNumbering(sender.Graph, GetNumberingID(sender, row));
		}

		private string GetNumberingID(PXCache sender, object row)
		{
			return PXDefaultSource.GetValue(sender, row, NumberingSetupField) as string;
		}

		private static Numbering FindNumbering(PXGraph graph, string numberingID)
		{
			if (numberingID == null)
			{
				return null;
			}
			return graph.Select<Numbering>().FirstOrDefault(n => n.NumberingID == numberingID);
		}

		private DateTime? GetDate(PXCache sender, object row)
		{
			return DateField == null ? null : PXDefaultSource.GetValue(sender, row, DateField) as DateTime?;
		}

		private static string TakeNextNumber(string numberingID, DateTime? date)
		{
			PXGraph graph = PXGraph.CreateInstance<PXGraph>();
			NumberingSequence sequence = graph.Select<NumberingSequence>()
				.Where(s => s.NumberingID == numberingID && (date == null || s.StartDate == null || s.StartDate <= date))
				.OrderByDescending(s => s.StartDate ?? DateTime.MinValue)
				.FirstOrDefault();
			if (sequence == null)
			{
				throw new PXException(string.Format("The numbering sequence '{0}' has no range valid on {1:d}.", numberingID, date));
			}
			string next = Increment(sequence.LastNbr ?? sequence.StartNbr, sequence.NbrStep ?? 1);
			if (next == null || (!string.IsNullOrEmpty(sequence.EndNbr) && next.Length == sequence.EndNbr.Length
				&& string.CompareOrdinal(next, sequence.EndNbr) > 0))
			{
				throw new PXException(string.Format("The numbering sequence '{0}' has run out of numbers.", numberingID));
			}
			sequence.LastNbr = next;
			graph.Caches[typeof(NumberingSequence)].Update(sequence);
			graph.Persist();
			return next;
		}

		private static string Increment(string number, int step)
		{
			if (string.IsNullOrEmpty(number))
			{
				return null;
			}
			int start = number.Length;
			while (start > 0 && char.IsDigit(number[start - 1]))
			{
				start--;
			}
			string digits = number.Substring(start);
			if (digits.Length == 0)
			{
				return null;
			}
			string value = (decimal.Parse(digits) + step).ToString().PadLeft(digits.Length, '0');
			return value.Length > digits.Length ? null : number.Substring(0, start) + value;
		}
	}
}
