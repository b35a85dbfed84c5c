/*
 * Deletes commission splits tied to a project task from the graph's split cache whenever the
 * decorated field changes on a PMTask row. It removes splits whose RefNoteId equals the task's
 * NoteID. It also removes splits joined to an invoice line (ARTran) whose project and task match
 * the task.
 */
using AdvancedCommission.CW.DAC;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.PM;
using System;
using System.Linq;
using AdvancedCommission.Common.Extensions;

namespace AdvancedCommission.PM.Descriptor.Attributes
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
	public class TALMETIACleanCommissionSplitOnTaskAttribute : PXEventSubscriberAttribute, IPXFieldUpdatedSubscriber
	{
		public void FieldUpdated(PXCache cache, PXFieldUpdatedEventArgs args)
		{
			var graph = cache.Graph;

			// Rows of any other type are ignored.
			if (args.Row is PMTask task)
			{

				var splitsToDelete = graph.Select<TALMETIACommissionSplit>().Where(split => split.RefNoteId == task.NoteID);

				var splitsToDeleteWithTransactions = PXSelectJoin<TALMETIACommissionSplit, InnerJoin<ARTran, On<ARTran.noteID, Equal<TALMETIACommissionSplit.refNoteId>>>, Where<ARTran.projectID, Equal<Required<ARTran.projectID>>, And<ARTran.taskID, Equal<Required<ARTran.taskID>>>>>
					.Select(graph, task.ProjectID, task.TaskID);

				graph.Caches<TALMETIACommissionSplit>().DeleteAll(splitsToDelete);
				graph.Caches<TALMETIACommissionSplit>().DeleteAll(splitsToDeleteWithTransactions);
			}
		}
	}
}
