/*
 * Reads database-level facts from SQL Server: the identity columns of all tables, the current
 * database name, and a set of feature flags and role-based permissions. Each public method opens
 * its own short-lived connection through openConnection, which logs and rethrows open failures.
 * Commands run through executeReader or ExecuteScalar inside a timed logging scope. The properties
 * method first checks that the systemtableex table is visible. It then reads flag bits, looks up a
 * stored procedure and scans role memberships, all within one read-uncommitted transaction.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.SqlServer.DatabaseOperation;
using Meldanix.Data.SqlServer.Utils;

namespace Meldanix.Data.SqlServer.DatabaseManagement
{
    internal class SqlServerDatabasePropertiesProvider : DatabasePropertiesProvider
    {
        /// <summary>
        /// These settings supply the connection string for every new connection, and their Name
        /// labels every log entry and error message.
        /// </summary>
        private ConnectionStringSettings _connectionStringSettings;
        private LoggingContext _logger;

        /// <summary>
        /// Exactly three columns are expected, and only the first row is read.
        /// </summary>
        private const string _systemFlagsQuery = "SELECT flags2, flags3, flags4 FROM dranerel.systemtableex";
        /// <summary>
        /// Lists the database roles the current user belongs to, sorted by role name; the role scan
        /// in GetOnBaseDatabaseProperties depends on that order.
        /// </summary>
        private const string _mssqlPermissionsQuery = "SELECT DP1.name AS DatabaseRoleName FROM sys.database_role_members AS DRM RIGHT OUTER JOIN sys.database_principals AS DP1 ON DRM.role_principal_id = DP1.principal_id LEFT OUTER JOIN sys.database_principals AS DP2 ON DRM.member_principal_id = DP2.principal_id WHERE DP1.type = 'R' and DP2.name = CURRENT_USER ORDER BY DP1.name";
        /// <summary>
        /// Each lookup returns a row only when a stored procedure of that name exists;
        /// doesProcedureExist picks one of the two.
        /// </summary>
        private const string _storedProcedure64 = "SELECT name FROM sysobjects WHERE name = 'obsp_maxnumkey64' AND type = 'P'";
        private const string _storedProcedure = "SELECT name FROM sysobjects WHERE name = 'obsp_maxnumkey' AND type = 'P'";

        internal SqlServerDatabasePropertiesProvider(ConnectionStringSettings settings, LoggingContext loggerAdapter)
        {
            Guard.VerifyArgumentNotNull(settings, "settings");
            Guard.VerifyArgumentNotNull(loggerAdapter, "loggerAdapter");

            _connectionStringSettings = settings;
            _logger = loggerAdapter;
        }

        public override IEnumerable<IdentityColumn> GetAllIdentityColumns()
        {
            const string sqlQuery = "SELECT t.name as TABLE_NAME, i.name as COLUMN_NAME, s.name as TABLE_SCHEMA FROM sys.schemas AS s INNER JOIN sys.tables AS t ON s.schema_id = t.schema_id INNER JOIN sys.identity_columns AS i ON i.object_id = t.object_id";
            List<IdentityColumn> identityColumns = new List<IdentityColumn>();

            try
            {
                // A new connection is made per call, and disposing it closes the connection when
                // the block ends.
                using (SqlConnection sqlConnection = new SqlConnection(_connectionStringSettings.ConnectionString))
                {
                    openConnection(sqlConnection);

                    using (SqlCommand sqlCommand = sqlConnection.CreateCommand())
                    {
                        sqlCommand.CommandText = sqlQuery;

                        using (SqlDataReader reader = executeReader(sqlCommand))
                        {
                            while (reader.Read())
                            {
                                string table = reader.GetString(0);
                                string column = reader.GetString(1);
                                string schema = reader.GetString(2);

                                // The constructor takes column, table and schema, which is not the
                                // order the query selects them in.
                                identityColumns.Add(new IdentityColumn(column, table, schema));
                            }
                        }
                    }
                }
            }
            catch (SqlException sqlException)
            {
                // Only SqlException is wrapped. A SqlException raised while opening is first
                // logged by openConnection and then wrapped here; other exceptions pass through
                // unchanged.
                throw new SqlServerDatabaseException("An error occurred querying identity column information from data source: '" + _connectionStringSettings.Name + "'", sqlException);
            }

            return identityColumns;
        }

        // Open a database connection.
        private void openConnection(SqlConnection connection)
        {
            try
            {
                // A failure to open is logged with the data source name and rethrown with its
                // original type and stack trace, so callers can still handle it.
                connection.Open();
            }
            catch (Exception exception)
            {
                _logger.LogError(StringFormatter.Invariant("An error occurred creating a connection to data source: {0}", _connectionStringSettings.Name), exception);

                throw;
            }
        }

        public override string GetDatabaseName()
        {
            string sqlQuery = "SELECT DB_NAME()";
            // Convert.ToString below turns a null or DBNull scalar into an empty string, so this
            // method never returns null.
            object returnValue = "";

            try
            {
                using (var sqlConnection = new SqlConnection(_connectionStringSettings.ConnectionString))
                {
                    openConnection(sqlConnection);

                    using (var sqlCommand = sqlConnection.CreateCommand())
                    {
                        sqlCommand.CommandText = sqlQuery;

                        // The timing scope covers only the scalar execution.
                        using (_logger.BeginTimedLogger(_connectionStringSettings.Name,
                            sqlQuery))
                        {
                            returnValue = sqlCommand.ExecuteScalar();
                        }
                    }
                }
            }
            catch (SqlException sqlException)
            {
                throw new SqlServerDatabaseException(
                    "An error occurred querying the database name from data source: '" + _connectionStringSettings.Name + "'", sqlException);
            }

            return Convert.ToString(returnValue, CultureInfo.InvariantCulture);
        }

        public override OnBaseDatabaseProperties GetOnBaseDatabaseProperties()
        {
            // For the TABLES schema collection, the restrictions are catalog, schema, table name
            // and table type, in that order. A null leaves that position unrestricted, so this
            // matches systemtableex in the dranerel schema of any catalog.
            string[] tableInformationRestrictions =
            {
                null,
                "dranerel",
                "systemtableex",
                null
            };

            // Every flag starts as false and stays false when the configuration row is missing.
            bool apiEnabled = false;
            bool oldTimezoneMixMode = false;
            bool fullTextEnabled = false;
            bool supports64BitNumbers = false;
            bool isViewAdmin = false;

            try
            {
                using (SqlConnection sqlConnection = new SqlConnection(_connectionStringSettings.ConnectionString))
                {
                    // Open failures are logged here with a message that depends on the exception
                    // type. They are then rethrown to the outer handler, which logs them again.
                    try
                    {
                        sqlConnection.ConnectionString = _connectionStringSettings.ConnectionString;
                        openConnection(sqlConnection);
                    }
                    catch (ArgumentException argumentException)
                    {
                        _logger.LogError(StringFormatter.Invariant("Cannot parse connection string for data source: {0}", _connectionStringSettings.Name), argumentException);
                        throw;
                    }
                    catch (SqlException sqlException)
                    {
                        _logger.LogError(StringFormatter.Invariant("Unable to validate data source: {0}", _connectionStringSettings.Name), sqlException);
                        throw;
                    }

                    _logger.LogDebug("Retrieivng information on 'dranerel' schema.");

                    // Zero rows means the table is missing or not visible to this login. The
                    // method then returns null instead of a properties object, so callers must
                    // handle null.
                    if (sqlConnection.GetSchema("TABLES", tableInformationRestrictions).Rows.Count == 0)
                    {
                        _logger.LogError(StringFormatter.Invariant("The systemtableex table cannot be queried for data source: {0}. Either the table does not exist or the connected user does not have permission to query the table.", _connectionStringSettings.Name));
                        return null;
                    }

                    // ReadUncommitted lets these reads proceed without waiting on locks held by
                    // other transactions. All three commands share this transaction, which is
                    // committed once they finish.
                    using (SqlTransaction sqlTransaction = sqlConnection.BeginTransaction(IsolationLevel.ReadUncommitted))
                    {
                        using (SqlCommand sqlCommand = sqlConnection.CreateCommand())
                        {
                            // A command on a connection with a pending local transaction must be
                            // enlisted in that transaction, or SqlClient throws when the command
                            // runs.
                            sqlCommand.Transaction = sqlTransaction;
                            sqlCommand.CommandText = _systemFlagsQuery;

                            using (SqlDataReader sqlReader = executeReader(sqlCommand))
                            {
                                if (sqlReader.Read())
                                {
                                    object[] columnValues = new object[3];
                                    // A NULL in any flag column makes Convert.ToInt64 throw
                                    // InvalidCastException, which the outer handler logs and
                                    // rethrows.
                                    sqlReader.GetValues(columnValues);

                                    Int64 flags2 = Convert.ToInt64(columnValues[0], CultureInfo.InvariantCulture);
                                    Int64 flags3 = Convert.ToInt64(columnValues[1], CultureInfo.InvariantCulture);
                                    Int64 flags4 = Convert.ToInt64(columnValues[2], CultureInfo.InvariantCulture);

                                    // Each feature is a single bit test; for example, flags3 =
                                    // 0x2200 sets both oldTimezoneMixMode and fullTextEnabled.
                                    apiEnabled = IsFlagSet(flags2, 0x00040000);
                                    oldTimezoneMixMode = IsFlagSet(flags3, 0x00002000);
                                    fullTextEnabled = IsFlagSet(flags3, 0x00000200);
                                }
                                else
                                {
                                    _logger.LogError(StringFormatter.Invariant("Data source '{0}' did not contain database configuration information.", _connectionStringSettings.Name));
                                }
                            }
                        }
                        // The fullTextEnabled value read above selects which procedure name is
                        // looked up: true checks obsp_maxnumkey64 and false checks obsp_maxnumkey.
                        supports64BitNumbers = doesProcedureExist(fullTextEnabled, sqlConnection, sqlTransaction);

                        using (SqlCommand sqlCommand = sqlConnection.CreateCommand())
                        {
                            sqlCommand.Transaction = sqlTransaction;
                            sqlCommand.CommandText = _mssqlPermissionsQuery;

                            using (SqlDataReader reader = executeReader(sqlCommand))
                            {
                                // The first role that decides the result ends the loop: clientgp
                                // or configgp force false, viewgp sets true, and other roles are
                                // skipped. Because names arrive sorted, a user in clientgp or
                                // configgp as well as viewgp ends with false.
                                while (reader.Read())
                                {
                                    string databaseRoleName = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);

                                    if (databaseRoleName.Equals("clientgp", StringComparison.OrdinalIgnoreCase) ||
                                        databaseRoleName.Equals("configgp", StringComparison.OrdinalIgnoreCase))
                                    {
                                        isViewAdmin = false;
                                        break;
                                    }
                                    else if (databaseRoleName.Equals("viewgp", StringComparison.OrdinalIgnoreCase))
                                    {
                                        isViewAdmin = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Commit ends the read-only transaction; disposing without it would roll
                        // back, which would not change any data either.
                        sqlTransaction.Commit();
                    }
                }
            }
            catch (Exception exception)
            {
                // Every exception, including those the inner handlers already logged, is logged
                // once more and rethrown unwrapped.
                _logger.LogError(StringFormatter.Invariant("A database error occurred with data source {0}", _connectionStringSettings.Name), exception);
                throw;
            }

            // The arguments follow the constructor's order, not the order the flags were computed
            // in.
            OnBaseDatabaseProperties properties = new OnBaseDatabaseProperties(
                fullTextEnabled,
                oldTimezoneMixMode,
                isViewAdmin,
                apiEnabled,
                supports64BitNumbers);

            return properties;
        }

        /// <summary>
        /// Returns true when the lookup yields any row, since ExecuteScalar returns null for an
        /// empty result. The boolean argument only chooses which query text runs.
        /// </summary>
        private bool doesProcedureExist(bool supports64BitNumbers, SqlConnection sqlConnection, SqlTransaction sqlTransaction)
        {
            using (SqlCommand sqlCommand = sqlConnection.CreateCommand())
            {
                sqlCommand.Transaction = sqlTransaction;
                sqlCommand.CommandText = supports64BitNumbers ? _storedProcedure64 : _storedProcedure;

                using (_logger.BeginTimedLogger(_connectionStringSettings.Name, sqlCommand.CommandText))
                {
                    return sqlCommand.ExecuteScalar() != null;
                }
            }
        }

        private SqlDataReader executeReader(SqlCommand sqlCommand)
        {
            // The timing scope is disposed as soon as ExecuteReader returns, so it covers running
            // the command but not reading the rows. The caller owns the returned reader and must
            // dispose it.
            using (_logger.BeginTimedLogger(_connectionStringSettings.Name, sqlCommand.CommandText))
            {
                return sqlCommand.ExecuteReader();
            }
        }

        /// <summary>
        /// Widens both values to Int64 and requires every bit of flag to be set in bitField. With
        /// flag 0x6, a field of 0x4 gives false and a field of 0x7 gives true. A zero flag always
        /// yields true.
        /// </summary>
        internal static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            Int64 bits = bitField.ToInt64(null);
            Int64 testFlag = flag.ToInt64(null);

            return (bits & testFlag) == testFlag;
        }
    }
}
