/*
 * Extends ReasonCode with a Usage string whose list comes from TALMETIAReasonCodeUsages, and with
 * an unbound flag that records whether commissions refer to the code.
 */
using AdvancedCommission.CS.Descriptor.Attributes;
using PX.Data;
using PX.Objects.CS;

namespace AdvancedCommission.CS.CacheExtensions
{
	public sealed class TALMETIAReasonCodeExt : PXCacheExtension<ReasonCode>
	{
		public static bool IsActive()
		{
			return true;
		}

		#region Usage
		public abstract class usage : PX.Data.BQL.BqlString.Field<usage> { }

		[PXDBString]
		[PXUIField(DisplayName = "Usage")]
		[TALMETIAReasonCodeUsages]
		public string Usage { get; set; }
		#endregion

		#region UsrTALMETIAUseInCommission
		public abstract class usrTALMETIAUseInCommission : PX.Data.BQL.BqlBool.Field<usrTALMETIAUseInCommission> { }

		/// <summary>
		/// PXBool maps to no database column, so the value exists only after it is set when the row
		/// is read.
		/// </summary>
		[PXBool]
		public bool? UsrTALMETIAUseInCommission { get; set; }
		#endregion
	}
}
