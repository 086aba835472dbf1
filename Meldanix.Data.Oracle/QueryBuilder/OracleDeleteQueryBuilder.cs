using Meldanix.Data.DataProvider.DatabaseOperation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Meldanix.Data.DataProvider.QueryBuilder;
using Meldanix.Data.Oracle.DatabaseOperation;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// An implementation of DeleteQueryBuilder for Oracle
    /// </summary>
    internal class OracleDeleteQueryBuilder : DeleteQueryBuilder
    {
        //=======================================================================
        IEnumerable<IWhereItem> _whereItems;
        /// <summary>
        /// Table alias placed after the table name; Build refuses to run when it is null or empty.
        /// </summary>
        string _alias;
        TableDefinition _tableDefinition;
        /// <summary>
        /// Zero, the default, or any negative value means no row limit.
        /// </summary>
        int _maxRowCount;
        private readonly QueryNodeBuilder _queryNodeBuilder;
        private readonly DataTypeConverter _dataTypeConverter;

        //===============================================================
        /// <summary>
        /// Initializes the OracleQueryBuilder.OracleDeleteQueryBuilder
        /// </summary>
        /// <param name="queryNodeBuilder">The builder to use to create Oracle queries.</param>
        /// <param name="dataTypeConverter"></param>
        internal OracleDeleteQueryBuilder(QueryNodeBuilder queryNodeBuilder, DataTypeConverter dataTypeConverter)
        {
            Guard.VerifyArgumentNotNull(queryNodeBuilder, nameof(queryNodeBuilder));
            Guard.VerifyArgumentNotNull(dataTypeConverter, nameof(dataTypeConverter));
            _queryNodeBuilder = queryNodeBuilder;
            _dataTypeConverter = dataTypeConverter;
        }

        /// <summary>
        ///  Sets the where clause.
        /// </summary>
        /// <param name="whereItems"></param>
        /// <returns></returns>
        public override DeleteQueryBuilder AddWhereClause(IEnumerable<IWhereItem> whereItems)
        {
            // Passing null leaves the field null, so a later call can still set the clause; an
            // empty collection counts as set.
            if (_whereItems != null)
            {
                throw new InvalidOperationException("The WHERE clause can only be set once on DeleteQueryBuilder");
            }
            _whereItems = whereItems;
            return this;
        }

        public override DeleteQueryBuilder SetMaxRowCount(int maxRowCount)
        {
            _maxRowCount = maxRowCount;
            return this;
        }

        //===============================================================
        /// <summary>
        /// Sets the table that this DELETE query applies to.
        /// </summary>
        /// <param name="tableDefinition">The table definition of the table that this DELETE query applies to.</param>
        /// <returns></returns>
        public override DeleteQueryBuilder SetTable(TableDefinition tableDefinition)
        {
            _tableDefinition = tableDefinition;
            return this;
        }

        //===============================================================
        /// <summary>
        /// Sets the table alias used in the where clause
        /// </summary>
        /// <param name="tableAlias"></param>
        public override DeleteQueryBuilder UseTableAlias(string tableAlias)
        {
            _alias = tableAlias;
            return this;
        }

        //===============================================================
        /// <summary>
        /// Builds a CompiledQuery for the DELETE statement.
        /// </summary>
        /// <returns>The CompiledQuery.</returns>
        public override CompiledQuery Build()
        {
            // Validation happens here rather than in the setters, so the setters may be called in
            // any order before Build.
            Guard.StringIsNotNullOrEmpty(_alias, nameof(_alias));
            Guard.VerifyArgumentNotNull(_tableDefinition, nameof(_tableDefinition));

            // Example: schema HR, table ORDERS and alias o give DELETE FROM HR.ORDERS o.
            _queryNodeBuilder.Append("DELETE FROM " + _tableDefinition.SchemaName + "." + _tableDefinition.TableName + " " + _alias);

            // An empty where collection is treated like none, so no WHERE keyword is written.
            if ((_whereItems != null) && _whereItems.Any())
            {
                OracleWhereItemVisitor.Create(_queryNodeBuilder, _dataTypeConverter, new OracleParameterVisitorAdapter(_dataTypeConverter), new OracleConditionDatabaseColumnVisitor(_queryNodeBuilder))
                    .AppendWhereClause(_whereItems);
            }
            if (_maxRowCount > 0)
            {
                // The ROWNUM test must join an existing WHERE clause with AND, or open one itself;
                // otherwise the SQL would have two WHERE keywords or none.
                if ((_whereItems != null) && _whereItems.Any())
                {
                    _queryNodeBuilder.Append(" AND");
                }
                else
                {
                    _queryNodeBuilder.Append(" WHERE");
                }
                // Example: a limit of 500 with no where items yields DELETE FROM HR.ORDERS o WHERE
                // ROWNUM <= 500; invariant culture keeps the number's text independent of the
                // current culture.
                _queryNodeBuilder.Append(" ROWNUM <= " + _maxRowCount.ToString(CultureInfo.InvariantCulture));
            }
            return new OracleQueryNodeCompiledQuery(_queryNodeBuilder);
        }
    }
}
