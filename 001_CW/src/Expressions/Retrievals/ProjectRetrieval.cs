/*
 * Reads a field or attribute value from the project tied to a row. For an invoice line it first
 * looks up the project by the line's project ID, for a project it reads that project directly, and
 * contract rows are rejected.
 */
using PX.Data;
using System;

namespace AdvancedCommission.Expressions.Retrievals
{
	public class ProjectRetrieval : RetrievalBase, Interfaces.IRetrieval
	{
		public Type EntityType => typeof(PX.Objects.PM.PMProject);
		public CommissionObjectType CommissionObjectType => CommissionObjectType.PmProject;

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.AR.ARTran row)
		{
			// A fresh graph per call supplies the cache that GetValue reads through.
			var graph = PXGraph.CreateInstance<PXGraph>();
			var project = GetProject(row, graph);
			// An invoice line whose project ID matches no project yields null instead of an
			// exception.
			if (project is null) return null;

			return GetValue(fieldName, attribute, graph, project, EntityType);
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.CT.Contract row)
		{
			throw new PXException("System could not interpret the value for Target Condition");
		}

		protected override object Retrieve(string fieldName, string attribute, PX.Objects.PM.PMProject row)
		{
			var graph = PXGraph.CreateInstance<PXGraph>();
			return GetValue(fieldName, attribute, graph, row, EntityType);
		}

		private static PX.Objects.PM.PMProject GetProject(PX.Objects.AR.ARTran row, PXGraph graph)
		{
			return PXSelect<PX.Objects.PM.PMProject,
							Where<PX.Objects.PM.PMProject.contractID, Equal<Required<PX.Objects.CT.Contract.contractID>>>>
							.Select(graph, row.ProjectID);
		}
	}
}
