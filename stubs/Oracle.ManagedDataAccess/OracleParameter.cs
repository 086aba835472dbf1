// Part of the stand-in for Oracle's managed client (see OracleConnection.cs): parameters, handed
// on to Npgsql as the server would take them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Npgsql;
using NpgsqlTypes;

namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        /// <summary>
        /// Only these members are defined here; Oracle's client has more, such as BinaryDouble and
        /// BinaryFloat.
        /// </summary>
        BFile = 101, Blob = 102, Byte = 103, Char = 104, Clob = 105, Date = 106, Decimal = 107,
        Double = 108, Long = 109, LongRaw = 110, Int16 = 111, Int32 = 112, Int64 = 113,
        IntervalDS = 114, IntervalYM = 115, NClob = 116, NChar = 117, NVarchar2 = 119, Raw = 120,
        RefCursor = 121, Single = 122, TimeStamp = 123, TimeStampLTZ = 124, TimeStampTZ = 125,
        Varchar2 = 126, XmlType = 127
    }

    public sealed class OracleParameter : DbParameter, ICloneable
    {
        private OracleDbType _oracleDbType = OracleDbType.Varchar2;
        private DbType _dbType = DbType.String;

        public OracleParameter() { }

        /// <summary>
        /// The type is not inferred from the value here, so OracleDbType stays Varchar2 and IsTyped
        /// stays false. Oracle's client infers OracleDbType from Value. ToNpgsql later types an
        /// untyped parameter by its value.
        /// </summary>
        public OracleParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        /// <summary>
        /// Setting this leaves DbType as it was, unlike Oracle's client, where the two properties
        /// follow each other.
        /// </summary>
        public OracleDbType OracleDbType
        {
            get => _oracleDbType;
            set { _oracleDbType = value; IsTyped = true; }
        }

        public override DbType DbType
        {
            get => _dbType;
            set
            {
                _dbType = value;
                // Int16, Int32, Int64 and Double all map to Decimal, Binary to Blob and DateTime
                // to Date, whereas Oracle's client gives Int16, Int32, Int64, Double, Raw and
                // TimeStamp for these.
                OracleDbType = value == DbType.Binary ? OracleDbType.Blob
                    : value == DbType.Date || value == DbType.DateTime ? OracleDbType.Date
                    : value == DbType.DateTimeOffset ? OracleDbType.TimeStampTZ
                    : value == DbType.Int16 || value == DbType.Int32 || value == DbType.Int64 || value == DbType.Decimal || value == DbType.Double ? OracleDbType.Decimal
                    : OracleDbType.Varchar2;
            }
        }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override object Value { get; set; }

        /// <summary>
        /// Whether a caller set the type; an untyped parameter takes the type of its value.
        /// </summary>
        internal bool IsTyped { get; private set; }

        public override void ResetDbType()
        {
            _dbType = DbType.String;
            _oracleDbType = OracleDbType.Varchar2;
            IsTyped = false;
        }

        public object Clone() => MemberwiseClone();

        /// <summary>
        /// Oracle takes an empty string as NULL and turns text into the type its place needs:
        /// text goes as PostgreSQL's untyped literal, which the server types by its place too.
        /// </summary>
        internal NpgsqlParameter ToNpgsql(string name)
        {
            object value = Value ?? DBNull.Value;
            var parameter = new NpgsqlParameter { ParameterName = name, Direction = Direction };
            switch (value)
            {
                case string s when s.Length == 0:
                    value = DBNull.Value;
                    break;
                case bool b:
                    value = b ? 1 : 0;
                    break;
                // Oracle takes an unsigned number as a NUMBER; PostgreSQL has no unsigned types.
                case ushort _:
                case uint _:
                case ulong _:
                    value = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                    break;
                case Guid _:
                case char _:
                    value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    break;
                // An enum or the code's own convertible type (an id) goes as the value it converts to.
                case IConvertible convertible when value.GetType().IsEnum || Type.GetTypeCode(value.GetType()) == TypeCode.Object:
                    value = Convert.ChangeType(value, convertible.GetTypeCode(), CultureInfo.InvariantCulture);
                    break;
            }
            bool textType = IsTyped && (OracleDbType == OracleDbType.Varchar2 || OracleDbType == OracleDbType.NVarchar2
                || OracleDbType == OracleDbType.Char || OracleDbType == OracleDbType.NChar || OracleDbType == OracleDbType.Clob
                || OracleDbType == OracleDbType.NClob || OracleDbType == OracleDbType.Long || OracleDbType == OracleDbType.XmlType);
            if (value is string || (textType && value is IConvertible && !(value is DateTime)))
            {
                parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
                value = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else if (value is byte[])
            {
                parameter.NpgsqlDbType = NpgsqlDbType.Bytea;
            }
            else if (value is DBNull && IsTyped)
            {
                parameter.NpgsqlDbType = OracleDbType == OracleDbType.Blob || OracleDbType == OracleDbType.Raw || OracleDbType == OracleDbType.LongRaw ? NpgsqlDbType.Bytea
                    : OracleDbType == OracleDbType.Date || OracleDbType == OracleDbType.TimeStamp ? NpgsqlDbType.Timestamp
                    : OracleDbType == OracleDbType.TimeStampTZ || OracleDbType == OracleDbType.TimeStampLTZ ? NpgsqlDbType.TimestampTz
                    : NpgsqlDbType.Unknown;
            }
            parameter.Value = value;
            return parameter;
        }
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
}
