/*
 * Carries the result of DynamicQueryWhere.Build: the merged where clause builder, whether any
 * merged piece required parameter suppression, and the row limit taken from a MAXROWCOUNT piece,
 * which is 0 when none was given.
 */
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.DynamicQuery
{
    internal class DynamicWhereClauseBuilder
    {
        internal DynamicWhereClauseBuilder(WhereClauseBuilder builder, bool suppressParameterization, int maxRowCount)
        {
            this.Builder = builder;
            this.SuppressParameterization = suppressParameterization;
            this.MaxRowCount = maxRowCount;
        }

        internal WhereClauseBuilder Builder { get; }

        internal bool SuppressParameterization { get; }

        internal int MaxRowCount { get; }
    }
}
