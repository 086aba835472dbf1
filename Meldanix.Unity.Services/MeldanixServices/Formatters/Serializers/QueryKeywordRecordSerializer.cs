
/*
 * Serializes a query keyword record as a QueryRecord element whose KeywordRecordType property
 * holds the record's ID, along with its relation. The record's keywords are serialized as a nested
 * list by a QueryKeywordSerializer created once per instance and reused.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class QueryKeywordRecordSerializer : FullSerializer<QueryKeywordRecord>
    {
        protected override string ElementListName => "QueryRecord";

        internal QueryKeywordSerializer QueryKeywordSerializer { get; }

        public QueryKeywordRecordSerializer()
        {
            QueryKeywordSerializer = new QueryKeywordSerializer();
        }
        public override Meldanix.Types.Element Serialize(QueryKeywordRecord item)
        {
            var retVal = new Meldanix.Types.Element("QueryRecord");
            retVal.Properties.Add("KeywordRecordType", item.ID);
            retVal.Properties.Add("QueryKeywords", QueryKeywordSerializer.SerializeList(item.Keywords));
            retVal.Properties.Add("Relation", item.Relation);
            return retVal;
        }
    }
}
