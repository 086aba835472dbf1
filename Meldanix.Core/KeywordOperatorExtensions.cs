/*
 * Maps each keyword operator to the SQL comparison text the query builders write between a column
 * and its value. Several operators share one text, and any operator not listed falls back to
 * equality.
 */
using Meldanix.Keywords;

namespace Meldanix.Core
{
    /// <summary>
    /// The SQL comparison of a keyword operator, as the query builders write it between a
    /// column and its value.
    /// </summary>
    internal static class KeywordOperatorExtensions
    {
        internal static string OperatorAsString(this KeywordOperator op)
        {
            switch (op)
            {
                case KeywordOperator.LessThan:
                    return "<";
                case KeywordOperator.GreaterThan:
                    return ">";
                case KeywordOperator.LessThanEqual:
                    return "<=";
                case KeywordOperator.GreaterThanEqual:
                    return ">=";
                case KeywordOperator.NotEqual:
                case KeywordOperator.DoesNotEqualNullOrBlank:
                    return "<>";
                case KeywordOperator.IsNull:
                    return "IS NULL";
                case KeywordOperator.IsNotNull:
                    return "IS NOT NULL";
                case KeywordOperator.In:
                    return "IN";
                case KeywordOperator.NotIn:
                    return "NOT IN";
                // Contains, IsLike and Like all give LIKE; the returned text holds no wildcards,
                // so any pattern must come with the value.
                case KeywordOperator.Contains:
                case KeywordOperator.IsLike:
                case KeywordOperator.Like:
                    return "LIKE";
                // Every operator without its own case gets "=", so it compiles to an equality
                // test.
                default:
                    return "=";
            }
        }
    }
}
