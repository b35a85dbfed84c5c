// Stand-in for Acumatica: ILSMaster, the interface of document lines that carry an item, project and task.
namespace PX.Objects.IN
{
	/// <summary>A document line with a project and a project task (ARTran, SOLine ...).</summary>
	public interface ILSMaster
	{
		int? ProjectID { get; set; }

		int? TaskID { get; set; }
	}
}
