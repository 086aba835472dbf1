using System;
using System.Data;

namespace Meldanix.Workflow.Data
{
    /// <summary>
    /// Interface for database utilities
    /// </summary>
    public interface IDatabaseUtils
    {
        /// <summary>
        /// Retrieves the current UTC database date and time
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        DateTime GetUTCDatabaseTime(string dataSourceName);

        /// <summary>
        /// Executes an IDataReader using the data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="cop">The COP for the command to be executed</param>
        /// <returns>An IDataReader object for the object</returns>
        IDataReader ExecuteReader(string dataSourceName, object cop);

        /// <summary>
        /// Executes a scalar command using the data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        /// <param name="cop">The COP for the command to be executed</param>
        /// <returns>An object for the scalar value returned</returns>
        object ExecuteScalar(string dataSourceName, object cop);
    }
}
