/*
 * Collects search criteria: an optional date range, custom query ID and result limit, plus lists
 * of document type IDs, document IDs and keyword records that callers fill in place.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Search
{
    public class DocumentQuery
    {
        /// <summary>
        /// The lists are readonly and have no setters, so callers can add or clear items but cannot
        /// replace a list or set it to null.
        /// </summary>
        private readonly List<long> _documentTypeIds = new List<long>();
        private readonly List<long> _documentIds = new List<long>();
        private readonly List<QueryRecord> _keywords = new List<QueryRecord>();

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public long? CustomQueryID { get; set; }

        public List<long> DocumentTypeIDs
        {
            get
            {
                return _documentTypeIds;
            }
        }
        public List<long> DocumentIDs
        {
            get
            {
                return _documentIds;
            }
        }
        public List<QueryRecord> Keywords
        {
            get
            {
                return _keywords;
            }
        }

        /// <summary>
        /// This class never substitutes DefaultMaxResult for a null MaxResults.
        /// </summary>
        public const int DefaultMaxResult = 2000;
        public int? MaxResults { get; set; }
    }
}
