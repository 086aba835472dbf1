using System;
using System.Collections.Generic;
using System.IO;
using FenteLor;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Forms.Services;

namespace Meldanix.Common.Forms
{
    public abstract class UnityFormDatasetValueProviderBase : DatasetValueProvider
    {
        protected abstract IEnumerable<ufdatasetvalues> GetDatasetValues(long datasetnum);
    }
}
