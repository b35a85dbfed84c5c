using System.Collections.Generic;
using PX.Data;

namespace AdvancedCommission.CW.Processors.Interfaces
{
	public interface IMultiReferencedFormulaSplitter
	{
		IEnumerable<string> SplitFormula(string formula, object row, PXGraph graph);
	}
}
