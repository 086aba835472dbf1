/*
 * Denies every chart: applyAccessRights sets AccessRights to false whatever its earlier value, so
 * base loads and lists come back closed. The static DenyAccess helpers do the same for one chart
 * or a list without a context.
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
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.MedicalRecords
{
    internal class NoAccessContext : MedicalRecordsContext
    {
        public NoAccessContext(Session session)
            : base(session)
        { }

        protected override Chart applyAccessRights(Chart chart)
        {
            chart.AccessRights = false;
            return chart;
        }

        public static ChartList DenyAccess(ChartList charts)
        {
            // Charts are changed in place; a null list throws.
            for (int i = 0; i < charts.Count; i++)
            {
                charts[i].AccessRights = false;
            }

            return charts;
        }

        public static Chart DenyAccess(Chart chart)
        {
            chart.AccessRights = false;
            return chart;
        }
    }
}
