// Stand-in for Acumatica: PX.Objects.AP.APRegister (the AP document table) and APInvoice, an AP bill (an APRegister row).

using System;
using PX.Data;

namespace PX.Objects.AP
{
	[Serializable]
	[PXCacheName("AP Document")]
	public class APRegister : PXBqlTable, IBqlTable
	{
		#region DocType
		public abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Type")]
		public virtual string DocType { get; set; }
		#endregion

		#region RefNbr
		public abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true, InputMask = ">CCCCCCCCCCCCCCC")]
		[PXDefault]
		[PX.Objects.CS.AutoNumber(typeof(Search<APSetup.invoiceNumberingID>), typeof(AccessInfo.businessDate))]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string RefNbr { get; set; }
		#endregion

		#region BranchID
		public abstract class branchID : PX.Data.BQL.BqlInt.Field<branchID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Branch")]
		public virtual int? BranchID { get; set; }
		#endregion

		#region VendorID
		public abstract class vendorID : PX.Data.BQL.BqlInt.Field<vendorID> { }
		[Vendor]
		[PXUIField(DisplayName = "Vendor")]
		public virtual int? VendorID { get; set; }
		#endregion

		#region Hold
		public abstract class hold : PX.Data.BQL.BqlBool.Field<hold> { }
		[PXDBBool]
		[PXDefault(true)]
		[PXUIField(DisplayName = "Hold")]
		public virtual bool? Hold { get; set; }
		#endregion

		#region DocDesc
		public abstract class docDesc : PX.Data.BQL.BqlString.Field<docDesc> { }
		[PXDBString(256, IsUnicode = true)]
		[PXUIField(DisplayName = "Description")]
		public virtual string DocDesc { get; set; }
		#endregion

		#region CuryOrigDocAmt
		public abstract class curyOrigDocAmt : PX.Data.BQL.BqlDecimal.Field<curyOrigDocAmt> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Amount")]
		public virtual decimal? CuryOrigDocAmt { get; set; }
		#endregion

		#region CuryDocBal
		public abstract class curyDocBal : PX.Data.BQL.BqlDecimal.Field<curyDocBal> { }
		[PXDBDecimal(4)]
		[PXDefault(TypeCode.Decimal, "0.0")]
		[PXUIField(DisplayName = "Balance", Enabled = false)]
		public virtual decimal? CuryDocBal { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : PX.Data.BQL.BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("AP Invoice")]
	public class APInvoice : APRegister
	{
		public new abstract class docType : PX.Data.BQL.BqlString.Field<docType> { }

		public new abstract class refNbr : PX.Data.BQL.BqlString.Field<refNbr> { }

		#region InvoiceNbr
		public abstract class invoiceNbr : PX.Data.BQL.BqlString.Field<invoiceNbr> { }
		[PXDBString(40, IsUnicode = true)]
		[PXUIField(DisplayName = "Vendor Ref.")]
		public virtual string InvoiceNbr { get; set; }
		#endregion

		#region PayAccountID
		public abstract class payAccountID : PX.Data.BQL.BqlInt.Field<payAccountID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Cash Account")]
		public virtual int? PayAccountID { get; set; }
		#endregion
	}
}
