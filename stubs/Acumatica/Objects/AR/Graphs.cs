// Stand-in for Acumatica: AR screens ARInvoiceEntry, ARPaymentEntry, ARDocumentRelease, ARReleaseProcess, CustomerMaint and SalesPersonMaint.

using System;
using System.Collections;
using System.Collections.Generic;
using PX.Data;
using PX.Objects.GL;

namespace PX.Objects.AR
{
	public class ARInvoiceEntry : PXGraph<ARInvoiceEntry, ARInvoice>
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
			throw new NotSupportedException();
		}

		public virtual void OnBeforeRelease(ARRegister doc)
		{
		}
	}

	public class ARPaymentEntry : PXGraph<ARPaymentEntry, ARPayment>
	{
		public PXSelect<ARPayment> Document;

		public PXAction<ARPayment> release;

		[PXUIField(DisplayName = "Release")]
		[PXButton]
		public virtual IEnumerable Release(PXAdapter adapter)
		{
			throw new NotSupportedException();
		}
	}

	public class ARDocumentRelease : PXGraph<ARDocumentRelease>
	{
		public delegate void ARMassProcessDelegate(ARRegister ardoc, bool isAborted);

		public PXProcessing<BalancedARDocument> ARDocumentList;

		public static void ReleaseDoc(List<ARRegister> list, bool isMassProcess, List<Batch> externalPostList, ARMassProcessDelegate onsuccess)
		{
			throw new NotSupportedException();
		}
	}

	public class ARReleaseProcess : PXGraph<ARReleaseProcess>
	{
	}

	public class CustomerMaint : PXGraph<CustomerMaint, Customer>
	{
		public PXSelect<Customer> BAccount;
	}

	public class SalesPersonMaint : PXGraph<SalesPersonMaint, SalesPerson>
	{
		public PXSelect<SalesPerson> Salesperson;
	}
}
