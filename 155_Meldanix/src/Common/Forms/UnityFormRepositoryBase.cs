using System;
using System.Collections.Generic;
using System.IO;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormRepositoryBase
    {
        protected abstract DatasetValueProvider CreateEntityDatasetValueProvider(FormField field);
        protected abstract DatasetValueProvider CreateAgendaItemDataSetValueProvider(FormField field, List<string> parentValues);
        protected abstract DatasetValueProvider CreateUnityFormDatasetValueProvider(FormField field);
        protected abstract PageData GetResourceDocumentPageData(long resourceDocumentID);
    }
}
