/*
 * Holds per-provider behavior objects and a stored-procedure parameter cache. DbBehavior
 * subclasses answer two questions: whether read-uncommitted transactions are supported and whether
 * a column is an identity column. Only MSSqlDbBehavior answers true to either, and it confirms
 * identity columns against INFORMATION_SCHEMA and memoizes the answer. ParameterCache discovers a
 * procedure's parameters once per connection string and command text, strips "@return_value",
 * stores clones, and hands out fresh clones on later calls, so commands never share parameter
 * objects. OutputParameter is a read-only name/value pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Data.Oracle.DatabaseOperation;
using Meldanix.Data.SqlServer.DatabaseOperation;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Database
{
    /// <summary>
    /// Subclasses reach the shared DatabaseProperties through Properties; MSSqlDbBehavior uses them
    /// for its cache key and its lookup connection.
    /// </summary>
    internal abstract class DbBehavior
    {
        private DatabaseProperties _properties;

        protected DbBehavior(DatabaseProperties props)
        {
            _properties = props;
        }

        protected DatabaseProperties Properties { get { return _properties; } }

        internal abstract bool SupportsReadUncommittedTransactions { get; }

        internal abstract bool IsIdentityColumn(string tableName, ColumnDefinition columnDef);
    }

    /// <summary>
    /// Answers false to both questions without touching the database.
    /// </summary>
    internal sealed class DefaultImplBehavior : DbBehavior
    {
        internal DefaultImplBehavior(DatabaseProperties props)
            : base(props)
        {
        }

        internal override bool SupportsReadUncommittedTransactions
        {
            get { return false; }
        }

        internal override bool IsIdentityColumn(string tableName, ColumnDefinition columnDef)
        {
            return false;
        }
    }

    internal sealed class MSSqlDbBehavior : DbBehavior
    {
        /// <summary>
        /// Keys have the form "DataSource|table|column" and compare case-insensitively, so
        /// "Main|ItemData|ItemNum" and "main|itemdata|itemnum" share one entry; false results are
        /// cached as well as true ones.
        /// </summary>
        private Dictionary<string, bool> _identityColumns;
        /// <summary>
        /// Guards every read and write of _identityColumns, since Dictionary does not support
        /// concurrent writers.
        /// </summary>
        private object _syncObj;

        internal MSSqlDbBehavior(DatabaseProperties props)
            : base(props)
        {
            _syncObj = new object();
            _identityColumns = new Dictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        }

        internal override bool SupportsReadUncommittedTransactions
        {
            get { return true; }
        }

        internal override bool IsIdentityColumn(string tableName, ColumnDefinition columnDef)
        {
            // Columns not flagged as identity in their definition never reach the database; only
            // flagged ones are confirmed.
            if (!columnDef.IsIdentity)
            {
                return false;
            }

            string lookupKey = Properties.DataSourceName + "|" + tableName + "|" + columnDef.ColumnName;
            bool isIdentity;

            // Double-checked lookup: the first read is taken under the lock, and the check is
            // repeated inside the lock so only one thread queries and adds each key.
            bool found;
            lock (_syncObj)
            {
                found = _identityColumns.TryGetValue(lookupKey, out isIdentity);
            }
            if (!found)
            {
                lock (_syncObj)
                {
                    if (!_identityColumns.TryGetValue(lookupKey, out isIdentity))
                    {
                        // Single quotes are doubled because the names are inlined as string
                        // literals; the schema is fixed to 'dranerel'.
                        string sql = string.Format(
                            "SELECT COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS "
                                + "WHERE TABLE_SCHEMA = 'dranerel' AND TABLE_NAME = '"
                                + (tableName ?? string.Empty).Replace("'", "''")
                                + "' AND COLUMN_NAME = '"
                                + (columnDef.ColumnName ?? string.Empty).Replace("'", "''")
                                + "' AND COLUMNPROPERTY(object_id(TABLE_SCHEMA + '.' + TABLE_NAME), COLUMN_NAME, 'IsIdentity') = 1");

                        // The lookup runs on a new OnBaseDatabase over the same properties while
                        // _syncObj is held, so other lookups on this behavior wait for the query
                        // to finish.
                        OnBaseDatabase database = new OnBaseDatabase(Properties);

                        LoggableCommandBuilder cmd = database.CreateTextCommandBuilder(sql);
                        object result = database.ExecuteScalar(cmd);
                        // A non-null scalar means a matching row came back; anything else records
                        // the column as not identity.
                        isIdentity = result != null;

                        // Add cannot meet a duplicate key here because the second check ran under
                        // the same lock.
                        _identityColumns.Add(lookupKey, isIdentity);
                    }
                }
            }

            return isIdentity;
        }
    }

    /// <summary>
    /// Oracle answers false to both questions, like the default behavior.
    /// </summary>
    internal sealed class OracleDbBehavior : DbBehavior
    {
        internal OracleDbBehavior(DatabaseProperties props)
            : base(props)
        {
        }

        internal override bool SupportsReadUncommittedTransactions
        {
            get { return false; }
        }

        internal override bool IsIdentityColumn(string tableName, ColumnDefinition columnDef)
        {
            return false;
        }
    }

    internal sealed class ParameterCache
    {
        /// <summary>
        /// Keyed by connection string plus ":" plus command text; the stored arrays are clones that
        /// no command holds.
        /// </summary>
        private Dictionary<string, IDataParameter[]> _paramCache;

        internal ParameterCache()
        {
            _paramCache = new Dictionary<string, IDataParameter[]>();
        }

        /// <summary>
        /// CommandText is set first because the cache key is built from it. On a hit, clones are
        /// added and discovery is skipped.
        /// </summary>
        internal void SetParameters(OnBaseDatabase database, DbCommand command, string storedProcName)
        {
            Guard.VerifyArgumentNotNull(command);
            Guard.VerifyArgumentNotNull(database);
            command.CommandText = storedProcName;

            if (alreadyCached(command, database))
            {
                addParametersFromCache(command, database);
                return;
            }

            // Only on a miss are the parameters discovered from the database. "@return_value" is
            // then dropped, case-insensitively, for stored procedures, and only the first match is
            // removed.
            database.DiscoverParameters(command);
            if (command.CommandType == CommandType.StoredProcedure)
            {
                IDataParameter parameterToStrip = null;
                foreach (IDataParameter parameter in command.Parameters)
                {
                    if (string.Compare(parameter.ParameterName, "@return_value", StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        parameterToStrip = parameter;
                        break;
                    }
                }
                if (parameterToStrip != null)
                {
                    command.Parameters.Remove(parameterToStrip);
                }
            }

            // Caching clones means later changes to this command's parameter values do not leak
            // into the cache.
            IDataParameter[] parameters = createParameterCopy(command);
            addParameterSetToCache(
                database.Properties.ConnectionStringSettings.ConnectionString,
                command,
                parameters
            );
        }

        private void addParametersFromCache(DbCommand command, OnBaseDatabase database)
        {
            IDataParameter[] parameters = getCachedParameterSet(
                database.Properties.ConnectionStringSettings.ConnectionString,
                command
            );
            // AddRange appends, so any parameters already on the command stay ahead of the cached
            // ones.
            command.Parameters.AddRange(parameters);
        }

        private bool alreadyCached(IDbCommand command, OnBaseDatabase database)
        {
            return isParameterSetCached(
                database.Properties.ConnectionStringSettings.ConnectionString,
                command
            );
        }

        private IDataParameter[] createParameterCopy(DbCommand command)
        {
            DbParameterCollection parameters = command.Parameters;
            // Copies through ICollection into an array sized to Count before cloning.
            var parameterCopy = new IDataParameter[parameters.Count];
            (parameters as ICollection).CopyTo(parameterCopy, 0);

            return cloneParameters(parameterCopy);
        }

        private IDataParameter[] cloneParameters(IDataParameter[] originalParameters)
        {
            var clonedParameters = new IDataParameter[originalParameters.Length];

            for (int i = 0, len = originalParameters.Length; i < len; i++)
            {
                // Each parameter must implement ICloneable, or the cast throws
                // InvalidCastException.
                clonedParameters[i] = (IDataParameter)((ICloneable)originalParameters[i]).Clone();
            }

            return clonedParameters;
        }

        private void addParameterSetToCache(string connectionString, IDbCommand command, IDataParameter[] parameters)
        {
            string key = connectionString + ":" + command.CommandText;

            lock (_paramCache)
            {
                // The indexer overwrites, so two threads discovering the same key leave the last
                // set stored instead of throwing.
                _paramCache[key] = parameters;
            }
        }

        private IDataParameter[] getCachedParameterSet(string connectionString, IDbCommand command)
        {
            string key = connectionString + ":" + command.CommandText;
            IDataParameter[] parameters = null;

            lock (_paramCache)
            {
                if (_paramCache.TryGetValue(key, out parameters))
                {
                    // Cloning inside the lock gives each caller its own parameter objects.
                    return cloneParameters(parameters);
                }
            }

            // Reached only when the key is absent; this class never removes entries, so after
            // alreadyCached returns true the lookup succeeds.
            throw new Exception();
        }

        /// <summary>
        /// The key format here must match addParameterSetToCache and getCachedParameterSet, or hits
        /// are missed.
        /// </summary>
        private bool isParameterSetCached(string connectionString, IDbCommand command)
        {
            string key = connectionString + ":" + command.CommandText;
            lock (_paramCache)
            {
                return _paramCache.ContainsKey(key);
            }
        }
    }

    #pragma warning disable 1591

    /// <summary>
    /// Represents a parameter placeholder.
    /// </summary>
    [Obsolete("OutputParameter is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
    public struct OutputParameter
    {
        private string _parameterName;
        private object _parameterValue;

        /// <summary>
        /// Name and value are fixed at construction and exposed read-only.
        /// </summary>
        internal OutputParameter(
            string parameterName,
            object parameterValue
        )
        {
            _parameterName = parameterName;
            _parameterValue = parameterValue;
        }

        [Obsolete("OutputParameter is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public string ParameterName { get { return _parameterName; } }

        [Obsolete("OutputParameter is exclusively used for hand-rolled SQL. Consider using Meldanix.Data's query API")]
        public object ParameterValue { get { return _parameterValue; } }
    }

    #pragma warning restore 1591
}
