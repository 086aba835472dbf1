// Part of the stand-in for Oracle's managed client (see OracleConnection.cs): commands, each run
// as one Npgsql command on the connection's PostgreSQL session.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();
        private NpgsqlCommand _running;

        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        /// <summary>
        /// This stub stores the value but never reads it; in ODP.NET it sets how much of a LONG or
        /// LONG RAW column is fetched with each row.
        /// </summary>
        public int InitialLONGFetchSize { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters => _parameters;
        public new OracleTransaction Transaction { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OracleConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OracleTransaction)value; }

        public override void Cancel() => _running?.Cancel();

        public override int ExecuteNonQuery() => Execute(c => c.ExecuteNonQuery());

        public override object ExecuteScalar() => Execute(c => c.ExecuteScalar());

        public new OracleDataReader ExecuteReader() => ExecuteReader(CommandBehavior.Default);

        public new OracleDataReader ExecuteReader(CommandBehavior behavior) =>
            new OracleDataReader(Execute(c => c.ExecuteReader(behavior), reader: true), Connection.Transaction != null ? Connection : null);

        /// <summary>
        /// This stub's Prepare does nothing.
        /// </summary>
        public override void Prepare() { }

        protected override DbParameter CreateDbParameter() => new OracleParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => ExecuteReader(behavior);

        /// <summary>
        /// Runs the command. An index whose name is a table's takes another name (see
        /// OracleSql.RenameIndex).
        /// </summary>
        private T Execute<T>(Func<NpgsqlCommand, T> run, bool reader = false)
        {
            // A stored procedure call throws ORA-06550 in this stub, where ODP.NET runs the
            // procedure on the server.
            if (CommandType == CommandType.StoredProcedure)
            {
                throw OracleException.Create(6550, "stored procedure " + CommandText + " cannot be called: the stand-in holds no procedures, and their REF CURSOR results have no counterpart in PostgreSQL");
            }
            if (Connection == null || Connection.State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be open for this operation");
            }
            string sql = OracleSql.Translate(CommandText, _parameters.Cast<OracleParameter>().Select(p => (p.ParameterName ?? string.Empty).TrimStart(':')).ToList(), out List<int> order);
            try
            {
                return Guarded(() => Run(sql, order, run), reader);
            }
            catch (OracleException e) when (e.Number == 955 && OracleSql.CreatedIndex(sql, out string index, out string table) && IsTable(index, table))
            {
                // Oracle fails with ORA-00955 when an index takes a table's name, but this stub
                // reruns the statement with the index renamed.
                return Guarded(() => Run(OracleSql.RenameIndex(sql), order, run), reader);
            }
        }

        /// <summary>
        /// Inside a transaction the statement runs under a savepoint, which a failure rolls back
        /// to, as Oracle undoes the failed statement alone. A reader releases it when it closes.
        /// </summary>
        private T Guarded<T>(Func<T> run, bool reader)
        {
            bool savepoint = Connection.Transaction != null;
            if (savepoint)
            {
                Session("SAVEPOINT oracle_statement");
            }
            try
            {
                T result = run();
                if (savepoint && !reader)
                {
                    Session("RELEASE SAVEPOINT oracle_statement");
                }
                return result;
            }
            catch (OracleException) when (savepoint && Connection.State == ConnectionState.Open)
            {
                Session("ROLLBACK TO SAVEPOINT oracle_statement");
                Session("RELEASE SAVEPOINT oracle_statement");
                throw;
            }
        }

        private T Run<T>(string sql, List<int> order, Func<NpgsqlCommand, T> run)
        {
            using (var command = new NpgsqlCommand(sql, Connection.Npgsql) { CommandTimeout = CommandTimeout })
            {
                for (int i = 0; i < order.Count; i++)
                {
                    if (order[i] >= _parameters.Count)
                    {
                        throw OracleException.Create(1008, "not all variables bound");
                    }
                    command.Parameters.Add(((OracleParameter)_parameters[order[i]]).ToNpgsql("p" + i));
                }
                _running = command;
                try
                {
                    return OracleConnection.Run(() => run(command));
                }
                finally
                {
                    _running = null;
                }
            }
        }

        private bool IsTable(string index, string table) =>
            Session("SELECT count(*) FROM pg_class WHERE relname = @p0 AND relkind IN ('r', 'p') AND relnamespace = (SELECT relnamespace FROM pg_class WHERE oid = @p1::regclass)", index, table) > 0;

        private long Session(string sql, params object[] values)
        {
            using (var command = new NpgsqlCommand(sql, Connection.Npgsql))
            {
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                return OracleConnection.Run(() => Convert.ToInt64(command.ExecuteScalar() ?? 0L));
            }
        }
    }

    /// <summary>
    /// DeriveParameters always throws ORA-04043 in this stub, where ODP.NET fills the command's
    /// parameters from the procedure's definition on the server.
    /// </summary>
    public static class OracleCommandBuilder
    {
        /// <summary>
        /// Reading a procedure's parameters needs Oracle's data dictionary of procedures, which the
        /// stand-in does not hold.
        /// </summary>
        public static void DeriveParameters(OracleCommand command) =>
            throw OracleException.Create(4043, "object " + command?.CommandText + " does not exist: the stand-in holds no stored procedures");
    }
}
