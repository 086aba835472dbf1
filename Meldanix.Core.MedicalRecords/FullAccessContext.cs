/*
 * Grants every chart this context loads or lists, with no rule checked. The static GrantFullAccess
 * helpers set AccessRights to true on one chart, or on each chart of a list, without needing a
 * context or session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    internal class FullAccessContext : MedicalRecordsContext
    {
        public FullAccessContext(Session session)
            : base(session)
        { }

        protected override Chart applyAccessRights(Chart chart)
        {
            return this.grantAccess(chart);
        }

        public static ChartList GrantFullAccess(ChartList charts)
        {
            // The list must not be null; charts are changed in place and the same list is
            // returned.
            for (int i = 0; i < charts.Count; i++)
            {
                charts[i].AccessRights = true;
            }

            return charts;
        }

        public static Chart GrantFullAccess(Chart chart)
        {
            chart.AccessRights = true;
            return chart;
        }
    }
}
