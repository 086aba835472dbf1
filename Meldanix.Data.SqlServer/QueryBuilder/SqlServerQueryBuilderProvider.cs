using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.SqlServer.QueryBuilder
{
    /// <summary>
    /// Provides access to SqlServer specific Query Builders
    /// </summary>
    internal class SqlServerQueryBuilderProvider : QueryBuilderProvider
    {
        private QueryBuilderConfiguration _config;
        private QueryNodeBuilderFactory _queryNodeBuilderFactory;

        internal SqlServerQueryBuilderProvider(
            QueryBuilderConfiguration config,
            QueryNodeBuilderFactory queryNodeBuilderFactory)
        {
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(queryNodeBuilderFactory, nameof(queryNodeBuilderFactory));

            _queryNodeBuilderFactory = queryNodeBuilderFactory;
            _config = config;
        }
  
        /// <summary>
        /// Creates a new delete query builder instance
        /// </summary>
        /// <returns>A new delete query builder</returns>
        public override DeleteQueryBuilder CreateDeleteQueryBuilder()
        {
            return new SqlServerDeleteQueryBuilder(_queryNodeBuilderFactory.Create(), getDataTypeConverter());
        }

        /// <summary>
        /// Create a new insert query builder instance
        /// </summary>
        /// <returns>A new insert query builder</returns>
        public override InsertQueryBuilder CreateInsertQueryBuilder()
        {
            // Unlike the other builders, insert receives the factory itself rather than one node
            // builder, so it can create node builders as it needs them.
            return new SqlServerInsertQueryBuilder(
                _queryNodeBuilderFactory,
                getDataTypeConverter());
        }

        /// <summary>
        /// Create a new select query builder instance
        /// </summary>
        /// <returns>A new select query builder</returns>
        public override SelectQueryBuilder CreateSelectQueryBuilder()
        {
            return new SqlServerSelectQueryBuilder(_queryNodeBuilderFactory.Create(), getDataTypeConverter());
        }

        /// <summary>
        /// Create a new update query builder instance
        /// </summary>
        /// <returns>A new update query builder</returns>
        public override UpdateQueryBuilder CreateUpdateQueryBuilder()
        {
            return new SqlServerUpdateQueryBuilder(_queryNodeBuilderFactory.Create(), getDataTypeConverter());
        }

        /// <summary>
        /// OnBase schema databases get a fresh converter built from the configuration each time,
        /// while all other databases share one SqlServerDataTypeConverter instance.
        /// </summary>
        private DataTypeConverter getDataTypeConverter()
        {
            if (_config.IsOnBaseDatabase)
            {
                return new OnBaseDataTypeConverter(_config);
            }
            return SqlServerDataTypeConverter.Instance;

        }
    }
}
