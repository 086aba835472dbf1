/*
 * Holds one bookmarked page in a chart document, with the chart's MPIID recorded when
 * confidentiality code security is enabled. Equality compares only chart, document and page, so
 * two bookmarks that differ only in autoname, tab or MPIID count as the same bookmark.
 */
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
using System;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords
{
    /// <remarks>
    /// This class is not intended for client consumption. Subject to change without notice.
    /// </remarks>
    [Serializable]
    public class Bookmark : IEquatable<Bookmark>
    {
        /// <summary>
        ///     Empty constructor for serialization
        /// </summary>
        public Bookmark()
        {
        }

        /// <summary>
        /// The chart is loaded only when the EnableConfidentialityCodesSecurity setting is on;
        /// otherwise MPIID stays 0.
        /// </summary>
        public Bookmark(Session session, long chartID, long documentID, long pageID, string autoname, long tabID)
        {
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).EnableConfidentialityCodesSecurity)
            {
                var chart = Chart.GetChart(session, chartID);
                this.MPIID = chart.MPIID;
            }

            this.ChartID = chartID;
            this.DocumentID = documentID;
            this.PageID = pageID;
            this.DocumentAutoname = autoname;
            this.TabID = tabID;
        }

        public long ChartID { get; set; }
        public long DocumentID { get; set; }
        public string DocumentAutoname { get; private set; }
        public long PageID { get; set; }
        public long TabID { get; set; }
        public long MPIID { get; set; }

        /// <summary>
        /// Null is never equal. Example: chart 5, document 9 and page 3 on tab 1 equals the same
        /// chart, document and page on tab 2.
        /// </summary>
        public bool Equals(Bookmark other)
        {
            if (other == null)
            {
                return false;
            }

            return this.ChartID == other.ChartID && this.DocumentID == other.DocumentID && this.PageID == other.PageID;
        }
    }
}
