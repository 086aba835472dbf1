using System;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The where clause of the query expression form of a select or update
    /// (<c>(from q in query where condition select q).EndQuery</c>): each comparison of the
    /// condition is written into the query's WHERE in order, joined with AND, as the chained form
    /// <c>.Where.Column(c).Equals.Value.And...</c> writes it. The builder adds a connector each
    /// time And is read, so And is read only between two comparisons.
    /// </summary>
    public static class QueryExpressionExtensions
    {
        public static IPostWhereValue Where(this IWhere query, Func<QueryTerm, QueryCondition> condition)
        {
            IPostWhereValue written = null;
            foreach (QueryCondition.Comparison comparison in condition(new QueryTerm()).Comparisons)
            {
                IWhereColumn<IWhereOperator> next = written == null ? query.Where : written.And;
                IWhereValue value = next.Column(comparison.Column).Equals;
                written = comparison.IsConstant ? value.ConstantValue(comparison.ConstantValue) : value.Value;
            }
            return written;
        }

        public static IModifierConnector<T> Where<T>(this IUpdateConnector<T> update, Func<QueryTerm, QueryCondition> condition) where T : DataObject
        {
            IModifierConnector<T> written = null;
            foreach (QueryCondition.Comparison comparison in condition(new QueryTerm()).Comparisons)
            {
                IModifierBeginScope<T> next = written == null ? update.Where : written.And;
                IModifierValue<T> value = next.Column(comparison.Column).Equals;
                written = comparison.IsConstant ? value.ConstantValue(comparison.ConstantValue) : value.Value;
            }
            return written;
        }
    }
}
