using Meldanix.Data.DataProvider.QueryBuilder;
using System;

namespace Meldanix.Data.DynamicQuery
{
    /// <summary>
    /// Defines an easy way to construct dynamic delete queries.
    /// </summary>
    public sealed class DynamicDelete
    {
        /// <summary>
        /// Only one delete is kept; calling Add(Delete) again replaces the earlier one.
        /// </summary>
        private Delete _delete;
        private DynamicQueryWhere _dynamicQueryWhere;
        private bool _suppressParameterization;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicDelete"/> class.
        /// </summary>
        public DynamicDelete()
        { }

        /// <summary>
        /// Adds a delete.
        /// </summary>
        /// <param name="delete">The delete.</param>
        /// <exception cref="ArgumentNullException"><paramref name="delete"/> is <c>null</c>.</exception>
        public void Add(Delete delete)
        {
            Guard.VerifyArgumentNotNull(delete, nameof(delete));

            _delete = delete;
        }

        /// <summary>
        /// Adds the where clause.
        /// </summary>
        /// <param name="where">The where.</param>
        /// <param name="connector">The connector.</param>
        /// <exception cref="ArgumentNullException"><paramref name="where"/> is <c>null</c>.</exception>
        public void Add(Where where, Connector connector)
        {
            Guard.VerifyArgumentNotNull(where, nameof(where));

            if (_dynamicQueryWhere == null)
            {
                // Created lazily, so with no where clauses added, Compile adds no where clause to
                // the builder.
                _dynamicQueryWhere = new DynamicQueryWhere();
            }

            _dynamicQueryWhere.Add(where.DynamicWhereAPI, connector);
        }

        /// <summary>
        /// Compiles this delete.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">DynamicQueryDelete must have a Delete object added</exception>
        public IModifierQuery Compile()
        {
            // Compile requires a target table, so it fails if no Delete has been added.
            if (_delete == null)
            {
                throw new InvalidOperationException("DynamicQueryDelete must have a Delete object added");
            }

            var builder = _delete.Builder;

            // The where clauses are added to the Delete's own builder, so calling Compile again on
            // the same instances adds them again.
            processWhereClauses(builder);

            return new DeleteAPI(_delete.Builder, _suppressParameterization);
        }

        private void processWhereClauses(DeleteBuilder builder)
        {
            if (_dynamicQueryWhere != null)
            {
                DynamicWhereClauseBuilder whereBuilderResult = _dynamicQueryWhere.Build();
                builder.AddWhereClause(whereBuilderResult.Builder);
                // The parameterization flag is set here as a side effect of building the where
                // clauses, before DeleteAPI reads it.
                _suppressParameterization = whereBuilderResult.SuppressParameterization;
                // A row limit is applied only when it is positive; 0 or less leaves the delete
                // without a limit.
                if (whereBuilderResult.MaxRowCount > 0)
                {
                    builder.SetMaxRowCount(whereBuilderResult.MaxRowCount);
                }
            }
        }
    }
}
