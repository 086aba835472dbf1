/*
 * Filters a set of chart IDs down to those with open deficiencies relevant to release of
 * information. The IDs go through Slice and AsInClauseList, and the static query runs once per
 * resulting list, left-joining each chart to its document and chart deficiencies. The SQL admits
 * rows with open-type or null statuses. A second, in-memory test then decides which chart numbers
 * are kept, and repeats are removed at the end.
 */
using System;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIChartsDeficiencyDataAccess : DataAccessBase
    {
        public ROIChartsDeficiencyDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// A chart is returned when any of its joined rows passes the in-memory test. One chart can
        /// produce many rows, one per pairing of a document deficiency with a chart deficiency,
        /// which is why Distinct is applied at the end.
        /// </summary>
        internal IEnumerable<long> GetChartIDsWithDeficieniesForROI(IEnumerable<long> chartIDs)
        {
            var results = new Collection<long>();

            var slicedChartIDs = chartIDs.Slice();
            // Each list yielded here becomes the IN values of one query execution, and matches
            // from every execution accumulate in results.
            foreach (var chartIDList in slicedChartIDs.AsInClauseList())
            {
                var resultList = _getChartIDsWithDeficieniesForROI.ExecuteList(NewDataOperation(), chartIDList);
                foreach (var queryResult in resultList)
                {
                    var docDeficiency = queryResult.GetDataObject<docdeficiency>();
                    var chartDeficiency = queryResult.GetDataObject<chartdeficiency>();

                    // Document deficiencies flagged as physician queries fail the document-side
                    // test below, but the flag has no effect on the chart-side test.
                    bool isPQ = docDeficiency.flags.IsFlagSet(DocumentDeficiencyFlags.PhysicianQuery);
                    // Because && binds tighter than ||, this reads as (document status is Open,
                    // PQForResult or OpenUnspecified, and the row is not a physician query) or
                    // (chart status is one of those three). For example, document status Open with
                    // the PhysicianQuery flag and a chart status outside the three is skipped. The
                    // same row with chart status PQForResult is kept.
                    if ((docDeficiency.dfcystatus == (long)DeficiencyStatus.Open ||
                        docDeficiency.dfcystatus == (long)DeficiencyStatus.PQForResult ||
                        docDeficiency.dfcystatus == (long)DeficiencyStatus.OpenUnspecified) &&
                        !isPQ ||
                        chartDeficiency.dfcystatus == (long)DeficiencyStatus.Open ||
                        chartDeficiency.dfcystatus == (long)DeficiencyStatus.PQForResult ||
                        chartDeficiency.dfcystatus == (long)DeficiencyStatus.OpenUnspecified)
                    {
                        results.Add(queryResult.GetDataObject<chart>().chtnum);
                    }
                }
            }
            // Removes repeats of a chart number produced by several passing rows.
            return results.Distinct();
        }

        /// <summary>
        /// The Is Null terms admit rows where an outer join found no deficiency on one side, so a
        /// chart with open deficiencies on only one side still comes back. The status checks in C#
        /// then make the final choice.
        /// </summary>
        private static IQuery _getChartIDsWithDeficieniesForROI =
           Select.Columns(chart.Columns.CHTNUM, chartdeficiency.Columns.DFCYSTATUS, docdeficiency.Columns.DFCYSTATUS, docdeficiency.Columns.FLAGS)
                 .From<chart>()
                 .LeftOuterJoin<docdeficiency>()
                 .On
                 .Column(docdeficiency.Columns.CHTNUM)
                 .Equals
                 .Column(chart.Columns.CHTNUM)
                 .LeftOuterJoin<chartdeficiency>()
                 .On
                 .Column(chartdeficiency.Columns.CHTNUM)
                 .Equals
                 .Column(chart.Columns.CHTNUM)
                 .Where
                 .Column(chart.Columns.CHTNUM)
                 .In
                 .Values
                 .And
                 .BeginScope
                 .Column(docdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.Open)
                 .Or
                 .Column(docdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.PQForResult)
                 .Or
                 .Column(docdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.OpenUnspecified)
                 .Or
                 .Column(docdeficiency.Columns.DFCYSTATUS)
                 .Is
                 .Null
                 .Or
                 .Column(chartdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.Open)
                 .Or
                 .Column(chartdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.PQForResult)
                 .Or
                 .Column(chartdeficiency.Columns.DFCYSTATUS)
                 .Equals
                 .ConstantValue(DeficiencyStatus.OpenUnspecified)
                 .Or
                 .Column(chartdeficiency.Columns.DFCYSTATUS)
                 .Is
                 .Null
                 .EndScope
                 .EndQuery;
    }
}
