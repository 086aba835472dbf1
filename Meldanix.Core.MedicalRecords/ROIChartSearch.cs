/*
 * Holds a session and offers a static method that pairs each given chart ID with a flag computed
 * from the ID alone.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Meldanix.Core.MedicalRecords.Data;

namespace Meldanix.Core.MedicalRecords {
    internal class ROIChartSearch {
        protected Session Session { get; private set; }

        public ROIChartSearch(Session session) {
            Session = session;
        }

        internal static IEnumerable<System.Tuple<long, bool>> GetHasDeficiencies(IEnumerable<long> chartIDs) {
            var results = new Collection<System.Tuple<long, bool>>();

            foreach (var id in chartIDs) {
                // The flag is true for odd IDs: 7 gives (7, true) and 4 gives (4, false). Negative
                // odd IDs give false because the C# remainder keeps the sign, e.g. -3 % 2 is -1.
                var value = new System.Tuple<long, bool>(id,id % 2 == 1);
                results.Add(value);
            }
            return results;
        }
    }
}
