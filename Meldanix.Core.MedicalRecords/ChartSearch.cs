/*
 * Runs a general chart search by passing the search fields, with the session set at construction,
 * to a chart search data access object and returning its list and match count unchanged.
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
    /// General chart search. Any cap or filter on the results comes only from
    /// ChartSearchDataAccess.
    /// </summary>
    internal class ChartSearch : ChartSearchBase
    {
        internal ChartSearch(Session session) : base (session)  { }

        internal override ChartList GetCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            ChartSearchDataAccess da = new ChartSearchDataAccess(Session);
            // The data access sets actualResultsCount, so it can be larger than results.Count when
            // rows were capped.
            var results = da.GetCharts(fields, out actualResultsCount);

            return results;
        }
    }
}
