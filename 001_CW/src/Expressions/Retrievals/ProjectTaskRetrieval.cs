/*
 * Reads a field or attribute value from project tasks. For an invoice line it looks up the one
 * task matching the line's project and task IDs; for a project it reads every task of that project
 * and returns the values as a list; contract rows are rejected with an exception.
 */
using PX.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.Expressions.Retrievals
{
	public class ProjectTaskRetrieval : RetrievalBase, Interfaces.IRetrieval
	{
		public Type EntityType => typeof(PX.Objects.PM.PMTask);
		public CommissionObjectType CommissionObjectType => CommissionObjectType.PmTask;

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.AR.ARTran row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			var projectTask = GetProjectTask(row, graph);
			if (projectTask is null) return null;

			return GetValue(fieldName, attribute, graph, projectTask, EntityType);
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.CT.Contract row)
		{
			throw new PXException("System could not interpret the value for Target Condition");
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.PM.PMProject row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();

			// The project is passed to GetProjectTasks as a Contract, which it derives from; one
			// value is produced per task, so three tasks give a three-item list.
			var result = GetProjectTasks(row, graph).Select(task => GetValue(fieldName, attribute, graph, task, EntityType)).ToList();

			// A project with no tasks yields null, not an empty list.
			if (!result.Any()) return null;
			return result;
		}

		private static PX.Objects.PM.PMTask GetProjectTask(PX.Objects.AR.ARTran row, PXGraph graph)
		{
			return PXSelect<PX.Objects.PM.PMTask, Where<PX.Objects.PM.PMTask.projectID, Equal<Required<PX.Objects.PM.PMProject.contractID>>,
													And<PX.Objects.PM.PMTask.taskID, Equal<Required<PX.Objects.PM.PMProject.contractID>>>>>.Select(graph, row.ProjectID, row.TaskID);
		}

		private static IEnumerable<PX.Objects.PM.PMTask> GetProjectTasks(PX.Objects.CT.Contract row, PXGraph graph)
		{
			return PXSelect<PX.Objects.PM.PMTask, Where<PX.Objects.PM.PMTask.projectID, Equal<Required<PX.Objects.CT.Contract.contractID>>>>.Select(graph, row.ContractID).FirstTableItems;
		}
	}
}
