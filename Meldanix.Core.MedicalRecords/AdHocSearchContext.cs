/*
 * Serves the ad hoc and search contexts. A chart is loaded with its extended properties and opened
 * only when the shared rule chain in MedicalRecordsContext.ApplyAccessRights allows the session
 * user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;

using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords
{
    internal class AdHocSearchContext : MedicalRecordsContext
    {
        public AdHocSearchContext(Session session)
            : base(session)
        { }

        public override Chart GetChart(long chartID)
        {
            ChartDataAccess da = new ChartDataAccess(this.Session);
            Chart chart = da.GetChart(chartID, true);

            if (chart != null)
            {
                applyAccessRights(chart);
            }

            return chart;
        }

        protected override Chart applyAccessRights(Chart chart)
        {
            // ApplyAccessRights has already cleared AccessRights on this chart, so a refused chart
            // ends up explicitly closed rather than left as it was loaded.
            if (ApplyAccessRights(Session, chart))
            {
                this.grantAccess(chart);
            }

            return chart;
        }
    }
}
