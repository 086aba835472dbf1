using System.Collections.Generic;
using Meldanix.Core.ERS;

namespace Meldanix.Core.ExternalListener
{
    /// <summary>
    /// Structure representation of ERS Doc type / url mapping... This will be helper class for external listener
    /// To minimize the number of SQL queries.
    /// </summary>
    public class ERSDocumentType
    {
        /// <summary>
        /// The URL(s) to request for this doc type and mode.
        /// </summary>
        public List<Url> Urls { get; set; }

        /// <summary>
        /// The document type ID.
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// Spec URL object. Holds the url id, the server mode, the url granularity and
        /// the external system number.
        /// </summary>
        public class Url
        {
            /// <summary>
            /// The unique id for the url...
            /// </summary>
            public long ID { get; set; }

            /// <summary>
            /// Built by casting the url config flags column.
            /// </summary>
            public ERSServerMode Mode { get; set; }

            /// <summary>
            /// Taken from the doc type mapping row's flags, not the url config.
            /// </summary>
            public long UrlGranularity { get; set; }
            public long ExtSystemNum { get; set; }
        }
    }
}
