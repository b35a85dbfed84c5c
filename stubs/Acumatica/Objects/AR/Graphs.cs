// Stand-in for Acumatica: AR screens ARInvoiceEntry, ARPaymentEntry, ARDocumentRelease, ARReleaseProcess, CustomerMaint and SalesPersonMaint.

using System;
using System.Collections;
using System.Collections.Generic;
using PX.Data;
using PX.Objects.GL;

namespace PX.Objects.AR
{
	/// <summary>Invoices and Memos (AR301000).</summary>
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

		/// <summary>Hook called for each document before it is released.</summary>
		public virtual void OnBeforeRelease(ARRegister doc)
		{
		}
	}

	/// <summary>Payments and Applications (AR302000).</summary>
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

	/// <summary>Release AR Documents (AR501000).</summary>
	public class ARDocumentRelease : PXGraph<ARDocumentRelease>
	{
		public delegate void ARMassProcessDelegate(ARRegister ardoc, bool isAborted);

		public PXProcessing<BalancedARDocument> ARDocumentList;

		/// <summary>Releases the documents; <paramref name="onsuccess"/> is called for each released document.</summary>
		public static void ReleaseDoc(List<ARRegister> list, bool isMassProcess, List<Batch> externalPostList, ARMassProcessDelegate onsuccess)
		{
			throw new NotSupportedException();
		}
	}

	/// <summary>The graph that releases one AR document.</summary>
	public class ARReleaseProcess : PXGraph<ARReleaseProcess>
	{
	}

	/// <summary>Customers (AR303000).</summary>
	public class CustomerMaint : PXGraph<CustomerMaint, Customer>
	{
		public PXSelect<Customer> BAccount;
	}

	/// <summary>Salespersons (AR205000).</summary>
	public class SalesPersonMaint : PXGraph<SalesPersonMaint, SalesPerson>
	{
		public PXSelect<SalesPerson> Salesperson;
	}
}
