// Stand-in for Acumatica: AR screens ARInvoiceEntry, ARPaymentEntry, ARDocumentRelease, ARReleaseProcess, CustomerMaint and SalesPersonMaint.

using System;
using System.Collections;
using System.Collections.Generic;
using PX.Data;
using PX.Objects.GL;

namespace PX.Objects.AR
{
	public partial class ARInvoiceEntry : PXGraph<ARInvoiceEntry, ARInvoice>
	{
		public PXSelect<ARInvoice> Document;

		public PXSelect<ARInvoice,
			Where<ARInvoice.docType, Equal<Current<ARInvoice.docType>>,
				And<ARInvoice.refNbr, Equal<Current<ARInvoice.refNbr>>>>> CurrentDocument;

		public PXSelect<ARTran,
			Where<ARTran.tranType, Equal<Current<ARInvoice.docType>>,
				And<ARTran.refNbr, Equal<Current<ARInvoice.refNbr>>>>> Transactions;

		public PXAction<ARInvoice> release;

		[PXUIField(DisplayName = "Release")]
		[PXButton]
		public virtual IEnumerable Release(PXAdapter adapter)
		{
			return ReleaseDocuments(adapter);
		}

		public virtual void OnBeforeRelease(ARRegister doc)
		{
		}
	}

	public partial class ARPaymentEntry : PXGraph<ARPaymentEntry, ARPayment>
	{
		public PXSelect<ARPayment> Document;

		public PXAction<ARPayment> release;

		[PXUIField(DisplayName = "Release")]
		[PXButton]
		public virtual IEnumerable Release(PXAdapter adapter)
		{
			return ReleasePayments(adapter);
		}
	}

	public partial class ARDocumentRelease : PXGraph<ARDocumentRelease>
	{
		public delegate void ARMassProcessDelegate(ARRegister ardoc, bool isAborted);

		public PXProcessing<BalancedARDocument> ARDocumentList;

		public static void ReleaseDoc(List<ARRegister> list, bool isMassProcess, List<Batch> externalPostList, ARMassProcessDelegate onsuccess)
		{
			foreach (ARRegister doc in list)
			{
				if (doc.DocType == ARDocType.Payment)
					ReleasePayment(doc, onsuccess);
				else
					ReleaseDocuments(new List<ARRegister> { doc }, onsuccess);
			}
		}
	}

	public class ARReleaseProcess : PXGraph<ARReleaseProcess>
	{
	}

	public partial class CustomerMaint : PXGraph<CustomerMaint, Customer>
	{
		public PXSelect<Customer> BAccount;
	}

	public class SalesPersonMaint : PXGraph<SalesPersonMaint, SalesPerson>
	{
		public PXSelect<SalesPerson> Salesperson;
	}
}
