using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    public class ChartChtExtensionDataAccess: Meldanix.Data.Legacy.DataAccessBase
    {
        public ChartChtExtensionDataAccess(string DataSourceName) : base(DataSourceName) { }

        public ChartChtExtension GetChartChtExtensionFromChart(Chart cht)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(cht, "Chart");
            // The chart's ID is used as the extension key, so an unsaved chart with ID zero or
            // below is rejected.
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(cht.ID, "ChartID");

            // The extension row is found by CHTNUM equal to the chart ID. When no row exists, the
            // chart is still returned with a null extension.
            FenteLor.chtextension chtext = _chtQuery.Execute<FenteLor.chtextension>(NewDataOperation(), cht.ID);
            return new ChartChtExtension(cht, chtext != null ? new ChartExtension(chtext) : null);
        }


        /// <summary>
        /// Get a Chart Extension by looking up the Chart using its ID value.
        /// </summary>
        /// <param name="ChartID"></param>
        /// <returns>
        /// extension object if the the ID is found; or null if the chart is not found.
        /// </returns>
        public ChartChtExtension GetChartChtExtensionFromID(string ChartID, string assigningAuthority = "")
        {
            // Lookup is by the chart's identifier string (CHTIDNUMBER), not by the numeric chart
            // ID.
            Meldanix.Common.Guard.StringIsNotNullOrEmpty(ChartID, "ChartNum");

            Meldanix.Data.StaticQuery.AggregateDataObject row =
                _getChartChtExtension.Execute(NewDataOperation(), ChartID);

            // Null only when no chart matches. The left outer join still returns a row for a chart
            // that has no extension.
            if (row == null)
            {
                return null;
            }

            var chart = new Chart(row.GetDataObject<FenteLor.chart>(null), null);

            // Unlike the lookup by chart, an extension object is always built here, even when the
            // join found no extension row.
            ChartExtension ext = new ChartExtension(row.GetDataObject<FenteLor.chtextension>(null));

            return new ChartChtExtension(chart, ext);
        }

        public bool Insert(ChartChtExtension chartChtExtesion)
        {
            // insert the base chart object first
            // so there's an ID to assign to the extension
            if (!Insert(chartChtExtesion.Chart))
            {
                // The extension is not inserted when the chart insert fails.
                return false;
            }

            // if we are here we have a chart id
            chartChtExtesion.ChartExtension.ID = chartChtExtesion.Chart.ID;

            // The result reflects only the extension insert; the chart row is already stored by
            // this point.
            return base.Insert(chartChtExtesion.ChartExtension);
        }

        #region queries

        /// <summary>
        /// query for a chart extension by its chart number
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _chtQuery =
            Meldanix.Data.StaticQuery.Select.From<FenteLor.chtextension>(null)
                .Where.Column(FenteLor.chtextension.Columns.CHTNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Joins extension to chart on CHTNUM and filters on CHTIDNUMBER, returning both tables'
        /// columns in one row.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getChartChtExtension =
            Meldanix.Data.StaticQuery.Select.Columns(FenteLor.chart.Columns.All, FenteLor.chtextension.Columns.All)
                .From<FenteLor.chart>(null)
                .LeftOuterJoin<FenteLor.chtextension>(null)
                .On.Column(FenteLor.chtextension.Columns.CHTNUM).Equals.Column(FenteLor.chart.Columns.CHTNUM)
                .Where.Column(FenteLor.chart.Columns.CHTIDNUMBER).Equals.Value
                .EndQuery;


        #endregion
    }
}
