/*
 * Answers whether the data source holds any chart at all. It uses a shared static query that
 * fetches at most one chart number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.ROI.Data
{
    internal class ROIChartDataAccess : DataAccessBase
    {
        private Session _session;

        /// <summary>
        /// Keeps the session and takes the data source name from it. The string constructor leaves
        /// _session null.
        /// </summary>
        internal ROIChartDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        public ROIChartDataAccess(string datasourceName)
            :base(datasourceName)
        {
        }

        internal bool HasCharts()
        {
            // A non-null result means at least one chart row exists. Because the query caps the
            // row count at one, no more than a single row is fetched whatever the table size.
            return _getTopOneChart.Execute(NewDataOperation()) != null;
        }

        /// <summary>
        /// This field is static, so one query object is shared by all instances.
        /// </summary>
        private static IQuery _getTopOneChart = Select.Columns(chart.Columns.CHTNUM)
                                                  .From<chart>()
                                                  .Where
                                                  .MAXROWCOUNT(1)
                                                  .EndQuery;
    }
}
