using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// MedicalRecords context class for users who are only viewing the MR.
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.FullAccessContext" />
    internal class MedicalRecordViewingContext : FullAccessContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MedicalRecordViewingContext"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public MedicalRecordViewingContext(Session session)
            : base(session)
        { }

        /// <summary>
        /// For a viewer apply access rights.
        /// </summary>
        /// <param name="chartName">Name of the chart.</param>
        /// <param name="assigningAuthority">The assigning authority.</param>
        /// <returns></returns>
        public override Chart GetChart(string chartName, string assigningAuthority)
        {
            // The chart is looked up by name and assigning authority with the NoMRControlSys
            // variant, and access rights are then applied on top.
            Chart chart = Chart.GetChartNoMRControlSys(Session, chartName, assigningAuthority);
            if (chart != null)
            {
                // The return value of applyAccessRights is ignored, so it must adjust the same
                // chart instance.
                applyAccessRights(chart);
            }

            return chart;
        }
    }
}
