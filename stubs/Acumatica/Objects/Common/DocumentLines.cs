// Stand-in for Acumatica: the next line number of a document and the detail total kept on it, shared by the entry screens.
using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;

namespace PX.Objects.Common
{
	internal static class DocumentLines
	{
		internal static int NextLineNbr<TLine>(IEnumerable<TLine> lines, Func<TLine, int?> lineNbr) => lines.Select(l => lineNbr(l) ?? 0).DefaultIfEmpty(0).Max() + 1;

		internal static void SumLines<TDoc, TLine>(PXSelectBase<TDoc> document, PXSelectBase<TLine> lines, Func<TLine, decimal?> amount, Func<TDoc, decimal, bool> unchanged, Action<TDoc, decimal> setTotal)
			where TDoc : class, new()
			where TLine : class, new()
		{
			TDoc doc = document.Current;
			PXEntryStatus status = doc == null ? PXEntryStatus.Notchanged : document.Cache.GetStatus(doc);
			if (doc == null || status == PXEntryStatus.Deleted || status == PXEntryStatus.InsertedDeleted)
				return;
			decimal total = lines.Select().RowCast<TLine>().Sum(t => amount(t) ?? 0m);
			if (unchanged != null && unchanged(doc, total))
				return;
			TDoc copy = (TDoc)document.Cache.CreateCopy(doc);
			setTotal(copy, total);
			document.Cache.Update(copy);
		}
	}
}
