// Stand-in for Acumatica: the numbering sequence tables (Numbering, NumberingSequence).
using System;
using PX.Data;
using PX.Data.BQL;

namespace PX.Objects.CS
{
	[Serializable]
	[PXCacheName("Numbering Sequence")]
	public class Numbering : PXBqlTable, IBqlTable
	{
		#region NumberingID
		public abstract class numberingID : BqlString.Field<numberingID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true, InputMask = ">aaaaaaaaaa")]
		[PXDefault]
		[PXUIField(DisplayName = "Numbering ID", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string NumberingID { get; set; }
		#endregion

		#region Descr
		public abstract class descr : BqlString.Field<descr> { }
		[PXDBString(60, IsUnicode = true)]
		[PXUIField(DisplayName = "Description", Visibility = PXUIVisibility.SelectorVisible)]
		public virtual string Descr { get; set; }
		#endregion

		#region UserNumbering
		public abstract class userNumbering : BqlBool.Field<userNumbering> { }
		[PXDBBool]
		[PXDefault(false)]
		[PXUIField(DisplayName = "Manual Numbering")]
		public virtual bool? UserNumbering { get; set; }
		#endregion

		#region NewSymbol
		public abstract class newSymbol : BqlString.Field<newSymbol> { }
		[PXDBString(15, IsUnicode = true)]
		[PXUIField(DisplayName = "New Number Symbol")]
		public virtual string NewSymbol { get; set; }
		#endregion
	}

	[Serializable]
	[PXCacheName("Numbering Sequence Detail")]
	public class NumberingSequence : PXBqlTable, IBqlTable
	{
		#region NumberingID
		public abstract class numberingID : BqlString.Field<numberingID> { }
		[PXDBString(10, IsUnicode = true, IsKey = true)]
		[PXDefault]
		[PXParent(typeof(Select<Numbering, Where<Numbering.numberingID, Equal<Current<NumberingSequence.numberingID>>>>))]
		[PXUIField(DisplayName = "Numbering ID")]
		public virtual string NumberingID { get; set; }
		#endregion

		#region NumberingSEQ
		public abstract class numberingSEQ : BqlInt.Field<numberingSEQ> { }
		[PXDBIdentity(IsKey = true)]
		public virtual int? NumberingSEQ { get; set; }
		#endregion

		#region StartDate
		public abstract class startDate : BqlDateTime.Field<startDate> { }
		[PXDBDate]
		[PXUIField(DisplayName = "Start Date")]
		public virtual DateTime? StartDate { get; set; }
		#endregion

		#region StartNbr
		public abstract class startNbr : BqlString.Field<startNbr> { }
		[PXDBString(15)]
		[PXUIField(DisplayName = "Start Number")]
		public virtual string StartNbr { get; set; }
		#endregion

		#region EndNbr
		public abstract class endNbr : BqlString.Field<endNbr> { }
		[PXDBString(15)]
		[PXUIField(DisplayName = "End Number")]
		public virtual string EndNbr { get; set; }
		#endregion

		#region LastNbr
		public abstract class lastNbr : BqlString.Field<lastNbr> { }
		[PXDBString(15)]
		[PXUIField(DisplayName = "Last Number")]
		public virtual string LastNbr { get; set; }
		#endregion

		#region WarnNbr
		public abstract class warnNbr : BqlString.Field<warnNbr> { }
		[PXDBString(15)]
		[PXUIField(DisplayName = "Warning Number")]
		public virtual string WarnNbr { get; set; }
		#endregion

		#region NbrStep
		public abstract class nbrStep : BqlInt.Field<nbrStep> { }
		[PXDBInt]
		[PXDefault(1)]
		[PXUIField(DisplayName = "Numbering Step")]
		public virtual int? NbrStep { get; set; }
		#endregion
	}
}
