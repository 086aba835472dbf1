/*
 * Chart search for chart access administration. It hands the search fields straight to its data
 * access class and returns that class's charts and result count unchanged, with no confidentiality
 * filtering or truncation handling here.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords
{
    internal class ChartAccessAdminSearch : ChartSearchBase
    {
        public ChartAccessAdminSearch(Session session)
            : base(session) { }

        internal override ChartList GetCharts(IEnumerable<SearchField> fields, out long actualResultsCount)
        {
            ChartAccessAdminSearchDataAccess da = new ChartAccessAdminSearchDataAccess(Session);

            return da.GetCharts(fields, out actualResultsCount);
        }
    }
}
