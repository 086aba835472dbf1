using Meldanix.Data.Database;
using Meldanix.WorkView.Internal;
using System.Data.Common;

namespace Meldanix.WorkView
{
    /// <summary>
    /// Builds connections to data held outside the object server. The ODBC methods return an open
    /// connection or null rather than throwing, so callers must check for null and must dispose the
    /// connection.
    /// </summary>
    public interface IExternalDataManagerService
    {
        /// <summary>
        /// Returns an IExternalDataManager.
        /// </summary>
        IExternalDataManager CreateExternalDataManager();

        /// <summary>
        /// Creates and opens an ODBC connection.
        /// </summary>
        /// <param name="externalDataSource">DSN data source</param>
        /// <param name="userName">Datasource login user name</param>
        /// <param name="plainTextPassword">Datasource login password</param>
        /// <returns>
        /// An open DbConnection instance or null if the connection fails to open.
        /// </returns>
        DbConnection CreateOdbcConnectionForExternalDataSource(string externalDataSource, string userName, string plainTextPassword);

        /// <summary>
        /// Creates and opens an ODBC connection.
        /// </summary>
        /// <param name="wvClass">"External.Link" system class to provide the ODBC connection.</param>
        /// <returns>
        /// An open DbConnection instance or null if the connection fails to open.
        /// </returns>
        DbConnection CreateOdbcConnectionForExternalDataSource(IClass wvClass);

        /// <summary>
        /// Register / connects an ODBC source to this object server.
        /// </summary>
        /// <returns>The open connection or null of no connection was opened.</returns>
        OnBaseDatabase RegisterExternalODBCConnection(IClass _class);
    }
}
