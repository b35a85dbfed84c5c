// Stand-in for Acumatica: the project and project task field attributes (ProjectAttribute, ProjectTaskAttribute).
using System;
using PX.Data;

namespace PX.Objects.PM
{
	/// <summary>A field holding a project id (PMProject.contractID).</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class ProjectAttribute : PXDBIntAttribute
	{
		public string DisplayName { get; set; }
	}

	/// <summary>A field holding a task id (PMTask.taskID) of the project in another field.</summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class ProjectTaskAttribute : PXDBIntAttribute
	{
		public ProjectTaskAttribute(Type projectField)
		{
			ProjectField = projectField;
		}

		/// <summary>The field holding the task's project.</summary>
		public Type ProjectField { get; }

		public string DisplayName { get; set; }
	}
}
