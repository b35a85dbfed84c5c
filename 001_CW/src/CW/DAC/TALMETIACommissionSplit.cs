using System;
using System.Collections.Generic;
using System.Linq;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CM;

namespace AdvancedCommission.CW.DAC
{
	/// <summary>
	/// A salesperson's share of the commission of a record (customer, document line, project task ...), found by the record's NoteID.
	/// </summary>
	[Serializable]
	[PXCacheName("Commission Split")]
	public class TALMETIACommissionSplit : PXBqlTable, IBqlTable
	{
		#region CommissionSplitId
		[PXDBIdentity(IsKey = true)]
		public virtual int? CommissionSplitId { get; set; }
		public abstract class commissionSplitId : PX.Data.BQL.BqlInt.Field<commissionSplitId> { }
		#endregion

		#region RefNoteId
		[PXDBGuid]
		[TALMETIACommissionSplitRefNote]
		public virtual Guid? RefNoteId { get; set; }
		public abstract class refNoteId : PX.Data.BQL.BqlGuid.Field<refNoteId> { }
		#endregion

		#region RefNoteIDConfigured
		[PXBool]
		public virtual bool? RefNoteIDConfigured { get; set; }
		public abstract class refNoteIDConfigured : PX.Data.BQL.BqlBool.Field<refNoteIDConfigured> { }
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
		[PXDefault(typeof(Customer.defLocationID), PersistingCheck = PXPersistingCheck.Nothing)]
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

		#region Processed
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Processed", Enabled = false)]
		public virtual bool? Processed { get; set; }
		public abstract class processed : PX.Data.BQL.BqlBool.Field<processed> { }
		#endregion

		#region Tstamp
		[PXDBTimestamp]
		public virtual byte[] Tstamp { get; set; }
		public abstract class tstamp : PX.Data.BQL.BqlByteArray.Field<tstamp> { }
		#endregion

		#region NoteId
		[PXNote]
		public virtual Guid? NoteId { get; set; }
		public abstract class noteId : PX.Data.BQL.BqlGuid.Field<noteId> { }
		#endregion
	}

	// On insert (unless RefNoteIDConfigured) ties the split to the Current row of the parent its graph's split view selects by
	// (Current<Parent.noteID>: customer, task, document line), keeping a RefNoteId that already names a row of that parent.
	public class TALMETIACommissionSplitRefNoteAttribute : PXEventSubscriberAttribute, IPXRowInsertingSubscriber
	{
		public void RowInserting(PXCache cache, PXRowInsertingEventArgs e)
		{
			Type parentType = cache.Graph.Views.Values.Where(v => v.GetItemType() == typeof(TALMETIACommissionSplit))
				.SelectMany(v => TypeAndGenericArguments(v.BqlSelect.GetType()))
				.Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Current<>))
				.Select(t => t.GetGenericArguments()[0])
				.FirstOrDefault(f => string.Equals(f.Name, "noteID", StringComparison.OrdinalIgnoreCase))?.DeclaringType;
			if (!(e.Row is TALMETIACommissionSplit split) || split.RefNoteIDConfigured == true || parentType == null) return;
			PXCache parent = cache.Graph.Caches[parentType];
			bool named = split.RefNoteId != null && parent.Cached.Cast<object>().Any(r => Equals(parent.GetValue(r, "NoteID"), split.RefNoteId));
			if (!named && parent.Current != null) split.RefNoteId = (Guid?)parent.GetValue(parent.Current, "NoteID");
			split.Type = parentType.FullName;
			split.RefNoteIDConfigured = true;
		}

		private static IEnumerable<Type> TypeAndGenericArguments(Type t) => new[] { t }.Concat(t.IsGenericType ? t.GetGenericArguments().SelectMany(TypeAndGenericArguments) : Enumerable.Empty<Type>());
	}
}
