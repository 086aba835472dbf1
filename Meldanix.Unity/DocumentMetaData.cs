/*
 * Holds one document's creator, stored and document dates, revision limits and status as one value
 * type.
 */
using System;

namespace Meldanix.Unity
{
    internal struct DocumentMetaData
    {
        public long CreatedByUserID;

        public DateTime DateStored;

        public DateTime DocDate;

        public long LatestAllowedRevisionId;

        public long MaximumRevisionId;

        public DocumentStatus Status;
    }
}
