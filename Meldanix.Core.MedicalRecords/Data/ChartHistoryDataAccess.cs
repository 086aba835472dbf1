/*
 * Finds charts and chart history rows by reading the charthistory table, which links a chart
 * number (CHTNUM) to a previous chart ID number and an HL7 root. One path resolves an external
 * identifier to a single current chart by joining chart to charthistory on the previous ID number,
 * optionally narrowed by assigning authority. A second fetches history rows for chart numbers in
 * batches, and a third turns previous ID numbers, exact or pattern-matched, into a distinct set of
 * chart IDs. The queries are static and built once, and each call opens its own context or data
 * operation.
 */
using System;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers.ExternalMedicalIdentifier;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Core.MedicalRecords;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;

namespace Meldanix.Core.MedicalRecords.Data
{
    /// <summary>
    /// To be used only when attempting to get info about a Chart that no longer exists in the table. This will be used
    /// by any option which attempts a merge which involves querying pre-existing info.
    /// </summary>
    public class ChartHistoryDataAccess : DataAccessBase
    {
        /// <summary>
        /// The name goes to the base class, and GetChartIDsForMergedChartIDNumbers reads it back as
        /// DataSourceName to load settings.
        /// </summary>
        public ChartHistoryDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// An IN-list query on CHTNUM whose values are supplied with each slice when it runs.
        /// </summary>
        private static readonly IQuery _getChartHistoryForMergedChartIDs = Select
            .From<charthistory>()
            .Where
            .Column(charthistory.Columns.CHTNUM).In.Values
            .EndQuery;

        internal Chart GetChartForMergedExternalID(Session session, IChartExternalID id)
        {
            // This context uses the session's data source, not the one given to the constructor.
            DatabaseContext ctx = new DatabaseContext(session.DataSourceName);
            IEnumerable<AggregateDataObject> aggregates = Enumerable.Empty<AggregateDataObject>();
            // With an assigning authority, both the previous ID number and the HL7 root must
            // match; without one, only the ID number is compared.
            if (id.UsesAssigningAuthority)
            {
                aggregates = ctx.Execute(_getChartFromMergedIDWithAA, id.PrimaryID, id.AssigningAuthority);
            }
            else
            {
                aggregates = ctx.Execute(_getChartFromMergedID, id.PrimaryID);
            }

            // A chart is returned only for exactly one match, so zero rows or several rows (one
            // previous number merged into two charts) both return null.
            if (aggregates.Count() == 1)
            {
                return new Chart(aggregates.First().GetDataObject<chart>(), session);
            }

            return null;
        }

        //intentional use of primitives rather than chart for efficiency
        internal ChartHistoryList GetMergedChartIDNumbersForMergedChartsIDs(IEnumerable<long> chartIDs)
        {
            ChartHistoryList chartHistories = new ChartHistoryList();
            // The IDs are split into slices so each IN list stays bounded, and rows from every
            // slice are appended to one list; empty input returns an empty list without querying.
            foreach (InClauseList slice in chartIDs.Slice().AsInClauseList())
            {
                chartHistories.AddRange(_getChartHistoryForMergedChartIDs.ExecuteListAs<ChartHistoryList>(NewDataOperation(), slice));
            }

            return chartHistories;
        }
        //intentional use of primitives rather than chart for efficiency
        internal IEnumerable<long> GetChartIDsForMergedChartIDNumbers(IEnumerable<string> nonWildcardChartIDNumbers, IEnumerable<string> wildcardChartIDNumbers)
        {
            MedicalSystemSettings settings = MedicalSystemSettings.GetMedicalSystemSettings(DataSourceName);
            WhereClause whereClause = new WhereClause();
            foreach (string chartIDNumber in nonWildcardChartIDNumbers)
            {
                // Every condition is joined with Or, so a row qualifies if its previous ID number
                // equals any exact value or matches any pattern.
                whereClause.Add(charthistory.Columns.PREVCHTIDNUMBER, chartIDNumber, Operator.Equal, Connector.Or);
            }

            foreach (string chartIDNumber in wildcardChartIDNumbers)
            {
                // Wildcard identifiers are matched with Like rather than equality, so each one
                // is treated as a pattern.
                whereClause.Add(charthistory.Columns.PREVCHTIDNUMBER, chartIDNumber, Operator.Like, Connector.Or);
            }

            // Row count is capped by MaxChartSearchResultLimit from the medical system settings.
            ChartHistoryList chartHistoryList = NewDataOperation().SelectList<ChartHistoryList>(whereClause, null, settings.MaxChartSearchResultLimit);
            // The set drops repeats, so if two previous numbers were both merged into chart 42, 42
            // appears once.
            var chartIDs = new HashSet<long>();
            chartIDs.AddRange(chartHistoryList.Convert(chartHistory => chartHistory.ChartID));
            return chartIDs;
        }


        /// <summary>
        /// The two values bind in the order Execute passes them: PrimaryID for the previous ID
        /// number, then AssigningAuthority for the HL7 root.
        /// </summary>
        private static readonly IQuery _getChartFromMergedIDWithAA = Select
                .From<chart>()
                .InnerJoin<charthistory>()
                .On
                .Column(chart.Columns.CHTNUM)
                .Equals
                .Column(charthistory.Columns.CHTNUM)
                .Where
                .Column(charthistory.Columns.PREVCHTIDNUMBER)
                .Equals
                .Value
                .And
                .Column(charthistory.Columns.HL7ROOT)
                .Equals
                .Value
                .EndQuery;

        /// <summary>
        /// Same join as the query above, filtered on the previous ID number alone.
        /// </summary>
        private static readonly IQuery _getChartFromMergedID = Select
                .From<chart>()
                .InnerJoin<charthistory>()
                .On
                .Column(chart.Columns.CHTNUM)
                .Equals
                .Column(charthistory.Columns.CHTNUM)
                .Where
                .Column(charthistory.Columns.PREVCHTIDNUMBER)
                .Equals
                .Value
                .EndQuery;
    }
}
