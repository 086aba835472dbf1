// Stand-in for Oracle.ManagedDataAccess (Oracle's managed ADO.NET provider), which no registry
// serves for net48. It holds only the members the project calls. No Oracle server can run here:
// a connection refuses to open, so every command fails with an OracleException, as it would
// against an unreachable server. Parameters, commands and connections are plain ADO.NET objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        BFile = 101, Blob = 102, Byte = 103, Char = 104, Clob = 105, Date = 106, Decimal = 107,
        Double = 108, Long = 109, LongRaw = 110, Int16 = 111, Int32 = 112, Int64 = 113,
        IntervalDS = 114, IntervalYM = 115, NClob = 116, NChar = 117, NVarchar2 = 119, Raw = 120,
        RefCursor = 121, Single = 122, TimeStamp = 123, TimeStampLTZ = 124, TimeStampTZ = 125,
        Varchar2 = 126, XmlType = 127
    }

    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbCommand CreateCommand() => new OracleCommand();
        public override DbConnection CreateConnection() => new OracleConnection();
        public override DbParameter CreateParameter() => new OracleParameter();
    }

    public sealed class OracleError
    {
        internal OracleError(int number, string message)
        {
            Number = number;
            Message = message;
        }

        public int Number { get; }
        public string Message { get; }
    }

    public sealed class OracleErrorCollection : IEnumerable
    {
        private readonly List<OracleError> _errors = new List<OracleError>();

        internal OracleErrorCollection(OracleError error)
        {
            _errors.Add(error);
        }

        public int Count => _errors.Count;
        public OracleError this[int index] => _errors[index];
        public IEnumerator GetEnumerator() => _errors.GetEnumerator();
    }

    [Serializable]
    public sealed class OracleException : DbException
    {
        internal OracleException(int number, string message) : base(message, number)
        {
            Number = number;
            Errors = new OracleErrorCollection(new OracleError(number, message));
        }

        public int Number { get; }
        public OracleErrorCollection Errors { get; }
    }

    public sealed class OracleParameter : DbParameter, ICloneable
    {
        public OracleParameter() { }

        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OracleDbType OracleDbType { get; set; } = OracleDbType.Varchar2;
        public override DbType DbType { get; set; } = DbType.String;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() => DbType = DbType.String;
        public object Clone() => MemberwiseClone();
    }

    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> _items = new List<OracleParameter>();

        public override int Count => _items.Count;
        public override object SyncRoot => ((ICollection)_items).SyncRoot;
        public override int Add(object value) { _items.Add((OracleParameter)value); return _items.Count - 1; }
        public override void AddRange(Array values) { foreach (object v in values) Add(v); }
        public override void Clear() => _items.Clear();
        public override bool Contains(object value) => _items.Contains(value as OracleParameter);
        public override bool Contains(string value) => IndexOf(value) >= 0;
        public override void CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        public override IEnumerator GetEnumerator() => _items.GetEnumerator();
        public override int IndexOf(object value) => _items.IndexOf(value as OracleParameter);
        public override int IndexOf(string parameterName) => _items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));
        public override void Insert(int index, object value) => _items.Insert(index, (OracleParameter)value);
        public override void Remove(object value) => _items.Remove(value as OracleParameter);
        public override void RemoveAt(int index) => _items.RemoveAt(index);
        public override void RemoveAt(string parameterName) => RemoveAt(IndexOf(parameterName));
        protected override DbParameter GetParameter(int index) => _items[index];
        protected override DbParameter GetParameter(string parameterName) => _items[IndexOf(parameterName)];
        protected override void SetParameter(int index, DbParameter value) => _items[index] = (OracleParameter)value;
        protected override void SetParameter(string parameterName, DbParameter value) => _items[IndexOf(parameterName)] = (OracleParameter)value;
    }

    public sealed class OracleConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;

        public OracleConnection() { }

        public new OracleCommand CreateCommand() => new OracleCommand { Connection = this };

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }
        public override string Database => string.Empty;
        public override string DataSource => new DbConnectionStringBuilder { ConnectionString = ConnectionString ?? string.Empty }.TryGetValue("Data Source", out object ds) ? (string)ds : string.Empty;
        public override string ServerVersion => throw NoServer();
        public override ConnectionState State => _state;

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel) => (OracleTransaction)BeginDbTransaction(isolationLevel);
        public override void ChangeDatabase(string databaseName) => throw NoServer();
        public override void Close() => _state = ConnectionState.Closed;

        /// <summary>
        /// There is no Oracle server to reach here.
        /// </summary>
        public override void Open() => throw NoServer();

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (_state != ConnectionState.Open)
            {
                throw new InvalidOperationException("Connection must be open for this operation");
            }
            return new OracleTransaction(this, isolationLevel);
        }

        protected override DbCommand CreateDbCommand() => new OracleCommand { Connection = this };

        internal static OracleException NoServer() => new OracleException(12541, "ORA-12541: TNS:no listener");
    }

    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection _connection;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            _connection = connection;
            IsolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel { get; }
        protected override DbConnection DbConnection => _connection;
        public override void Commit() => throw OracleConnection.NoServer();
        public override void Rollback() => throw OracleConnection.NoServer();
    }

    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection _parameters = new OracleParameterCollection();

        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public override string CommandText { get; set; }
        public int InitialLONGFetchSize { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters => _parameters;
        public new OracleTransaction Transaction { get; set; }
        protected override DbConnection DbConnection { get => Connection; set => Connection = (OracleConnection)value; }
        protected override DbParameterCollection DbParameterCollection => _parameters;
        protected override DbTransaction DbTransaction { get => Transaction; set => Transaction = (OracleTransaction)value; }

        public override void Cancel() { }
        public override int ExecuteNonQuery() => throw OracleConnection.NoServer();
        public override object ExecuteScalar() => throw OracleConnection.NoServer();
        public new OracleDataReader ExecuteReader() => throw OracleConnection.NoServer();
        public new OracleDataReader ExecuteReader(CommandBehavior behavior) => throw OracleConnection.NoServer();
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() => new OracleParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => throw OracleConnection.NoServer();
    }

    /// <summary>
    /// Never made here, since no command reaches a server; it exists for the types that callers
    /// name.
    /// </summary>
    public abstract class OracleDataReader : DbDataReader
    {
        public abstract OracleTimeStampTZ GetOracleTimeStampTZ(int i);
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

    public static class OracleCommandBuilder
    {
        /// <summary>
        /// Reading a procedure's parameters needs the server's data dictionary.
        /// </summary>
        public static void DeriveParameters(OracleCommand command) => throw OracleConnection.NoServer();
    }
}

namespace Oracle.ManagedDataAccess.Types
{
    public struct OracleTimeStampTZ
    {
        private readonly TimeSpan _offset;

        public OracleTimeStampTZ(DateTime value, TimeSpan offset)
        {
            Value = value;
            _offset = offset;
        }

        public DateTime Value { get; }

        public TimeSpan GetTimeZoneOffset() => _offset;
    }
}
