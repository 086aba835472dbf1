/*
 * Answers whether any charts exist in the named data source by creating a new ROIChartDataAccess
 * for that name and returning its HasCharts result. Each call builds a fresh data-access object
 * and keeps nothing between calls.
 */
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
namespace Meldanix.Core.MedicalRecords.ROI
{
    using Meldanix.Core.MedicalRecords.ROI.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data;
    using Meldanix.Common;

    public class ROIChart : Chart
    {
         /// <summary>
        /// Gets a value indicating whether any charts exist.
        /// </summary>
        internal static bool HasCharts(string datasourceName)
        {
            var dataAccess = new ROIChartDataAccess(datasourceName);
            return dataAccess.HasCharts();
        }
    }
}
