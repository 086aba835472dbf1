/*
 * Times individual database reader calls through the QueryProfile base when debug logging is
 * enabled. Profiling starts in the constructor and ends in Dispose. Each static ExecuteReader
 * overload wraps only the call that opens the reader in a using block. Row reading by the caller
 * is therefore not timed, and the returned reader stays open for the caller to dispose.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.WorkView.Core.Data;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.WorkView.Core
{
    public class DatabaseProfileHelper : QueryProfile, IDisposable
    {
        public DatabaseProfileHelper(string sql) : base(sql)
        {
            // Profiling is enabled only when the logger's minimum level is Debug or lower;
            // otherwise the instance does nothing on Dispose.
            if (Logger.MinimumLevel <= Microsoft.Extensions.Logging.LogLevel.Debug)
            {
                _isActive = true;
                BeginQuery();
            }
        }        

        public void Dispose()
        {
            // Clearing the flag first makes a second Dispose a no-op, so EndQuery runs at most
            // once per BeginQuery.
            if (_isActive)
            {
                _isActive = false;
                EndQuery();
            }
        }

        public static IDataReader ExecuteReader(DataOperation dop, string sql)
        {
            IDataReader returnData = null;
            // An empty parameter array compiles the SQL as an unparameterised statement.
            CompiledOperation compiledCommand = new CompiledOperation(sql, new ParameterInfo[0]);
            using (new DatabaseProfileHelper(sql))
            {
                returnData = dop.ExecuteReader(compiledCommand);
            }
            return returnData;
        }



        public static IDataReader ExecuteReader(string dataSourceName, string sql)
        {
            // Builds a new data access object and operation on every call for the named data
            // source.
            GenericDataAccess dataAccess = new GenericDataAccess(dataSourceName);
            return ExecuteReader(dataAccess.NewDataOperation(), sql);
        }

        public static IDataReader ExecuteReader(IDbCommand command)
        {
            Guard.VerifyArgumentNotNull(command);
            IDataReader reader;
            using (new DatabaseProfileHelper(command.CommandText))
            {
                reader = command.ExecuteReader();
            }
            return reader;
        }

        public static IDataReader ExecuteReader(IDbConnection connection, string sql)
        {
            Guard.VerifyArgumentNotNull(connection, nameof(connection));
            // The connection must already be open; this method never opens it.
            Guard.VerifyArgumentNotFalse(connection.State == ConnectionState.Open, nameof(connection), "Connection must be open.");
            IDataReader reader;
            using(IDbCommand command = connection.CreateCommand())
            {
                command.CommandType = CommandType.Text;
                command.CommandText = sql;
                reader = ExecuteReader(command);
            }
            return reader;            
        }

        public static IDataReader ExecuteReader(DataOperation dop, string sql, System.Collections.Generic.IEnumerable<ParameterInfo> values)
        {
            IDataReader returnData = null;
            CompiledOperation compiledCommand = new CompiledOperation(sql, values);
            using (new DatabaseProfileHelper(sql))
            {
                // The same values feed both the compiled operation and, cast to objects, the
                // argument array of ExecuteReader.
                returnData = dop.ExecuteReader(compiledCommand, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(values)));
            }
            return returnData;
        }

        private bool _isActive = false;
    }
}
