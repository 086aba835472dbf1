using System;

namespace Meldanix.Data.StaticQuery
{
    /// <summary>
    /// The where clause of the query expression form of a select or update
    /// (<c>(from q in query where condition select q).EndQuery</c>): each comparison of the
    /// condition is written into the query's WHERE in order, joined with AND, as the chained form
    /// <c>.Where.Column(c).Equals.Value.And...</c> writes it.
    /// </summary>
    public static class QueryExpressionExtensions
    {
        public static IPostWhereValue Where(this IWhere query, Func<QueryTerm, QueryCondition> condition)
        {
            IWhereColumn<IWhereOperator> next = query.Where;
            IPostWhereValue written = null;
            foreach (QueryCondition.Comparison comparison in condition(new QueryTerm()).Comparisons)
            {
                IWhereValue value = next.Column(comparison.Column).Equals;
                written = comparison.IsConstant ? value.ConstantValue(comparison.ConstantValue) : value.Value;
                next = written.And;
            }
            return written;
        }

        public static IModifierConnector<T> Where<T>(this IUpdateConnector<T> update, Func<QueryTerm, QueryCondition> condition) where T : DataObject
        {
            IModifierBeginScope<T> next = update.Where;
            IModifierConnector<T> written = null;
            foreach (QueryCondition.Comparison comparison in condition(new QueryTerm()).Comparisons)
            {
                IModifierValue<T> value = next.Column(comparison.Column).Equals;
                written = comparison.IsConstant ? value.ConstantValue(comparison.ConstantValue) : value.Value;
                next = written.And;
            }
            return written;
        }
    }
}
