using Meldanix.Keywords;
using Meldanix.ReportingDashboards.Shared.Enumerations;

namespace Meldanix.Core.ReportServices.QueryEngines
{
    /// <summary>
    /// Translates the report input operators into the keyword operator and relation that a
    /// document query takes with each keyword value.
    /// </summary>
    internal static class OperatorExtensions
    {
        /// <summary>
        /// Translates the logical operator into a KeywordOperator; an operator with no keyword
        /// counterpart gives the default (Equal).
        /// </summary>
        internal static KeywordOperator GetKeywordOperator(this LogicalOperator op)
        {
            switch (op)
            {
                case LogicalOperator.Equal: return KeywordOperator.Equal;
                case LogicalOperator.GreaterThan: return KeywordOperator.GreaterThan;
                case LogicalOperator.GreaterThanEquals:
                case LogicalOperator.GreaterThanOrEqual: return KeywordOperator.GreaterThanEqual;
                case LogicalOperator.LessThan: return KeywordOperator.LessThan;
                case LogicalOperator.LessThanEquals:
                case LogicalOperator.LessThanOrEqual: return KeywordOperator.LessThanEqual;
                case LogicalOperator.NotEqualTo:
                case LogicalOperator.NotEqual: return KeywordOperator.NotEqual;
                case LogicalOperator.IsNull: return KeywordOperator.IsNull;
                case LogicalOperator.IsNotNull: return KeywordOperator.IsNotNull;
                case LogicalOperator.In: return KeywordOperator.In;
                case LogicalOperator.NotIn: return KeywordOperator.NotIn;
                case LogicalOperator.Contains: return KeywordOperator.Contains;
            }
            return default(KeywordOperator);
        }

        /// <summary>Translates the binary operator into the relation to the next keyword.</summary>
        internal static KeywordRelation GetKeywordRelation(this BinaryOperator op)
        {
            return op == BinaryOperator.Or ? KeywordRelation.Or : KeywordRelation.And;
        }
    }
}
