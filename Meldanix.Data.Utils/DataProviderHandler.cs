using Meldanix.Data.Exceptions;
using System;
using System.Configuration;
using System.Globalization;

namespace Meldanix.Data.Utils
{
    /// <summary>
    /// This is an internal class which contains static methods that are used as helper methods for database providers.
    /// </summary>
    internal static class DataProviderHandler
    {
        #region Constants

        private const string SQL_PROVIDER = "System.Data.SqlClient";
        private const string ORACLE_PROVIDER = "Oracle.ManagedDataAccess.Client";
        private const string ODBCPROVIDER = "System.Data.Odbc";

        #endregion

        /// <summary>
        /// Gets the provider for a provider name
        /// </summary>
        /// <param name="settings">Connection string settings</param>
        /// <returns>Database provide</returns>
        internal static DatabaseProvider GetDatabaseProvider(ConnectionStringSettings settings)
        {
            // A null settings object falls through and returns Unknown without logging.
            if (settings is object)
            {
                switch (settings.ProviderName)
                {
                    case SQL_PROVIDER:
                        return DatabaseProvider.MSSqlServer;
                    case ORACLE_PROVIDER:
                        return DatabaseProvider.Oracle;
                    // An ODBC entry names no database, so the driver is resolved from the DSN
                    // registered under settings.Name. That lookup never throws and yields Unknown
                    // on failure.
                    case ODBCPROVIDER:
                        // check the odbc.ini to figure out what the DB is
                        return GetDatabaseProvider(settings.Name, false);
                    default:
                        Logger.Instance.LogWarning(StringFormatter.Invariant("Data source [{0}] is using an invalid database provider: '{1}'", settings.Name, settings.ProviderName));
                        // return nothing, we will throw an upstream exception
                        break;
                }
            }
            return DatabaseProvider.Unknown;
        }

        /// <summary>
        /// Retrieve a database provider from connection string name
        /// </summary>
        /// <param name="dataSourceName">Name of the connection string</param>       
        /// <param name="throwOnError">Whether or not to throw a NotSupportedException if the driver is not supported or we fail to determine the type of driver. If versa, the return value will be Unknown</param>      
        /// <returns>Database provide</returns>
        /// <exception cref="System.NotSupportedException"> Throws NotSupportedException if the driver is not supported or we fail to determine the type of driver.</exception>  
        internal static DatabaseProvider GetDatabaseProvider(string dataSourceName, bool throwOnError)
        {
            DatabaseProvider DBProvider;
            string driverName;
            // The registry is not consulted on Unix, so every ODBC source there resolves to
            // Unknown.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                driverName = null;
            }
            else
            {
                driverName = GetDriverNameFromRegistry(dataSourceName);
            }

            // An empty driver name always returns Unknown, even when throwOnError is true. Only a
            // driver that was found but not recognised can throw.
            if (string.IsNullOrEmpty(driverName))
            {// we are not actually an ODBC connection string
                return DatabaseProvider.Unknown;
            }
            else if (driverName.Contains("SQL Server"))
            {
                DBProvider = DatabaseProvider.MSSqlServer;
            }
            else if (driverName.Contains(nameof(DatabaseProvider.Oracle)))
            {
                DBProvider = DatabaseProvider.Oracle;
            }
            else
            {
                if (throwOnError)
                {
                    throw new NotSupportedException("Could not determine DBMS type.  Database driver '" + driverName + "' configured for data source '" + dataSourceName + "' is not supported.");
                }
                DBProvider = DatabaseProvider.Unknown;
            }
            return DBProvider;
        }

        /// <summary>
        /// Retrieve a driver name from registry
        /// </summary>
        /// <param name="dataSourceName">Name of the data source to look up</param>
        /// <returns>Driver name</returns>
        internal static string GetDriverNameFromRegistry(string dataSourceName)
        {
            // The machine-wide DSN list is read first. The per-user list is read only when the
            // machine-wide one has no entry for this name.
            const string ODBC_KEY = @"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources";

            string driverName = null;
            using (Microsoft.Win32.RegistryKey localKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(ODBC_KEY))
            {
                if (localKey is object)
                {
                    // When the value is missing, GetValue returns null and Convert.ToString turns
                    // it into an empty string, so both cases look the same to the checks below.
                    driverName = Convert.ToString(localKey.GetValue(dataSourceName), CultureInfo.InvariantCulture);
                }
            }

            if (string.IsNullOrEmpty(driverName))
            {
                using (Microsoft.Win32.RegistryKey userKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ODBC_KEY))
                {
                    if (userKey is object)
                    {
                        driverName = Convert.ToString(userKey.GetValue(dataSourceName), CultureInfo.InvariantCulture);
                    }
                }
            }

            // The result is normalised so that callers get an empty string, never null.
            if (string.IsNullOrEmpty(driverName))
            {
                return string.Empty;
            }

            return driverName;
        }
    }
}
