/*
 * Searches unassigned charts for analyst review notes, then hides confidential charts and adjusts
 * the reported total. Assigned searches are not supported and throw NotSupportedException.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    internal class AnalystReviewNotesChartSearch : UnitySearchBase<Chart, ChartList>
    {
        internal AnalystReviewNotesChartSearch(Session session) : base(session) { }

        internal override ChartList SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            throw new System.NotSupportedException();
        }

        internal override ChartList SearchUnassigned(IEnumerable<SearchField> fields)
        {
            AnalystReviewNotesChartSearchDataAccess da =
                new AnalystReviewNotesChartSearchDataAccess(Session);
            long resultsCount;
            // The data access call returns the charts and, through the out parameter, the total
            // number of matches.
            ChartList results = da.GetUnassignedCharts(fields, out resultsCount); //charts returned WITHOUT filtering out confidential items

            results.SearchResultsCount = resultsCount;
            // This is counted before FilterCharts so that truncation compares the total with the
            // charts actually fetched.
            int totalCharts = results.Count; //WITHOUT filtering out confidential items

            MRMConfidentialityHelper.FilterCharts(Session, results);

            // A total larger than the fetched count, e.g. 80 against 50, marks the list truncated.
            if (results.SearchResultsCount > totalCharts)
            {
                results.IsTruncated = true;
            }

            // When confidential charts were removed from a complete list, the reported total
            // becomes the remaining count; a truncated list keeps the query's total.
            if (results.ConfidentialItemsFiltered > 0 && !results.IsTruncated)
            {
                results.SearchResultsCount = results.Count;
            }

            return results;
        }
    }
}
