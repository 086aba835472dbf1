using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Data;
using System.Data;

namespace Meldanix.ReportingDashboards.Data
{
   /// <summary>
   /// An interface for executing queries against the external database.
   /// </summary>
   public interface IDataProviderExecutionDataAccess
   {
      #region Methods

      /// <summary>
      /// Executes an <see cref="ICoreAbsCompiledOperation" /> against the external database and returns the query results as a <see cref="IDataReader" />.
      /// </summary>
      /// <param name="dataSourceName">The name of the datasource where the external database is defined.</param>
      /// <param name="co">The <see cref="ICoreAbsCompiledOperation" /> to execute.</param>
      /// <param name="parameters">The parameters to pass into the underlying stored procedure call.</param>
      /// <returns>An <see cref="IDataReader" /> containing the results of the execution of the query.</returns>
      IDataReader ExecuteReader(string dataSourceName, ICoreAbsCompiledOperation co, params object[] parameters);

      /// <summary>
      /// Executes an <see cref="IQuery" /> against the external database and returns the query results as a <see cref="IDataReader" />.
      /// </summary>
      /// <param name="dataSourceName">The name of the datasource where the external database is defined.</param>
      /// <param name="query">The query to execute.</param>
      /// <param name="parameters">The parameters to pass into the underlying stored procedure call.</param>
      /// <returns>An <see cref="IDisposableResults" /> that contains results for one or more query results from the database. Allows the user to iterate results as objects or columns by using either the GetObjects or GetResults methods.</returns>
      IDisposableResults ExecuteReader(string dataSourceName, IQuery query, params object[] parameters);

      /// <summary>
      /// Executes a stored procedure against the external database and returns the query results as a <see cref="IDataReader" />.
      /// </summary>
      /// <param name="dataSourceName">The name of the datasource where the external database is defined.</param>
      /// <param name="procedureName">Name of the procedure to execute.</param>
      /// <param name="parameters">The parameters to pass into the underlying stored procedure call.</param>
      /// <returns>An <see cref="IDataReader" /> containing the results of the stored procedure.</returns>
      IDataReader ExecuteStoredProcedure(string dataSourceName, string procedureName, params object[] parameters);

      /// <summary>
      /// Determines if an external database connection is an Oracle connection.
      /// </summary>
      /// <param name="dataSourceName">The name of the datasource where the external database is defined.</param>
      /// <returns>Returns true if the external database connection is using an Oracle connector; otherwise returns false.</returns>
      bool IsOracleDatabase(string dataSourceName);

      #endregion
   }
}
