// Stand-in for Acumatica: the project and project task field attributes (ProjectAttribute, ProjectTaskAttribute).
using System;
using PX.Data;

namespace PX.Objects.PM
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class ProjectAttribute : PXDBIntAttribute
	{
		public string DisplayName { get; set; }
	}

	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Class, AllowMultiple = false)]
	public class ProjectTaskAttribute : PXDBIntAttribute
	{
		public ProjectTaskAttribute(Type projectField)
		{
		}

		public string DisplayName { get; set; }
	}
}
