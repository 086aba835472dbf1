using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;
using Meldanix.Common.Core.UnityForms.Attachments;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormDocumentDataAdapterBase : KeywordDataAdapterBase
    {
        protected abstract KeywordRecordList StoreDocument( List<Tuple<string, RepeaterFieldChangeTracker>> newMikgTrackers, bool initiateWorkflow, FormInstance formInstance);
        protected abstract PageData GetDocumentPageData();
        protected abstract void OnBeforeSetField(out bool preserveOldValue);
        protected abstract void OnAfterSetField(bool setSuccessful, FieldChangeInfo changeInfo);
        protected abstract void OnBeforeSetRepeater(out bool preserveOldValue);
        protected abstract void OnAfterSetRepeater(IEnumerable<RepeaterFieldChangeInfo> changeInfo);
        protected abstract void SetAutoIncrementingValuesForUnsetKeywords();
        protected abstract SignatureFieldValue GetSignatureValueCore(SignatureFormField field);
        protected abstract string GetDocumentPropertyValue(DocumentProperty prop);
    }
}
