// Part of the stand-in for Oracle's managed client (see OracleConnection.cs): the reader over
// Npgsql's. Numbers read as any numeric type, as Oracle's NUMBER does.
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;
using Oracle.ManagedDataAccess.Types;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataReader : DbDataReader
    {
        private readonly NpgsqlDataReader _reader;
        private OracleConnection _savepoint;

        /// <param name="savepoint">The connection whose statement savepoint this reader releases
        /// when it closes, or null.</param>
        internal OracleDataReader(NpgsqlDataReader reader, OracleConnection savepoint)
        {
            _reader = reader;
            _savepoint = savepoint;
        }

        public override int Depth => _reader.Depth;
        public override int FieldCount => _reader.FieldCount;
        public override bool HasRows => _reader.HasRows;
        public override bool IsClosed => _reader.IsClosed;
        public override int RecordsAffected => _reader.RecordsAffected;
        public override object this[int ordinal] => GetValue(ordinal);
        public override object this[string name] => GetValue(GetOrdinal(name));

        public override void Close()
        {
            _reader.Close();
            // Closing here also releases the savepoint the command opened inside a transaction,
            // which ODP.NET's reader has no counterpart for.
            if (_savepoint != null && _savepoint.State == ConnectionState.Open && _savepoint.Transaction != null)
            {
                using (var command = new NpgsqlCommand("RELEASE SAVEPOINT oracle_statement", _savepoint.Npgsql))
                {
                    OracleConnection.Run(() => command.ExecuteNonQuery());
                }
            }
            _savepoint = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
            }
            base.Dispose(disposing);
        }

        public override bool Read() => OracleConnection.Run(() => _reader.Read());
        public override bool NextResult() => OracleConnection.Run(() => _reader.NextResult());
        public override string GetName(int ordinal) => _reader.GetName(ordinal);
        public override int GetOrdinal(string name) => _reader.GetOrdinal(name);
        public override string GetDataTypeName(int ordinal) => _reader.GetDataTypeName(ordinal);
        public override Type GetFieldType(int ordinal) => _reader.GetFieldType(ordinal);
        public override DataTable GetSchemaTable() => _reader.GetSchemaTable();
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);
        public override bool IsDBNull(int ordinal) => _reader.IsDBNull(ordinal);
        public override object GetValue(int ordinal) => _reader.GetValue(ordinal);
        public override int GetValues(object[] values) => _reader.GetValues(values);
        public override string GetString(int ordinal) => _reader.GetString(ordinal);
        public override char GetChar(int ordinal) => _reader.GetChar(ordinal);
        public override DateTime GetDateTime(int ordinal) => _reader.GetDateTime(ordinal);
        public override Guid GetGuid(int ordinal) => _reader.GetGuid(ordinal);
        /// <summary>
        /// These getters convert whatever the column holds, so a bool or a fractional number read
        /// as Int32 is converted where Convert allows rather than refused.
        /// </summary>
        public override bool GetBoolean(int ordinal) => Convert.ToBoolean(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override byte GetByte(int ordinal) => Convert.ToByte(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override short GetInt16(int ordinal) => Convert.ToInt16(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override int GetInt32(int ordinal) => Convert.ToInt32(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetInt64(int ordinal) => Convert.ToInt64(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override float GetFloat(int ordinal) => Convert.ToSingle(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override double GetDouble(int ordinal) => Convert.ToDouble(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override decimal GetDecimal(int ordinal) => Convert.ToDecimal(GetValue(ordinal), CultureInfo.InvariantCulture);
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => _reader.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => _reader.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        public OracleTimeStampTZ GetOracleTimeStampTZ(int i)
        {
            DateTimeOffset value = _reader.GetFieldValue<DateTimeOffset>(i);
            return new OracleTimeStampTZ(value.DateTime, value.Offset);
        }
    }
}

namespace Oracle.ManagedDataAccess.Types
{
    /// <summary>
    /// This stub holds only the value and offset it is given; ODP.NET's OracleTimeStampTZ also has
    /// null state and time zone names, which this stub lacks.
    /// </summary>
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
