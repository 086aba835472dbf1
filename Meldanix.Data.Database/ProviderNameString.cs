namespace Meldanix.Data.Database
{
    /// <summary>
    /// Holds string defines that represent the Provider Name by device that it connects to.
    /// </summary>
    internal static class ProviderNameString
    {
        /// <summary>
        /// Provider name is MSSQLServer
        /// </summary>
        internal const string MsSqlServer = "System.Data.SqlClient";

        /// <summary>
        /// Provider name is Oracle
        /// </summary>
        internal const string Oracle = "Oracle.ManagedDataAccess.Client";

        /// <summary>
        /// Provider name is ODBC
        /// </summary>
        internal const string ODBC = "System.Data.Odbc";
    }
}
