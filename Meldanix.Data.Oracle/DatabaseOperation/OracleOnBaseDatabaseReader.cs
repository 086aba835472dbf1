/*
 * Adapts an OracleDataReader to DatabaseReader, passing most getters straight to the provider.
 * Both integer getters read the column as a decimal first. Read and IsClosed treat a disposed
 * reader as closed with no rows, while the other members need the inner reader still present.
 * Dispose releases the inner reader once, on the disposing path.
 */
using System;
using System.Data;
using Meldanix.Data.DataProvider.DatabaseOperation;
using Oracle.ManagedDataAccess.Client;

namespace Meldanix.Data.Oracle.DatabaseOperation
{
    // Reads integer values as decimals and converts them to longs.
    internal class OracleOnBaseDatabaseReader : DatabaseReader
    {
        private OracleDataReader _oracleDataReader;
        private bool _isDisposed;

        internal OracleOnBaseDatabaseReader(OracleDataReader dataReader)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));

            _oracleDataReader = dataReader;
        }

        public override bool IsClosed => _oracleDataReader?.IsClosed ?? true;

        public override int FieldCount => _oracleDataReader.FieldCount;

        public override IDataReader DataReader => _oracleDataReader;

        protected override void Dispose(bool disposing)
        {
            // _isDisposed changes only when disposing is true, so a finalizer pass leaves the
            // reader for a later Dispose.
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
            // Returns false once disposed instead of throwing.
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

        public override long GetInt32(int columnPosition)
        {
            // Convert.ToInt64 rounds a fractional decimal to the nearest integer with ties to
            // even, so 2.5 gives 2 and 3.5 gives 4. Values beyond the long range throw
            // OverflowException.
            return Convert.ToInt64(_oracleDataReader.GetDecimal(columnPosition));
        }

        public override long GetInt64(int columnPosition)
        {
            // Uses the same conversion as GetInt32, so both getters return identical results for a
            // column.
            return Convert.ToInt64(_oracleDataReader.GetDecimal(columnPosition));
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
            // Builds the DateTimeOffset from the TIMESTAMP WITH TIME ZONE value's ticks and its
            // own stored offset.
            var timestamp = _oracleDataReader.GetOracleTimeStampTZ(columnPosition);
            return new DateTimeOffset(timestamp.Value.Ticks, timestamp.GetTimeZoneOffset());
        }

        public override void GetValues(object[] values)
        {
            // Copies at most values.Length columns into the caller's array.
            _oracleDataReader.GetValues(values);
        }
    }
}
