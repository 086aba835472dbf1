/*
 * Holds a subquery builder and a suppression flag, and turns the builder into SQL text. A select
 * builder is built, compiled with the query builder provider from the given database properties,
 * optionally has parameterization suppressed, and has its parameter markers replaced with question
 * marks. A hand-rolled builder's SQL is returned unchanged, and any other builder type throws.
 */
using System;
using System.Text.RegularExpressions;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data
{
    /// <summary>
    /// A container class providing properties for SubQuery methods
    /// </summary>
    public sealed class SubQueryProperties
    {
        #region Internal Properties
        internal SubQueryProperties(bool suppressionRequired, ISubQueryBuilder subQueryBuilder)
        {
            IsParameterSuppressionRequired = suppressionRequired;
            SubQueryBuilder = subQueryBuilder;
        }

        /// <summary>
        /// <para>Creates a SELECT SQL Query</para>
        /// </summary>
        /// <returns>the SQL string for a SELECT query</returns>
        [Obsolete("This is being changed to internal in the future")]
        public String CreateSQLQuery(DatabaseProperties dbProps)
        {
            string selectSql;
            var selectBuilder = SubQueryBuilder as SelectBuilder;
            if (selectBuilder != null)
            {
                // dbProps is checked only on this path, so a hand-rolled builder works even with
                // null properties.
                Guard.VerifyArgumentNotNull(dbProps, "dbProps");
                var compiledQuery = selectBuilder.Build().SelectQuery.CompileQuery(dbProps.CreateQueryBuilderProvider());
                // When suppression is set, the suppressed form replaces the compiled query before
                // its SQL text is read.
                if (IsParameterSuppressionRequired)
                    compiledQuery = compiledQuery.SuppressParameterization();
                selectSql = _regex.Replace(compiledQuery.SqlText, "?");
            }
            else
            {
                var handRolledSQLBuilder = SubQueryBuilder as HandRolledSQLBuilder;
                if (handRolledSQLBuilder != null)
                {
                    selectSql = handRolledSQLBuilder.Sql;
                }
                else
                {
                    throw new InvalidOperationException(String.Format("SubQuery of type {0} is not supported", SubQueryBuilder.GetType()));
                }
            }
            return selectSql;
        }

        internal bool IsParameterSuppressionRequired { get; }

        internal ISubQueryBuilder SubQueryBuilder { get; }
        #endregion

        #region Private Members
        private const string PARAMETER_REGEX = @"(@p\d+)|(\:\d+)";
        private static readonly Regex _regex = new Regex(PARAMETER_REGEX);

        #endregion
    }
}
