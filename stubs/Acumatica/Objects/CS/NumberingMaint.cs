// Stand-in for Acumatica: the Numbering Sequences screen (NumberingMaint).
using PX.Data;

namespace PX.Objects.CS
{
	public class NumberingMaint : PXGraph<NumberingMaint, Numbering>
	{
		public PXSelect<Numbering> Header;

		public PXSelect<NumberingSequence,
			Where<NumberingSequence.numberingID, Equal<Current<Numbering.numberingID>>>> Sequence;
	}
}
