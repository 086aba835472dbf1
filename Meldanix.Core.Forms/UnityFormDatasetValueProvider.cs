/*
 * Reads Unity form dataset values through UnityFormDataAccess for the session's data source. One
 * constructor passes a form field to the base class, and the other passes a dataset number with a
 * mask. GetDatasetValues returns the values stored for the dataset ID it is given.
 */
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Forms;
using Meldanix.Common.Forms;
using Meldanix.Core.Forms.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Forms
{
    internal class UnityFormDatasetValueProvider : UnityFormDatasetValueProviderBase
    {
        private readonly Session _session;

        public UnityFormDatasetValueProvider(Session session, FormField field)
            : base(field)
        {
            _session = session;
        }

        public UnityFormDatasetValueProvider(Session session, long datasetnum, MaskedString mask)
            : base(datasetnum, mask)
        {
            _session = session;
        }

        protected override IEnumerable<ufdatasetvalues> GetDatasetValues(long datasetnum)
        {
            UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
            return access.GetValuesFromAvailableUfDatasetID(datasetnum);
        }
    }
}
