/*
 * Adds an unbound, hidden, read-only flag to sales orders that defaults to true, so its value is
 * never saved with the order; it is active only when the sales order module helper allows it.
 */
using PX.Data;
using PX.Data.BQL;
using AdvancedCommission.Common.Utils;
using PX.Objects.SO;

namespace AdvancedCommission.SO.CacheExtensions
{
    public sealed class CWACSOOrderExt : PXCacheExtension<SOOrder>
    {
        public static bool IsActive() => TALMETIASalesOrderModuleHelper.CanActivateExtension();

        #region UsrTALMETIAInsertDefaultSplits

        [PXBool]
        [PXUnboundDefault(true)]
        [PXUIField(Enabled = false, Visible = false)]
        public bool? UsrTALMETIAInsertDefaultSplits { get; set; }
        public abstract class usrTALMETIAInsertDefaultSplits : BqlType<IBqlBool, bool>.Field<usrTALMETIAInsertDefaultSplits> { }
        #endregion
    }
}
