// Stand-in for Acumatica: PX.Objects.GL.GLSetup, the general ledger preferences (batch numbering).

using System;
using PX.Data;

namespace PX.Objects.GL
{
	[Serializable]
	[PXCacheName("GL Preferences")]
	public class GLSetup : PXBqlTable, IBqlTable
	{
		#region BatchNumberingID
		public abstract class batchNumberingID : PX.Data.BQL.BqlString.Field<batchNumberingID> { }
		[PXDBString(10, IsUnicode = true)]
		[PXUIField(DisplayName = "Batch Numbering Sequence")]
		public virtual string BatchNumberingID { get; set; }
		#endregion
	}
}
