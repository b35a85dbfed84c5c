/*
 * Replaces the payment screen's Release action so that release also runs a commission step.
 * Payments not on hold are pushed through the document cache, the graph is saved, and the
 * collected registers are then released in a long-running operation. That operation passes
 * CWACARDocumentReleaseExt.TALMETIAAfterDocRelease to ARDocumentRelease.ReleaseDoc as the
 * after-release callback.
 */
using AdvancedCommission.AR.GraphExtensions;
using System.Collections;
using System.Collections.Generic;
using PX.Data;
using PX.Objects.AR;
using PX.Objects.CR;
using PX.Objects.EP;
using PX.Objects.GL;
using PX.Objects.SO;

namespace AdvancedCommission.AR.GraphExtensions
{
    public class TALMETIAArPaymentEntryExt : PXGraphExtension<ARPaymentEntry>
    {
        #region Is Active
        public static bool IsActive()
        {
            return true;
        }
        #endregion

        public delegate IEnumerable ReleaseDelegate(PXAdapter adapter);

        [PXOverride]
        public IEnumerable Release(PXAdapter adapter, ReleaseDelegate baseMethod)
        {
            PXCache cache = Base.Document.Cache;
            List<ARRegister> list = new List<ARRegister>();
            // Held payments are skipped. If every payment in the adapter is on hold, the list
            // stays empty and the exception below is thrown.
            foreach (ARPayment doc in adapter.Get<ARPayment>())
            {
                if ((bool)doc.Hold == false)
                {
                    // When the cache update returns null, the row from the adapter is added
                    // instead, so the payment is still released.
                    var reg = cache.Update(doc);
                    if (reg == null)
                    {
                        reg = doc;
                    }
                    list.Add(reg as ARRegister);
                }
            }

            if (list.Count == 0)
            {
                throw new PXException("Document Status is invalid for processing.");
            }

            // Saving first means the long operation releases persisted rows rather than unsaved
            // cache changes.
            Base.Save.Press();

            PXLongOperation.StartOperation(this, delegate ()
            {
                ARDocumentRelease.ReleaseDoc(list, false, null, CWACARDocumentReleaseExt.TALMETIAAfterDocRelease);
            });
            return list;
        }
    }
}
