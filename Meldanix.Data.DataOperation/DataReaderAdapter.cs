/*
 * Wraps an IDataReader so it can serve as a DatabaseReader, passing each property and getter
 * straight to the wrapped reader. Only GetDateTimeOffset and GetInt32 do more than forward: one
 * casts the boxed value, the other converts it to long. The adapter owns the reader's disposal.
 */
using System;
using System.Data;
using Meldanix.Data.Database;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Meldanix.Data.Utils;

namespace Meldanix.Data.DataOperation
{
    /// <summary>
    /// Class which uses System.Data.IDataReader as it's underlying
    /// datareader.
    /// </summary>
    internal class DataReaderAdapter : DatabaseReader
    {
        /// <summary>
        /// Adapts a System.Data.IDataReader to DatabaseReader. Disposing the adapter disposes this
        /// reader.
        /// </summary>
        internal IDataReader _dataReader;

        internal DataReaderAdapter(IDataReader pagedDataReader)
        {
            // The reader is stored as given, and every member dereferences it, so it must be
            // non-null.
            _dataReader = pagedDataReader;
        }

        public override bool IsClosed
        {
            get
            {
                return _dataReader.IsClosed;
            }
        }

        public override int FieldCount
        {
            get
            {
                return _dataReader.FieldCount;
            }
        }

        public override IDataReader DataReader
        {
            get
            {
                // Returns the wrapped instance itself, so reading from it moves the adapter's
                // position too.
                return _dataReader;
            }
        }

        public override DateTime GetDateTime(int i)
        {
            return _dataReader.GetDateTime(i);
        }

        /// <summary>
        /// A direct cast, so a value that is not a boxed DateTimeOffset, including DBNull, throws
        /// InvalidCastException.
        /// </summary>
        public override DateTimeOffset GetDateTimeOffset(int i)
        {
            return (DateTimeOffset)_dataReader.GetValue(i);
        }

        public override decimal GetDecimal(int i)
        {
            return _dataReader.GetDecimal(i);
        }

        public override double GetDouble(int i)
        {
            return _dataReader.GetDouble(i);
        }

        public override long GetInt32(int i)
        {
            // Goes through GetValue and Convert.ToInt64 instead of the reader's GetInt32, so
            // Int16, Int32 and Int64 columns all come back as long; for example a boxed short 7
            // returns 7L. DBNull makes Convert throw InvalidCastException.
            return Convert.ToInt64(_dataReader.GetValue(i));
        }

        public override long GetInt64(int i)
        {
            return _dataReader.GetInt64(i);
        }

        public override string GetName(int i)
        {
            return _dataReader.GetName(i);
        }

        public override int GetOrdinal(string name)
        {
            return _dataReader.GetOrdinal(name);
        }

        public override string GetString(int i)
        {
            return _dataReader.GetString(i);
        }

        public override object GetValue(int i)
        {
            return _dataReader.GetValue(i);
        }

        public override void GetValues(object[] values)
        {
            _dataReader.GetValues(values);
        }

        public override bool IsDBNull(int i)
        {
            return _dataReader.IsDBNull(i);
        }

        public override bool Read()
        {
            return _dataReader.Read();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the explicit-dispose path touches the wrapped reader; with disposing false
            // nothing is released.
            if (disposing)
            {
                _dataReader.Dispose();
            }
        }
    }
}
