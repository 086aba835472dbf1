/*
 * Abstract base for chart searches. It keeps the session given at construction, readable only by
 * subclasses, and requires each subclass to return the charts for a set of search fields along
 * with a result count.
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
    internal abstract class ChartSearchBase
    {
        protected Session Session { get; private set; }

        protected ChartSearchBase(Session session)
        {
            Session = session;
        }

        internal abstract ChartList GetCharts(IEnumerable<SearchField> fields, out long actualResultsCount);
    }
}
