using System;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// An abstract base class for all query builder providers to extend.
    /// </summary>
    public abstract class QueryBuilderProvider
    {
        /// <summary>
        /// Creates an instance of a delete query builder for the extending provider
        /// </summary>
        /// <returns>An instance of the DeleteQueryBuilder</returns>
        public abstract DeleteQueryBuilder CreateDeleteQueryBuilder();

        /// <summary>
        /// Creates an instance of an update query builder for the extending provider
        /// </summary>
        /// <returns>An instance of the UpdateQueryBuilder</returns>
        public abstract UpdateQueryBuilder CreateUpdateQueryBuilder();

        /// <summary>
        /// Creates an instance of an insert query builder for the extending provider
        /// </summary>
        /// <returns>An instance of the InsertQueryBuilder</returns>
        public abstract InsertQueryBuilder CreateInsertQueryBuilder();

        /// <summary>
        /// Creates an instance of a select query builder for the extending provider
        /// </summary>
        /// <returns>An instance of the SelectQueryBuilder</returns>
        public abstract SelectQueryBuilder CreateSelectQueryBuilder();
    }

    /// <summary>
    /// Settings handed to query builder providers. Only code inside this assembly can set them.
    /// </summary>
    public sealed class QueryBuilderProviderConfiguration
    {
        public Boolean Use64BitIntegers { get; internal set; }
        public Boolean UseUnicode { get; internal set; }
        public Boolean IsOnBaseDatabase { get; internal set; }
        public Logger Logger { get; internal set; }
    }
}
