/*
 * Adapts an OracleDataReader to the library's DatabaseReader, passing each typed getter to the
 * provider call of the same name. Read and IsClosed handle a disposed reader by reporting no row
 * and closed. The other members use the inner reader directly, so they need it not yet disposed.
 * Disposal releases the inner reader once and sets it to null.
 */
using System;
using System.Data;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    internal class OracleDatabaseReader : DatabaseReader
    {
        private OracleDataReader _oracleDataReader;
        private bool _isDisposed;

        internal OracleDatabaseReader(OracleDataReader dataReader)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));

            _oracleDataReader = dataReader;
        }

        public override bool IsClosed => _oracleDataReader?.IsClosed ?? true;

        public override int FieldCount => _oracleDataReader.FieldCount;

        public override IDataReader DataReader => _oracleDataReader;

        protected override void Dispose(bool disposing)
        {
            // _isDisposed is set only on the disposing path, so a finalizer call does nothing and
            // a later Dispose still releases the reader.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _oracleDataReader?.Dispose();
                    _oracleDataReader = null;
                    _isDisposed = true;
                }
            }
        }

        public override bool Read()
        {
            return _oracleDataReader?.Read() ?? false;
        }

        public override DateTime GetDateTime(int columnPosition)
        {
            return _oracleDataReader.GetDateTime(columnPosition);
        }

        public override decimal GetDecimal(int columnPosition)
        {
            return _oracleDataReader.GetDecimal(columnPosition);
        }

        public override double GetDouble(int columnPosition)
        {
            return _oracleDataReader.GetDouble(columnPosition);
        }

        /// <summary>
        /// Returns the Int32 value widened to long, as the base signature requires.
        /// </summary>
        public override long GetInt32(int columnPosition)
        {
            return _oracleDataReader.GetInt32(columnPosition);
        }

        public override long GetInt64(int columnPosition)
        {
            return _oracleDataReader.GetInt64(columnPosition);
        }

        public override string GetName(int columnPosition)
        {
            return _oracleDataReader.GetName(columnPosition);
        }

        public override int GetOrdinal(string fieldName)
        {
            return _oracleDataReader.GetOrdinal(fieldName);
        }

        public override string GetString(int columnPosition)
        {
            return _oracleDataReader.GetString(columnPosition);
        }

        public override object GetValue(int columnPosition)
        {
            return _oracleDataReader.GetValue(columnPosition);
        }

        public override bool IsDBNull(int columnPosition)
        {
            return _oracleDataReader.IsDBNull(columnPosition);
        }

        public override DateTimeOffset GetDateTimeOffset(int columnPosition)
        {
            // Reads the column as a TIMESTAMP WITH TIME ZONE and builds the DateTimeOffset from
            // the timestamp's ticks and its own stored zone offset.
            var timestamp = _oracleDataReader.GetOracleTimeStampTZ(columnPosition);
            return new DateTimeOffset(timestamp.Value.Ticks, timestamp.GetTimeZoneOffset());
        }

        public override void GetValues(object[] values)
        {
            // Fills the caller's array in place; the array's length limits how many columns are
            // copied.
            _oracleDataReader.GetValues(values);
        }
    }
}
