/*
 * Holds one keyword condition that cannot change after construction: a keyword type ID, a value,
 * an operator that defaults to "=" and a relation to the next keyword that defaults to "OR".
 */
namespace Meldanix.Search
{
    public class QueryKeyword
    {
        public QueryKeyword(long keywordTypeID, string value, string keywordOperator = "=", string relationToNextKeyword = "OR")
        {
            KeywordTypeID = keywordTypeID;
            Value = value;
            KeywordOperator = keywordOperator;
            RelationToNextKeyword = relationToNextKeyword;
        }

        public long KeywordTypeID { get; }
        public string KeywordOperator { get; }
        public string RelationToNextKeyword { get; }
        public string Value { get; }
    }
}
