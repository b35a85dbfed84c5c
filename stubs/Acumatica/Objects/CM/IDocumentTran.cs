// Stand-in for Acumatica: PX.Objects.CM.IDocumentTran, a document line (AR/AP line) seen by its keys.

namespace PX.Objects.CM
{
	public interface IDocumentTran
	{
		string TranType { get; set; }

		string RefNbr { get; set; }

		int? LineNbr { get; set; }
	}
}
