/*
 * Shared helpers for the license check and for building the query of commissions visible to a
 * user. These are commissions the user created or those belonging to the sales person on the
 * user's employee record, optionally limited to a set of statuses.
 */
using System.Collections.Generic;

using PX.Data;
using PX.Objects.EP;
using PX.Objects.AR;

using AlvinixLicensing;

using AdvancedCommission.CW.DAC;
using AdvancedCommission.CW.Descriptor.Attributes;

namespace AdvancedCommission.Common.Utils
{
	public static class TALMETIAUtils
	{
		/// <summary>
		/// Delegates to the licensing check with this module's code and version string.
		/// </summary>
		public static bool IsTheLicenseValid(PXGraph graph)
		{
			return CWLicensingMaint.CheckLicense(graph, "ADVCOMM", "24R1.1.010.0011");
		}

		public static TALMETIAQuery GetUserCommissionsQuery(List<object> parameters, System.Guid userID, bool filterByStatus = false,
			List<string> commissionStatusList = null)
		{
			TALMETIAQuery query = new TALMETIAQuery(parameters);
			// When filtering is on and no list is given, the statuses default to Accrued and
			// Approved.
			if (filterByStatus && commissionStatusList == null)
			{
				commissionStatusList = new List<string>(2)
				{
					TALMETIACommissionCalculationStatusAttribute.Accrued,
					TALMETIACommissionCalculationStatusAttribute.Approved
				};
			}

			if (filterByStatus)
			{
				query.bqlCommand = new Select2<TALMETIACommission,
					LeftJoin<EPEmployee, On<EPEmployee.userID, Equal<Required<EPEmployee.userID>>>,
					LeftJoin<ARInvoice, On<ARInvoice.docType, Equal<TALMETIACommission.invoiceDocumentType>,
						And<ARInvoice.refNbr, Equal<TALMETIACommission.invoiceReferenceNumber>>>,
					LeftJoin<TALMETIACommissionSplit, On<TALMETIACommissionSplit.commissionSplitId, Equal<TALMETIACommission.commissionSplitId>>,
					LeftJoin<ARTran, On<ARTran.noteID, Equal<TALMETIACommissionSplit.refNoteId>>>>>>,
					Where2<Where<TALMETIACommission.status, In<Required<TALMETIACommission.status>>>,
						And<Where<TALMETIACommission.createdById, Equal<Required<TALMETIACommission.createdById>>,
							Or<TALMETIACommission.salesPersonId, Equal<EPEmployee.salesPersonID>>>>>>();
			}
			else
			{
				query.bqlCommand = new Select2<TALMETIACommission,
					LeftJoin<EPEmployee, On<EPEmployee.userID, Equal<Required<EPEmployee.userID>>>,
					LeftJoin<ARInvoice, On<ARInvoice.docType, Equal<TALMETIACommission.invoiceDocumentType>,
						And<ARInvoice.refNbr, Equal<TALMETIACommission.invoiceReferenceNumber>>>,
					LeftJoin<TALMETIACommissionSplit, On<TALMETIACommissionSplit.commissionSplitId, Equal<TALMETIACommission.commissionSplitId>>,
					LeftJoin<ARTran, On<ARTran.noteID, Equal<TALMETIACommissionSplit.refNoteId>>>>>>,
					Where<TALMETIACommission.createdById, Equal<Required<TALMETIACommission.createdById>>,
						Or<TALMETIACommission.salesPersonId, Equal<EPEmployee.salesPersonID>>>>();
			}

			// Arguments are appended in the order the Required placeholders appear: the employee
			// user ID in the join, then the status list when filtering, then the creator ID. The
			// caller's own list is extended, so it must not be null, and reusing it for a second
			// call would leave extra entries.
			query.parameters.Add(userID);
			if (filterByStatus)
			{
				query.parameters.Add(commissionStatusList);
			}
			query.parameters.Add(userID);
			return query;
		}
	}
}
