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
    /// Medical context class for restricting internal mail access to a chart
    /// </summary>
    /// <seealso cref="Meldanix.Core.MedicalRecords.MedicalRecordsContext" />
    internal class InternalMailContext : MedicalRecordsContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMailContext"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public InternalMailContext(Session session)
            : base(session)
        { }

        /// <summary>
        /// Applies the access rights to the chart.
        /// </summary>
        /// <param name="chart">The chart.</param>
        /// <returns></returns>
        protected override Chart applyAccessRights(Chart chart)
        {
            // The decision is delegated to the shared static check, and access is granted only if
            // that check returns true.
            if (MedicalRecordsContext.ApplyAccessRights(Session, chart))
            {
                grantAccess(chart);
            }

            return chart;
        }
    }
}
