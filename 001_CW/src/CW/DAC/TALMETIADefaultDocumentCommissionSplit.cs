using System;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CM;

namespace AdvancedCommission.CW.DAC
{
	/// <summary>
	/// A salesperson's default share of the commission of a document (invoice, sales order), found by the document's NoteID.
	/// </summary>
	[Serializable]
	[PXCacheName("Default Document Commission Split")]
	public class TALMETIADefaultDocumentCommissionSplit : PXBqlTable, IBqlTable
	{
		#region DefaultDocumentCommissionSplitId
		[PXDBIdentity(IsKey = true)]
		public virtual int? DefaultDocumentCommissionSplitId { get; set; }
		public abstract class defaultDocumentCommissionSplitId : PX.Data.BQL.BqlInt.Field<defaultDocumentCommissionSplitId> { }
		#endregion

		#region RefNoteId
		[PXDBGuid]
		public virtual Guid? RefNoteId { get; set; }
		public abstract class refNoteId : PX.Data.BQL.BqlGuid.Field<refNoteId> { }
		#endregion

		#region Type
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Type", Visible = false)]
		public virtual string Type { get; set; }
		public abstract class type : PX.Data.BQL.BqlString.Field<type> { }
		#endregion

		#region SalesPersonId
		[PXDefault]
		[SalesPerson(DisplayName = "Salesperson ID", DescriptionField = typeof(SalesPerson.descr))]
		public virtual int? SalesPersonId { get; set; }
		public abstract class salesPersonId : PX.Data.BQL.BqlInt.Field<salesPersonId> { }
		#endregion

		#region LocationID
		[PXDBInt]
		[PXUIField(DisplayName = "Location")]
		public virtual int? LocationID { get; set; }
		public abstract class locationID : PX.Data.BQL.BqlInt.Field<locationID> { }
		#endregion

		#region SplitPercentage
		[PXDBDecimal(2)]
		[PXUIField(DisplayName = "Split %")]
		public virtual decimal? SplitPercentage { get; set; }
		public abstract class splitPercentage : PX.Data.BQL.BqlDecimal.Field<splitPercentage> { }
		#endregion

		#region DollarAmt
		[PXDBBaseCury]
		[PXUIField(DisplayName = "Dollar Amount")]
		public virtual decimal? DollarAmt { get; set; }
		public abstract class dollarAmt : PX.Data.BQL.BqlDecimal.Field<dollarAmt> { }
		#endregion

		#region IsDefault
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Primary")]
		public virtual bool? IsDefault { get; set; }
		public abstract class isDefault : PX.Data.BQL.BqlBool.Field<isDefault> { }
		#endregion
	}
}
