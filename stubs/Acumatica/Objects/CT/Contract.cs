// Stand-in for Acumatica: the contract table (Contract). Projects (PMProject) are Contract rows too.
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CT
{
	[Serializable]
	[PXCacheName("Contract")]
	public class Contract : PXBqlTable, IBqlTable
	{
		#region ContractID
		public abstract class contractID : BqlInt.Field<contractID> { }
		[PXDBIdentity]
		[PXUIField(DisplayName = "Contract ID", Visible = false)]
		public virtual int? ContractID { get; set; }
		#endregion

		#region ContractCD
		public abstract class contractCD : BqlString.Field<contractCD> { }
		[PXDBString(30, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXUIField(DisplayName = "Contract ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string ContractCD { get; set; }
		#endregion

		#region BaseType
		public abstract class baseType : BqlString.Field<baseType> { }
		[PXDBString(1, IsFixed = true)]
		[PXUIField(DisplayName = "Type")]
		public virtual string BaseType { get; set; }
		#endregion

		#region NonProject
		public abstract class nonProject : BqlBool.Field<nonProject> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Non-Project")]
		public virtual bool? NonProject { get; set; }
		#endregion

		#region CreateProforma
		public abstract class createProforma : BqlBool.Field<createProforma> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Create Pro Forma Invoice on Billing")]
		public virtual bool? CreateProforma { get; set; }
		#endregion

		#region Description
		public abstract class description : BqlString.Field<description> { }
		[PXDBString(255, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Description { get; set; }
		#endregion

		#region CustomerID
		public abstract class customerID : BqlInt.Field<customerID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Customer")]
		public virtual int? CustomerID { get; set; }
		#endregion

		#region LocationID
		public abstract class locationID : BqlInt.Field<locationID> { }
		[PXDBInt]
		[PXUIField(DisplayName = "Location")]
		public virtual int? LocationID { get; set; }
		#endregion

		#region StartDate
		public abstract class startDate : BqlDateTime.Field<startDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Start Date")]
		public virtual DateTime? StartDate { get; set; }
		#endregion

		#region NoteID
		public abstract class noteID : BqlGuid.Field<noteID> { }
		[PXNote]
		public virtual Guid? NoteID { get; set; }
		#endregion
	}
}
