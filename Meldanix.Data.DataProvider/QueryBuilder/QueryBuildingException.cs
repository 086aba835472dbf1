using System;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// An exception that is thrown when a query fails to be constructed properly.
    /// </summary>
    public class QueryBuildingException : Exception
    {
        /// <inheritdoc />
        public QueryBuildingException() : base()
        {
        }

        /// <inheritdoc />
        public QueryBuildingException(string message) : base(message)
        {
        }

        /// <inheritdoc />
        public QueryBuildingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
