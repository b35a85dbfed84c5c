// Stand-in for Acumatica: PX.Objects.AP.APSetup, the accounts payable preferences.

using System;
using PX.Data;

namespace PX.Objects.AP
{
	[Serializable]
	[PXCacheName("AP Preferences")]
	public class APSetup : PXBqlTable, IBqlTable
	{
		#region RequireControlTotal
		public abstract class requireControlTotal : PX.Data.BQL.BqlBool.Field<requireControlTotal> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Validate Document Totals on Entry")]
		public virtual bool? RequireControlTotal { get; set; }
		#endregion

		#region InvoiceNumberingID
		public abstract class invoiceNumberingID : PX.Data.BQL.BqlString.Field<invoiceNumberingID> { }
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Bill Numbering Sequence")]
		public virtual string InvoiceNumberingID { get; set; }
		#endregion
	}
}
