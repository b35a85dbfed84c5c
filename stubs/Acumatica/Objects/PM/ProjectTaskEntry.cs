// Stand-in for Acumatica: the Project Tasks screen (ProjectTaskEntry).
using PX.Data;

namespace PX.Objects.PM
{
	public class ProjectTaskEntry : PXGraph<ProjectTaskEntry, PMTask>
	{
		public PXSelect<PMTask> Task;
	}
}
