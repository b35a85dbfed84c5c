/*
 * Replaces the release processing for AR documents so that approved commission records can move to
 * the accrued status after a release. Initialize installs a new process delegate that passes the
 * selected rows to ARDocumentRelease.ReleaseDoc, with TALMETIAAfterDocRelease as the callback for
 * each document. The callback looks up the registers linked to the released document through
 * applications. For each linked register that is closed, it updates matching commissions through
 * the cache of a new ARReleaseProcess graph.
 */
using AdvancedCommission.Common.Extensions;
using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;
using PX.Data;
using PX.Data.BQL;
using PX.Data.BQL.Fluent;
using PX.Objects.AR;
using PX.Objects.GL;
using System.Collections.Generic;
using System.Linq;

namespace AdvancedCommission.AR.GraphExtensions
{
	public class CWACARDocumentReleaseExt : PXGraphExtension<ARDocumentRelease>
	{
		public static bool IsActive()
		{
			return true;
		}

		public override void Initialize()
		{
			Base.ARDocumentList.SetProcessDelegate(
				(List<BalancedARDocument> list) => 
				{
					// Each BalancedARDocument is added as an ARRegister, because ReleaseDoc takes
					// a list of ARRegister.
					List<ARRegister> newList = new List<ARRegister>(list.Count);
					foreach (BalancedARDocument doc in list)
					{
						newList.Add(doc);
					}
					ARDocumentRelease.ReleaseDoc(newList, true, null, TALMETIAAfterDocRelease);

				});
		}

		public static void TALMETIAAfterDocRelease(ARRegister ardoc, bool isAborted)
		{
			// An aborted release leaves commission statuses unchanged.
			if (isAborted) return;
			var graph = PXGraph.CreateInstance<ARReleaseProcess>();
			// Both the join and the filter accept the document on either side of an application,
			// as adjusting (adjg) or adjusted (adjd). The joined register can therefore be the
			// released document or its counterpart. The four parameters fill the two type and
			// number pairs in order.
			PXResultset<ARAdjust> docs = SelectFrom<ARAdjust>
						.InnerJoin<ARRegister>
							.On<ARAdjust.adjgDocType.IsEqual<ARRegister.docType>
								.And<ARAdjust.adjgRefNbr.IsEqual<ARRegister.refNbr>>
							.Or<ARAdjust.adjdDocType.IsEqual<ARRegister.docType>
								.And<ARAdjust.adjdRefNbr.IsEqual<ARRegister.refNbr>>>>
						.Where<ARAdjust.adjgDocType.IsEqual<P.AsString>
								.And<ARAdjust.adjgRefNbr.IsEqual<P.AsString>>
							.Or<ARAdjust.adjdDocType.IsEqual<P.AsString>
								.And<ARAdjust.adjdRefNbr.IsEqual<P.AsString>>>>
						.View.Select(graph, ardoc.DocType, ardoc.RefNbr, ardoc.DocType, ardoc.RefNbr);
			// All approved commissions are loaded once and then filtered in memory for each closed
			// register.
			List<TALMETIACommission> comms = new PXSelect<TALMETIACommission,
				Where<TALMETIACommission.status, Equal<TALMETIACommissionCalculationStatusAttribute.approved>>>(graph).SelectMain().ToList();

			foreach (PXResult<ARAdjust, ARRegister> item in docs)
			{
				ARRegister doc = item;
				// Only closed registers trigger accrual. A register reached through several
				// applications is handled once for each application.
				if (doc.Status == ARDocStatus.Closed)
				{
					foreach (TALMETIACommission comm in comms.Where(x => x.InvoiceDocumentType == doc.DocType && x.InvoiceReferenceNumber == doc.RefNbr).ToList())
					{
						if (comm.CommissionType == TALMETIACommissionTypeAttribute.Commission && comm.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
						{
							comm.Status = TALMETIACommissionCalculationStatusAttribute.Accrued;
							// PersistUpdated writes each changed row to the database at once.
							graph.Caches[typeof(TALMETIACommission)].PersistUpdated(comm);
						}
					}

					// Approved commissions with no invoice reference are accrued whenever any
					// linked register is closed, whichever document that register is.
					List<TALMETIACommission> commsWithoutInvoice = comms.Where(x => x.InvoiceReferenceNumber == null).ToList();

					foreach (TALMETIACommission comm in commsWithoutInvoice)
					{
						if (comm.CommissionType == TALMETIACommissionTypeAttribute.Commission && comm.Status != TALMETIACommissionCalculationStatusAttribute.Draft)
						{
							comm.Status = TALMETIACommissionCalculationStatusAttribute.Accrued;
							graph.Caches[typeof(TALMETIACommission)].PersistUpdated(comm);
						}
					}
					// UpdateAll also puts the no-invoice rows into the cache as updated.
					graph.Caches[typeof(TALMETIACommission)].UpdateAll(commsWithoutInvoice);
				}
			}
		}
	}
}
