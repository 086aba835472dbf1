// Stand-in for Oracle.ManagedDataAccess, Oracle's managed ADO.NET provider, which no registry
// serves for net48; it stands in for the Oracle server too. Each connection, command, parameter,
// reader and transaction is handed on to Npgsql, against PostgreSQL with the orafce extension
// (a database that prepare-database.sh makes and prepare-database.sql prepares).
// - The connection string is Oracle's: Data Source=host:port/database;User Id=...;Password=...
//   The environment variables MELDANIX_DB_HOST, MELDANIX_DB_PORT, MELDANIX_DB_NAME,
//   MELDANIX_DB_USER and MELDANIX_DB_PASSWORD, where set, take the place of those parts.
// - SQL goes as the project writes it, but for what PostgreSQL cannot take (OracleSql.cs).
// - Inside a transaction each statement runs under a savepoint, so that a failed statement
//   leaves the transaction going, as on Oracle.
// - Errors come as OracleException with Oracle's numbers (OracleException.cs).
// Refused: stored procedures (CommandType.StoredProcedure), whose REF CURSOR results have no
// counterpart here, and reading a procedure's parameters (OracleCommandBuilder.DeriveParameters).
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbCommand CreateCommand() => new OracleCommand();
        public override DbConnection CreateConnection() => new OracleConnection();
        public override DbParameter CreateParameter() => new OracleParameter();
    }

    public sealed class OracleConnection : DbConnection
    {
        private string _connectionString;

        public OracleConnection() { }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public new OracleCommand CreateCommand() => new OracleCommand { Connection = this };

        public override string ConnectionString
        {
            get => _connectionString;
            set
            {
                _connectionString = value;
                Npgsql?.Dispose();
                Npgsql = new NpgsqlConnection(ToNpgsql(value ?? string.Empty));
            }
        }

        public override string Database => Npgsql?.Database ?? string.Empty;
        public override string DataSource => Part(_connectionString, "Data Source") ?? string.Empty;
        public override string ServerVersion => Npgsql.PostgreSqlVersion.ToString();
        public override ConnectionState State => Npgsql?.FullState == ConnectionState.Open || Npgsql?.FullState.HasFlag(ConnectionState.Executing) == true || Npgsql?.FullState.HasFlag(ConnectionState.Fetching) == true
            ? ConnectionState.Open : Npgsql?.FullState == ConnectionState.Broken ? ConnectionState.Broken : ConnectionState.Closed;

        internal NpgsqlConnection Npgsql { get; private set; }

        /// <summary>The transaction under way, in which every command of this connection runs.</summary>
        internal OracleTransaction Transaction { get; set; }

        public new OracleTransaction BeginTransaction() => BeginTransaction(IsolationLevel.ReadCommitted);

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel) => (OracleTransaction)BeginDbTransaction(isolationLevel);

        public override void ChangeDatabase(string databaseName) => Run(() => Npgsql.ChangeDatabase(databaseName));

        public override void Close()
        {
            Transaction = null;
            Npgsql?.Close();
        }

        public override void Open()
        {
            if (Npgsql == null)
            {
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            }
            Run(() => Npgsql.Open());
        }

        /// <summary>
        /// Only the collection TABLES, restricted by owner and table name, as the code asks for it.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            if (!string.Equals(collectionName, "TABLES", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("The stand-in gives only the TABLES collection.");
            }
            using (OracleCommand command = CreateCommand())
            {
                command.CommandText = "SELECT owner AS \"OWNER\", table_name AS \"TABLE_NAME\", 'User' AS \"TYPE\" FROM all_tables WHERE 1 = 1";
                string[] columns = { "owner", "table_name" };
                for (int i = 0; i < columns.Length && i < (restrictionValues?.Length ?? 0); i++)
                {
                    if (restrictionValues[i] != null)
                    {
                        command.CommandText += " AND " + columns[i] + " = :" + columns[i];
                        command.Parameters.Add(new OracleParameter(columns[i], restrictionValues[i]));
                    }
                }
                var table = new DataTable("TABLES") { Locale = CultureInfo.InvariantCulture };
                using (OracleDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be open for this operation");
            }
            Transaction = new OracleTransaction(this, Run(() => Npgsql.BeginTransaction(
                isolationLevel == IsolationLevel.Serializable ? IsolationLevel.Serializable : IsolationLevel.ReadCommitted)), isolationLevel);
            return Transaction;
        }

        protected override DbCommand CreateDbCommand() => CreateCommand();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Transaction = null;
                Npgsql?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Runs a call to Npgsql, its errors as Oracle's.</summary>
        internal static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (Exception e) when (OracleException.From(e) != null)
            {
                throw OracleException.From(e);
            }
        }

        internal static void Run(Action call) => Run(() => { call(); return 0; });

        private static string Part(string connectionString, string key)
        {
            var parts = new DbConnectionStringBuilder { ConnectionString = connectionString ?? string.Empty };
            return parts.TryGetValue(key, out object value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        /// <summary>
        /// Oracle's Data Source ([//]host[:port][/service] or a descriptor naming HOST, PORT and
        /// SERVICE_NAME) as Npgsql's host, port and database; the service is the database.
        /// </summary>
        internal static string ToNpgsql(string connectionString)
        {
            string dataSource = Part(connectionString, "Data Source") ?? string.Empty;
            Match descriptor = Regex.Match(dataSource, @"\(HOST\s*=\s*([^)\s]+)\).*?(?:\(PORT\s*=\s*(\d+)\))?.*?\((?:SERVICE_NAME|SID)\s*=\s*([^)\s]+)\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Match easy = Regex.Match(dataSource, @"^(?://)?([^:/]+)(?::(\d+))?(?:/(.+))?$");
            Match m = descriptor.Success ? descriptor : easy;
            var npgsql = new NpgsqlConnectionStringBuilder
            {
                Host = Setting("HOST", m.Success ? m.Groups[1].Value : "127.0.0.1"),
                Port = int.Parse(Setting("PORT", m.Groups[2].Success ? m.Groups[2].Value : "5432"), CultureInfo.InvariantCulture),
                Database = Setting("NAME", m.Groups[3].Success ? m.Groups[3].Value : null),
                Username = Setting("USER", Part(connectionString, "User Id")),
                Password = Setting("PASSWORD", Part(connectionString, "Password")),
            };
            string pooling = Part(connectionString, "Pooling");
            npgsql.Pooling = pooling == null || bool.Parse(pooling);
            string max = Part(connectionString, "Max Pool Size");
            if (max != null)
            {
                npgsql.MaxPoolSize = int.Parse(max, CultureInfo.InvariantCulture);
            }
            string timeout = Part(connectionString, "Connection Timeout");
            if (timeout != null)
            {
                npgsql.Timeout = int.Parse(timeout, CultureInfo.InvariantCulture);
            }
            return npgsql.ConnectionString;
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable("MELDANIX_DB_" + name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection _connection;
        private NpgsqlTransaction _transaction;

        internal OracleTransaction(OracleConnection connection, NpgsqlTransaction transaction, IsolationLevel isolationLevel)
        {
            _connection = connection;
            _transaction = transaction;
            IsolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel { get; }
        // No connection once the transaction has ended, as ADO.NET providers report it.
        protected override DbConnection DbConnection => _connection.Transaction == this ? _connection : null;

        public override void Commit() => End(() => _transaction.Commit());

        public override void Rollback() => End(() => _transaction.Rollback());

        protected override void Dispose(bool disposing)
        {
            if (disposing && _transaction != null)
            {
                End(() => _transaction.Dispose());
            }
            base.Dispose(disposing);
        }

        private void End(Action call)
        {
            if (_transaction == null)
            {
                throw new InvalidOperationException("This transaction has completed; it is no longer usable.");
            }
            try
            {
                OracleConnection.Run(call);
            }
            finally
            {
                _transaction = null;
                if (_connection.Transaction == this)
                {
                    _connection.Transaction = null;
                }
            }
        }
    }

    /// <summary>
    /// The provider's process-wide settings; only the tracing settings are held.
    /// </summary>
    public static class OracleConfiguration
    {
        public static string TraceFileLocation { get; set; }
        public static int TraceLevel { get; set; }
        public static int TraceOption { get; set; }
        public static int TraceFileMaxSize { get; set; }
    }
}
