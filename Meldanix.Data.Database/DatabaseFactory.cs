using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Reflection;
using Meldanix.Data.Database;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Database
{
    #pragma warning disable 1591
    [Obsolete("Consider using DatabaseContext and DatabasePropertiesCache")]
    public class DatabaseFactory
    {
        private static ConstructorInfo _createDatabaseProperties;

        /// <summary>
        /// Initializes the <see cref="DatabaseFactory"/> class.
        /// </summary>
        static DatabaseFactory()
        {
            // The options type is looked up by name because DatabaseProperties takes it in a
            // non-public constructor; the lookup throws if the type cannot be found. The data
            // parts are built into this assembly.
            Type optionsType = typeof(DatabaseFactory).Assembly.GetType("Meldanix.Data.OnBaseDatabaseOptions", true);
            _createDatabaseProperties = typeof(DatabaseProperties).GetConstructor(
                BindingFlags.NonPublic | BindingFlags.Instance,
                null,
                new[] { typeof(ConnectionStringSettings), optionsType },
                null
            );
            // Failing here makes the type initializer throw, so every later use of DatabaseFactory
            // raises TypeInitializationException.
            if (_createDatabaseProperties == null)
            {
                throw new NullReferenceException("DatabaseFactory failed to get ConstructorInfo for DatabaseProperties::ctor(ConnectionStringSettings,  OnBaseDatabaseOptions)");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnBaseDatabase"/> class.
        /// </summary>
        /// <param name="settings">The configuration settings.</param>
        internal static OnBaseDatabase CreateExternalDatabase(ConnectionStringSettings settings)
        {
            // All three settings must be non-empty before the reflected DatabaseProperties
            // constructor runs.
            Guard.StringIsNotNullOrEmpty(settings.ConnectionString, "ConnectionString");
            Guard.StringIsNotNullOrEmpty(settings.ProviderName, "ProviderName");
            Guard.StringIsNotNullOrEmpty(settings.Name, "Name");

            // The literal 0 is passed as the options argument; reflection converts it to the
            // enum-typed parameter, which requires the options type to be an enum.
            return new OnBaseDatabase((DatabaseProperties)_createDatabaseProperties.Invoke(
                new object[]
                {
                    settings,
                    0
                }
            ));
        }

        /// <summary>
        /// Add a connection string to the configuration file.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>True if the connection string was added with no problem.</returns>
        [Obsolete("Consider using DatabasePropertiesCache.AddConnectionString")]
        public static bool AddConnectionString(ConnectionStringSettings connectionString)
        {
            // Every failure is logged and mapped to false, so callers cannot tell a parse error
            // from a failed connection.
            try
            {
                return DatabasePropertiesCache.AddConnectionString(connectionString);
            }
            catch (ArgumentException exc)
            {
                WarningLogWriter.Write("Cannot parse connection string", exc);
                return false;
            }
            catch (Exception exc) when (exc is SqlException || exc is OracleException)
            {
                // Provider errors are taken to mean the data source could not be reached or
                // validated, so the name is logged before the exception details.
                ErrorViewerWriter.Write(0, $"Unable to validate data source {connectionString.Name}", LogLevel.Error);
                ErrorViewerWriter.Write(exc, level: LogLevel.Error);
            }
            catch (InvalidOperationException exc)
            {
                ErrorViewerWriter.Write(exc, level: LogLevel.Error);
            }
            catch (Exception exc)
            {
                ErrorViewerWriter.Write(exc, level: LogLevel.Error);
            }

            return false;
        }

        #region CreateExternalDatabase support

        /// <summary>
        /// Creates an OnBaseDatabase object from a DSN
        /// </summary>
        /// <param name="dataSourceName">The connection string name</param>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        [Obsolete("Consider using DatabaseContext")]
        public static OnBaseDatabase CreateExternalDatabase(
            string dataSourceName,
            string username,
            string password)
        {
            // Builds an ODBC DSN connection string, so the resulting database always goes through
            // the System.Data.Odbc provider.
            return CreateExternalDatabase(
                new ConnectionStringSettings(
                    dataSourceName,
                    $"DSN={QuoteOdbcValue(dataSourceName)};UID={QuoteOdbcValue(username)};PWD={QuoteOdbcValue(password)};",
                    "System.Data.Odbc"
                )
            );
        }

        /// <summary>
        /// A value that contains ';' is wrapped in braces, unless already braced, so it stays a
        /// single key/value pair.
        /// </summary>
        internal static string QuoteOdbcValue(string value)
        {
            if (string.IsNullOrEmpty(value) || value.IndexOf(';') < 0 || value.StartsWith("{"))
                return value;
            return "{" + value.Replace("}", "}}") + "}";
        }

        #endregion

        /// <summary>
        /// Returns whether a string referencing connection strings stored in an XML file exists for the OnBase connection.
        /// </summary>
        /// <param name="dataSourceName">The connection string name</param>
        /// <returns>True if the named connection string exists, false if not.</returns>
        [Obsolete("Consider using DatabasePropertiesCache.DoesConnectionStringExist")]
        public static bool DoesConnectionStringExist(string dataSourceName)
        {
            return DatabasePropertiesCache.DoesConnectionStringExist(dataSourceName);
        }

        /// <summary>
        /// This method determines whether a data source is valid.
        /// </summary>
        /// <param name="dataSourceName">The validated Data Source</param>
        /// <returns>True if the named connection string is valid, false if it is not.</returns>
        [Obsolete("Consider using DatabasePropertiesCache.IsValidDataSource")]
        public static bool IsValidDataSource(string dataSourceName)
        {
            return DatabasePropertiesCache.IsValidDataSource(dataSourceName);
        }
    }

    #pragma warning restore 1591
}
