
/*
 * Serializes a query keyword as a QueryKeyword element holding the keyword, the query operator and
 * the relation. The keyword is serialized through a KeywordSerializer made once per instance, so
 * it follows that serializer's rules; for example, a blank keyword carries no value.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters.Serializers
{
    internal class QueryKeywordSerializer : FullSerializer<QueryKeyword>
    {
        protected override string ElementListName => "QueryKeyword";

        internal KeywordSerializer KeywordSerializer { get; }

        public QueryKeywordSerializer()
        {
            KeywordSerializer = new KeywordSerializer();
        }

        public override Meldanix.Types.Element Serialize(QueryKeyword item)
        {
            var retVal = new Meldanix.Types.Element("QueryKeyword");
            retVal.Properties.Add("Keyword", KeywordSerializer.Serialize(item.Keyword));
            retVal.Properties.Add("Operator", item.Operator);
            retVal.Properties.Add("Relation", item.Relation);

            return retVal;
        }
    }
}
