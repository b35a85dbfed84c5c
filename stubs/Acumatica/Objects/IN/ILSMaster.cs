// Stand-in for Acumatica: ILSMaster, the interface of document lines that carry an item, project and task.
namespace PX.Objects.IN
{
	public interface ILSMaster
	{
		int? ProjectID { get; set; }

		int? TaskID { get; set; }
	}
}
