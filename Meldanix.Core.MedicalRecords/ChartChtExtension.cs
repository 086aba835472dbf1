using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Data.SqlClient;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Container/Interface for Chart and Chart Extension
    /// </summary>
    public class ChartChtExtension
    {
        /// <summary>
        /// Gets the chart extension object to allow access to additional chart data
        /// </summary>
        public ChartExtension ChartExtension { get; private set; }

        /// <summary>
        /// Gets the chart object.
        /// </summary>
        public Chart Chart { get; private set; }

        /// <summary>
        /// Constructor to create a chart/chart ext object if none is available call empty constructor.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <param name="chartExtension">The chart extension.</param>
        /// <exception cref="System.ArgumentNullException">chart</exception>
        public ChartChtExtension(Chart chart, ChartExtension chartExtension)
        {
            Guard.VerifyArgumentNotNull(chart, "chart");
            Chart = chart;
            // A missing extension is replaced with an empty one keyed to the chart. This means
            // ChartExtension is never null after construction.
            ChartExtension = chartExtension ?? new ChartExtension(chart);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartChtExtension"/> class.
        /// </summary>
        public ChartChtExtension()
            : this(new Chart(), null)
        {
        }

        /// <summary>
        /// Saves the Chart and ChartExtension as a unit-of-work.
        /// </summary>
        internal void Save(string DataSourceName)
        {
            ChartChtExtensionDataAccess chartChtExtensionDataAccess = new ChartChtExtensionDataAccess(DataSourceName);
            // The chart is saved first. The extension's ID is then brought in line with Chart.ID,
            // so both rows carry the same chart number.
            chartChtExtensionDataAccess.Save<Chart>(Chart);
            if (ChartExtension != null)
            {
                // This covers an extension built before the chart had its final ID, such as one
                // made from a new Chart.
                if (ChartExtension.ID != Chart.ID)
                {
                    ChartExtension.ID = Chart.ID;
                }
                chartChtExtensionDataAccess.Save<ChartExtension>(ChartExtension);
            }
        }

        /// <summary>
        /// Gets Chart & ChartExtension combined.
        /// </summary>
        /// <param name="DataSourceName">Database connection</param>
        /// <param name="chart">Of existing chart.</param>
        /// <returns>The chart/chart extension loaded from the Database.</returns>
        public static ChartChtExtension FromChart(string DataSourceName, Chart chart)
        {
            ChartChtExtensionDataAccess chartDataAccessLayer = new ChartChtExtensionDataAccess(DataSourceName);
            return chartDataAccessLayer.GetChartChtExtensionFromChart(chart);
        }

        /// <summary>
        /// Gets the chart and chart extension objects combined.
        /// </summary>
        /// <param name="DataSourceName">Database connection</param>
        /// <param name="ChartId">The account number of the chart to get.</param>
        /// <param name="assigningAuthority">The AssigningAuthority of the chart.</param>
        /// <returns>The full chart as Chart/chart extension object.</returns>
        public static ChartChtExtension FromChartID(string DataSourceName, string ChartId, string assigningAuthority)
        {
            ChartChtExtensionDataAccess chartDataAccessLayer = new ChartChtExtensionDataAccess(DataSourceName);
            return chartDataAccessLayer.GetChartChtExtensionFromID(ChartId, assigningAuthority);
        }

        /// <summary>
        /// Inserts the chart extension and chart.
        /// </summary>
        /// <param name="DataSourceName">Database connection</param>
        /// <param name="chartChtExtension">Required to insert the chart extension.</param>
        /// <returns></returns>
        public static bool Insert(string DataSourceName, ChartChtExtension chartChtExtension)
        {
            ChartChtExtensionDataAccess chartChtExtensionDataAccess = new ChartChtExtensionDataAccess(DataSourceName);
            return chartChtExtensionDataAccess.Insert(chartChtExtension);
        }
    }
}
