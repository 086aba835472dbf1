/*
 * Groups keyword conditions under a record type ID that defaults to 0, with a relation to the next
 * record that defaults to "OR"; none of these change after construction.
 */
using System.Collections.Generic;

namespace Meldanix.Search
{
    public class QueryRecord
    {
        public QueryRecord(IEnumerable<QueryKeyword> queryKeywords, long recordTypeID = 0, string relationToNextRecord = "OR")
        {
            RecordTypeID = recordTypeID;
            QueryKeywords = queryKeywords;
            RelationToNextRecord = relationToNextRecord;
        }

        public long RecordTypeID { get; }
        public string RelationToNextRecord { get; }
        public IEnumerable<QueryKeyword> QueryKeywords { get; }
    }
}
