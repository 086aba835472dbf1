/*
 * Abstract base for searches that return typed result lists. It declares an assigned search that
 * also reports the actual result count and an unassigned search. It keeps the session given to the
 * constructor and a maximum result count read lazily from the data source's medical system
 * settings.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords
{
    internal abstract class UnitySearchBase<T, Tlist>
        where T : ISearchResult
        where Tlist : IList<T>
    {
        abstract internal Tlist SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount);

        abstract internal Tlist SearchUnassigned(IEnumerable<SearchField> fields);

        protected Session Session { get; private set; }

        /// <summary>
        /// The first read fetches MaxChartSearchResultLimit and keeps it; after that read, or after
        /// a set, the settings are not consulted again for this instance.
        /// </summary>
        internal long MaximumResults
        {
            get
            {
                if (!_maxresults.HasValue)
                {
                    _maxresults = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MaxChartSearchResultLimit;
                }
                return _maxresults.Value;
            }
            set
            {
                _maxresults = value;
            }
        }

        private Nullable<long> _maxresults = null;

        protected UnitySearchBase(Session session)
        {
            Session = session;
        }
    }
}
