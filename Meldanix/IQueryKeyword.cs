/*
 * Describes one keyword term of a query: the keyword, its KeywordRelation and its KeywordOperator.
 */
using Meldanix.Keywords;

namespace Meldanix
{
    public interface IQueryKeyword
    {
        IKeyword Keyword { get; }
        KeywordRelation Relation { get; }
        KeywordOperator Operator { get; }
    }
}
