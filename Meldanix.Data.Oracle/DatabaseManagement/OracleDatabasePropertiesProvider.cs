/*
 * Reads facts about an Oracle database named by connection string settings: its identity columns,
 * its name, and a set of system flags plus role membership. Each public method opens its own
 * OracleConnection from the stored settings through openConnection, which logs open failures and
 * rethrows them. Readers are created through executeReader, which wraps execution in a timed log
 * scope. OracleException from the identity and name queries is wrapped in OracleDatabaseException,
 * while GetOnBaseDatabaseProperties logs any exception and rethrows it. The flags query and the
 * role query share one read-committed transaction on a single connection.
 */
using System;
using System.Configuration;
using System.Data;
using Meldanix.Data.DataProvider.DatabaseManagement;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.Oracle.Utils;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Meldanix.Data.Oracle.DatabaseManagement
{
    /// <summary>
    /// This is an internal class that implements of the Data Provider DatabasePropertiesProvider for Oracle.
    /// </summary>
    internal class OracleDatabasePropertiesProvider : DatabasePropertiesProvider
    {
        /// <summary>
        /// Supplies the connection string and the Name used in every log and error message; it is
        /// set once, in the constructor.
        /// </summary>
        private ConnectionStringSettings _connectionStringSettings;
        /// <summary>
        /// Used for error logs, debug messages and timed query scopes; the constructor stores it
        /// without a null check.
        /// </summary>
        private LoggingContext _logger;
        /// <summary>
        /// GetOnBaseDatabaseProperties reads only the first row and takes the three values by
        /// position, so the column order here matters.
        /// </summary>
        private const string _systemFlagsQuery = "SELECT flags2, flags3, flags4 FROM dranerel.systemtableex";
        /// <summary>
        /// Sorting by role name fixes which role the loop in GetOnBaseDatabaseProperties meets
        /// first.
        /// </summary>
        private const string _oraclePermissionsQuery = "SELECT granted_role FROM user_role_privs order by granted_role";

        internal OracleDatabasePropertiesProvider(ConnectionStringSettings settings, LoggingContext loggerAdapter)
        {
            Guard.VerifyArgumentNotNull(settings, nameof(settings));

            _connectionStringSettings = settings;
            _logger = loggerAdapter;
        }

        /// <summary>
        /// This method returns a list of IdentityColumn objects that represent every identity column in the database.  It must
        /// never return null.  If there are no identity columns, the returned list must have a count of 0.
        /// </summary>
        /// <returns>This returns an enumerable collection of IdentityColumn objects.</returns>
        /// <exception cref="OracleDatabaseException">An error occurred querying information from the database.</exception>
        public override IEnumerable<IdentityColumn> GetAllIdentityColumns()
        {
            // The join keeps only identity columns whose owner and table name also appear in all_tables, so
            // identity columns of tables the user cannot see are dropped.
            const string identityColumnsQuery = "SELECT a.table_name, a.column_name, a.owner " +
                                                "FROM all_tab_identity_cols a " +
                                                "LEFT OUTER JOIN all_tables t on a.table_name = t.table_name and a.owner = t.owner " +
                                                "WHERE t.table_name is not null";
            // Starts empty, so the method returns an empty list, not null, when the query yields
            // no rows.
            var identityColumns = new List<IdentityColumn>();

            try
            {
                using (var oraConnection = new OracleConnection(_connectionStringSettings.ConnectionString))
                {
                    // An OracleException raised while opening is logged by openConnection and
                    // rethrown, then wrapped by the catch below.
                    openConnection(oraConnection);
                    using (var oraCommand = oraConnection.CreateCommand())
                    {
                        oraCommand.CommandText = identityColumnsQuery;
                        using (var oraReader = executeReader(oraCommand))
                        {
                            while (oraReader.Read())
                            {
                                // Ordinals follow the select list: table_name, column_name, owner.
                                // IdentityColumn takes the column name first, then the table name.
                                string tableName = oraReader.GetString(0);
                                string columnName = oraReader.GetString(1);
                                string owner = oraReader.GetString(2);
                                identityColumns.Add(new IdentityColumn(columnName, tableName, owner));
                            }
                        }
                    }
                }
            }
            catch (OracleException exception)
            {
                // Only OracleException is wrapped; any other exception type passes through
                // unchanged.
                throw new OracleDatabaseException(
                    $"An error occurred querying identity column information from data source: '{_connectionStringSettings.Name}'", exception);
            }
            return identityColumns;
        }

        /// <summary>
        /// Rethrows with a bare throw, which keeps the original exception type, so callers that
        /// catch OracleException still see it.
        /// </summary>
        private void openConnection(OracleConnection connection)
        {
            try
            {
                connection.Open();
            }
            catch (Exception exception)
            {
                _logger.LogError($"An error occurred creating a connection to data source: {_connectionStringSettings.Name}", exception);
                throw;
            }
        }

        /// <summary>
        /// This method returns the database name for the database under test.
        /// </summary>
        /// <returns>This returns the name of the database under test.</returns>
        /// <exception cref="OracleDatabaseException">The database name could not be retrieved.</exception>
        public override string GetDatabaseName()
        {
            // dual returns a single row, so ExecuteScalar yields the one database name value.
            const string sqlQuery = "SELECT sys.database_name FROM dual";
            object execResult = string.Empty;
            try
            {
                using (var oraConnection = new OracleConnection(_connectionStringSettings.ConnectionString))
                {
                    openConnection(oraConnection);
                    using (var oraCommand = oraConnection.CreateCommand())
                    {
                        oraCommand.CommandText = sqlQuery;
                        using (_logger.BeginTimedLogger(_connectionStringSettings.Name, sqlQuery))
                        {
                            execResult = oraCommand.ExecuteScalar();
                        }
                    }
                }
            }
            catch (OracleException exception)
            {
                throw new OracleDatabaseException(
                    $"An error occurred querying the database name from data source: '{_connectionStringSettings.Name}'", exception);
            }

            // Convert.ToString turns a null or DBNull result into an empty string rather than
            // throwing.
            return Convert.ToString(execResult, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// This method returns the properties for the OnBase database under test.
        /// </summary>
        /// <returns>This returns an OnBaseDatabaseProperties object if all properties were successfully
        /// retrieved.  Otherwise, this returns null.</returns>
        public override OnBaseDatabaseProperties GetOnBaseDatabaseProperties()
        {
            // These restrictions ask GetSchema for the table SYSTEMTABLEEX owned by DRANEREL, written
            // in upper case as the data dictionary stores the names.
            string[] schemaRestrictions = { "DRANEREL", "SYSTEMTABLEEX" };
            // All flags start as false, so any flag not set below is passed to the properties
            // object as false.
            bool blobSupport = false;
            bool expandedContent = false;
            bool runtimeAuditEnabled = false;
            bool isViewGroup = false;
            bool unicodeCharacterSet = false;
            try
            {
                using (var oraConnection = new OracleConnection(_connectionStringSettings.ConnectionString))
                {
                    try
                    {
                        oraConnection.ConnectionString = _connectionStringSettings.ConnectionString;
                        openConnection(oraConnection);
                    }
                    catch (ArgumentException exception)
                    {
                        // Both inner handlers log a specific message and rethrow. The outer catch
                        // then logs the same exception again under a general message.
                        _logger.LogError($"Cannot parse connection string for data source: {_connectionStringSettings.Name}", exception);
                        throw;
                    }
                    catch (OracleException exception)
                    {
                        _logger.LogError($"Unable to validate data source: {_connectionStringSettings.Name}", exception);
                        throw;
                    }

                    _logger.LogDebug("Retrieivng information on 'dranerel' schema.");
                    // With the owner and table restrictions, GetSchema returns one row per
                    // matching table. Zero rows means the table is missing or not visible to this
                    // user, and the method then returns null instead of throwing.
                    var dataSet = oraConnection.GetSchema("TABLES", schemaRestrictions);
                    if (dataSet.Rows.Count == 0)
                    {
                        _logger.LogError($"The systemtableex table cannot be queried for data source: {_connectionStringSettings.Name}. " +
                                         $"Either the table does not exist or the connected user does not have permission to query the table.");
                        return null;
                    }

                    // Both selects run inside this one read-committed transaction; each command
                    // below is bound to it through its Transaction property.
                    using (var oraTransaction = oraConnection.BeginTransaction(IsolationLevel.ReadCommitted))
                    {
                        using (var oraCommand = oraConnection.CreateCommand())
                        {
                            oraCommand.Transaction = oraTransaction;
                            oraCommand.CommandText = _systemFlagsQuery;
                            using (var oraReader = executeReader(oraCommand))
                            {
                                if (oraReader.Read())
                                {
                                    // Sized for the three selected flag columns; GetValues copies
                                    // the row's values into it.
                                    var oraResult = new object[3];
                                    long bitField = 0;
                                    oraReader.GetValues(oraResult);
                                    for (int i = 0; i < oraResult.Length; i++)
                                    {
                                        if (oraResult[i] == DBNull.Value)
                                        {
                                            // Replacing DBNull with 0L matters because
                                            // Convert.ToInt64 throws on DBNull.
                                            oraResult[i] = 0L;
                                        }
                                    }
                                    // A database null is replaced by 0 above, so a null flags
                                    // column counts as no flags set.
                                    bitField = Convert.ToInt64(oraResult[0], CultureInfo.InvariantCulture);
                                    var bitField3 = Convert.ToInt64(oraResult[1], CultureInfo.InvariantCulture);
                                    var bitField4 = Convert.ToInt64(oraResult[2], CultureInfo.InvariantCulture);

                                    // Each property tests a single bit of a flags value. For
                                    // example, if flags3 is 512, only bit 9 is set, so
                                    // expandedContent is true and runtimeAuditEnabled is false.
                                    blobSupport = IsFlagSet(bitField, 1L << 18);
                                    expandedContent = IsFlagSet(bitField3, 1L << 9);
                                    runtimeAuditEnabled = IsFlagSet(bitField3, 1L << 13);
                                }
                                else
                                {
                                    // A missing row is only logged. The flags keep their false
                                    // defaults, and the method still returns a properties object.
                                    _logger.LogError(
                                        $"Data source '{_connectionStringSettings.Name}' did not contain database configuration information.");
                                }
                            }
                        }

                        using (var oraCommand = oraConnection.CreateCommand())
                        {
                            oraCommand.Transaction = oraTransaction;
                            oraCommand.CommandText = _oraclePermissionsQuery;
                            using (var oraReader = executeReader(oraCommand))
                            {
                                // Stops at the first role that decides the result. Because roles
                                // arrive sorted by name, clientgp and configgp come before viewgp,
                                // so a user holding either of them as well as viewgp gets false.
                                // If no deciding role appears, isViewGroup stays false.
                                while (oraReader.Read())
                                {
                                    var role = Convert.ToString(oraReader.GetValue(0), CultureInfo.InvariantCulture);
                                    if (role.Equals("clientgp", StringComparison.OrdinalIgnoreCase) ||
                                        role.Equals("configgp", StringComparison.OrdinalIgnoreCase))
                                    {
                                        isViewGroup = false;
                                        break;
                                    }

                                    if (role.Equals("viewgp", StringComparison.OrdinalIgnoreCase))
                                    {
                                        isViewGroup = true;
                                        break;
                                    }
                                }
                            }
                        }

                        oraTransaction.Commit();
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches every exception, including the open and parse errors already logged
                // above, logs it once more and rethrows it unchanged.
                _logger.LogError($"A database error occurred with data source {_connectionStringSettings.Name}", ex);
                throw;
            }
            return new OnBaseDatabaseProperties(expandedContent, runtimeAuditEnabled, isViewGroup, blobSupport, unicodeCharacterSet);
        }

        /// <summary>
        /// The timed scope ends as soon as the reader is returned, so it times only the
        /// ExecuteReader call, not the reads that follow. The caller owns the returned reader and
        /// disposes it with its using block.
        /// </summary>
        private OracleDataReader executeReader(OracleCommand oraCommand)
        {
            using (_logger.BeginTimedLogger(_connectionStringSettings.Name, oraCommand.CommandText))
            {
                return oraCommand.ExecuteReader();
            }
        }

        /// <summary>
        /// Returns true only when every bit of flag is also set in bitField. For example, bitField
        /// 6 with flag 2 gives (6 &amp; 2) == 2, which is true, while flag 9 gives (6 &amp; 9) = 0,
        /// which is false. A zero flag always gives true.
        /// </summary>
        internal static bool IsFlagSet<T>(T bitField, T flag) where T : struct, IConvertible
        {
            return (bitField.ToInt64(null) & flag.ToInt64(null)) == flag.ToInt64(null);
        }
    }
}
