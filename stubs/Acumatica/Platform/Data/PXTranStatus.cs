// Stand-in for Acumatica: PXTranStatus, the transaction state passed to RowPersisted.
namespace PX.Data
{
	public enum PXTranStatus
	{
		Open,
		Completed,
		Aborted
	}
}
