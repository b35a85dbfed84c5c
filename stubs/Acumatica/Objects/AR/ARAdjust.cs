// Stand-in for Acumatica: PX.Objects.AR.ARAdjust, an application of a payment (adjusting document) to an invoice (adjusted document).

using System;
using PX.Data;

namespace PX.Objects.AR
{
	[Serializable]
	[PXCacheName("AR Adjust")]
	public class ARAdjust : PXBqlTable, IBqlTable
	{
		#region AdjgDocType
		public abstract class adjgDocType : PX.Data.BQL.BqlString.Field<adjgDocType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXUIField(DisplayName = "Doc. Type")]
		public virtual string AdjgDocType { get; set; }
		#endregion

		#region AdjgRefNbr
		public abstract class adjgRefNbr : PX.Data.BQL.BqlString.Field<adjgRefNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true)]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string AdjgRefNbr { get; set; }
		#endregion

		#region AdjdDocType
		public abstract class adjdDocType : PX.Data.BQL.BqlString.Field<adjdDocType> { }
		[PXDBString(3, IsKey = true, IsFixed = true)]
		[PXUIField(DisplayName = "Document Type")]
		public virtual string AdjdDocType { get; set; }
		#endregion

		#region AdjdRefNbr
		public abstract class adjdRefNbr : PX.Data.BQL.BqlString.Field<adjdRefNbr> { }
		[PXDBString(15, IsKey = true, IsUnicode = true)]
		[PXUIField(DisplayName = "Reference Nbr.")]
		public virtual string AdjdRefNbr { get; set; }
		#endregion

		#region AdjNbr
		public abstract class adjNbr : PX.Data.BQL.BqlInt.Field<adjNbr> { }
		[PXDBInt(IsKey = true)]
		[PXDefault(0)]
		[PXUIField(DisplayName = "Adjustment Nbr.")]
		public virtual int? AdjNbr { get; set; }
		#endregion

		#region CuryAdjgAmt
		public abstract class curyAdjgAmt : PX.Data.BQL.BqlDecimal.Field<curyAdjgAmt> { }
		[PXDBDecimal(4)]
		[PXUIField(DisplayName = "Amount Paid")]
		public virtual decimal? CuryAdjgAmt { get; set; }
		#endregion

		#region AdjgDocDate
		public abstract class adjgDocDate : PX.Data.BQL.BqlDateTime.Field<adjgDocDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Application Date")]
		public virtual DateTime? AdjgDocDate { get; set; }
		#endregion
	}
}
