// Stand-in for Acumatica: the Reason Codes screen (ReasonCodeMaint).
using PX.Data;

namespace PX.Objects.CS
{
	public class ReasonCodeMaint : PXGraph<ReasonCodeMaint, ReasonCode>
	{
		public PXSelect<ReasonCode> reasoncode;
	}
}
