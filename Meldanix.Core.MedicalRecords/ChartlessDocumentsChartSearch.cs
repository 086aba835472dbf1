/*
 * Turns a set of search fields into a chartless-documents result by passing them to a data access
 * object and handing its list and match count back to the caller unchanged.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Search for chartless documents. The data access fills both the list and the total count.
    /// </summary>
    internal class ChartlessDocumentsChartSearch : ChartSearchBase
    {
        public ChartlessDocumentsChartSearch(Session session) : base(session) { }

        internal override ChartList GetCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            // A new data access object is made on each call from the session given at
            // construction, so no state carries over between searches.
            ChartlessDocumentsChartSearchDataAccess da = new ChartlessDocumentsChartSearchDataAccess(Session);

            return da.GetCharts(fields, out actualResultsCount);
        }
    }
}
