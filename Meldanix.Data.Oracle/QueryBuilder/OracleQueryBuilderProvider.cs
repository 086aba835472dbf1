using Meldanix.Data.DataProvider.QueryBuilder;

namespace Meldanix.Data.Oracle.QueryBuilder
{
    /// <summary>
    /// Provides Oracle capable query builders.
    /// </summary>
    internal class OracleQueryBuilderProvider : QueryBuilderProvider
    {
        /// <summary>
        /// A factory is kept rather than one node builder, because every query builder made below
        /// needs its own builder.
        /// </summary>
        private QueryNodeBuilderFactory _queryNodeBuilderFactory;
        private readonly DataTypeConverter _dataTypeConverter;

        //===============================================================
        /// <summary>
        /// Initializes the OracleQueryBuilderProvider
        /// </summary>
        /// <param name="queryNodeBuilderFactory">The factory used to create QueryNodeBuilders.</param>
        /// <param name="dataTypeConverter">A converter to translate SQL data types to Oracle platform data types.</param>
        public OracleQueryBuilderProvider(QueryNodeBuilderFactory queryNodeBuilderFactory, DataTypeConverter dataTypeConverter)
        {
            // Checked here so a missing dependency fails when the provider is made, not on the
            // first query.
            Guard.VerifyArgumentNotNull(queryNodeBuilderFactory, nameof(queryNodeBuilderFactory));
            Guard.VerifyArgumentNotNull(dataTypeConverter, nameof(dataTypeConverter));
            _queryNodeBuilderFactory = queryNodeBuilderFactory;
            _dataTypeConverter = dataTypeConverter;
        }

        //===============================================================
        /// <summary>
        /// Creates a new instance of OracleQueryBuilder.OracleDeleteQueryBuilder
        /// </summary>
        /// <returns></returns>
        public override DeleteQueryBuilder CreateDeleteQueryBuilder()
        {
            // Delete, select and update get a new node builder from the factory on each call, so
            // builders never share query text.
            return new OracleDeleteQueryBuilder(_queryNodeBuilderFactory.Create(), _dataTypeConverter);
        }
        //===============================================================
        /// <summary>
        /// Creates a new instance of OracleQueryBuilder.OracleInsertQueryBuilder
        /// </summary>
        /// <returns></returns>
        public override InsertQueryBuilder CreateInsertQueryBuilder()
        {
            // Insert receives the factory itself rather than one builder.
            return new OracleInsertQueryBuilder(_queryNodeBuilderFactory, _dataTypeConverter);
        }
        //===============================================================
        /// <summary>
        /// Creates a new instance of OracleQueryBuilder.OracleSelectQueryBuilder
        /// </summary>
        /// <returns></returns>
        public override SelectQueryBuilder CreateSelectQueryBuilder()
        {
            return new OracleSelectQueryBuilder(_queryNodeBuilderFactory.Create(), _dataTypeConverter);
        }
        //===============================================================
        /// <summary>
        /// Creates a new instance of OracleQueryBuilder.OracleUpdateQueryBuilder
        /// </summary>
        /// <returns></returns>
        public override UpdateQueryBuilder CreateUpdateQueryBuilder()
        {
            return new OracleUpdateQueryBuilder(_queryNodeBuilderFactory.Create(), _dataTypeConverter);
        }
    }
}
