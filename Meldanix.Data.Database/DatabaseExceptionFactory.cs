/*
 * Turns a provider exception into the DatabaseException subclass for the configured provider.
 * Create switches on the provider: the SQL branch takes a SqlException or OdbcException and wraps
 * it in SqlServerDatabaseException, and the Oracle branch takes an OracleException or
 * OdbcException and wraps it in OracleDatabaseException. Every wrapper is built by reflection
 * through a non-public constructor taking the message and the original exception. Any other
 * provider or exception type yields null.
 */
using System;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Reflection;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.SqlServer.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Factory for creating derived DatabaseException instances.
    /// </summary>
    internal static class DatabaseExceptionFactory
    {
        /// <summary>
        /// Creates a database specific instance of the DatabaseException.
        /// </summary>
        /// <param name="databaseProvider">The database provider.</param>
        /// <param name="ex">The exception.</param>
        /// <returns>A DatabaseException instance.</returns>
        internal static DatabaseException Create(DatabaseProvider databaseProvider, System.Exception ex)
        {
            // Stays null for providers other than SQL and Oracle, so callers must handle a null
            // result.
            DatabaseException databaseException = null;
            switch (databaseProvider)
            {
                case DatabaseProvider.SQL:
                    databaseException = createSqlServerExceptionWithProviders(ex);
                    break;
                case DatabaseProvider.Oracle:
                    databaseException = createOracleExceptionWithProviders(ex);
                    break;
            }

            return databaseException;
        }
        
        private static DatabaseException createOracleExceptionWithProviders(System.Exception ex)
        {
            DatabaseException databaseException = null;
            // An OdbcException is accepted under either provider, and the wrapper type follows the
            // configured provider, not the driver that raised it.
            if (ex is OracleException oracleException)
            {
                databaseException = createDatabaseException<OracleDatabaseException, OracleException>(oracleException.Message, oracleException);
            }
            else if (ex is OdbcException odbcException)
            {
                databaseException = createDatabaseException<OracleDatabaseException, OdbcException>(odbcException.Message, odbcException);
            }

            // Null when the exception is neither Oracle nor ODBC, for example an
            // InvalidOperationException.
            return databaseException;
        }

        private static DatabaseException createSqlServerExceptionWithProviders(System.Exception ex)
        {
            DatabaseException databaseException = null;
            if (ex is SqlException sqlException)
            {
                databaseException = createDatabaseException<SqlServerDatabaseException, SqlException>(sqlException.Message, sqlException);
            }
            else if (ex is OdbcException odbcException)
            {
                databaseException = createDatabaseException<SqlServerDatabaseException, OdbcException>(odbcException.Message, odbcException);
            }

            return databaseException;
        }

        /// <summary>
        /// K must declare a non-public instance constructor whose parameters are exactly (string,
        /// L); the SQL branch, for instance, needs SqlServerDatabaseException(string,
        /// SqlException).
        /// </summary>
        private static DatabaseException createDatabaseException<K, L>(string message, L exception)
            where K : DatabaseException
            where L : DbException
        {
            return (DatabaseException)typeof(K)
                .GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new Type[] { typeof(string), typeof(L) }, null)!
                .Invoke(new object[] { message, exception });
        }
    }
}
