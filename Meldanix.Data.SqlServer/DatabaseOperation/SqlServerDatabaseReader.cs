/*
 * Adapts a SqlDataReader to the provider-neutral DatabaseReader by passing each typed getter
 * straight through to it. Disposal releases the wrapped reader and sets it to null, after which
 * IsClosed reports true and Read returns false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal class SqlServerDatabaseReader : DatabaseReader
    {
        private SqlDataReader _sqlDataReader;
        private bool _isDisposed;

        internal SqlServerDatabaseReader(SqlDataReader dataReader)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));

            _sqlDataReader = dataReader;
        }

        public override bool IsClosed => _sqlDataReader?.IsClosed ?? true;

        public override int FieldCount => _sqlDataReader.FieldCount;

        public override IDataReader DataReader => _sqlDataReader;

        /// <summary>
        /// Only a call with disposing true releases the reader and sets _isDisposed. A call with
        /// disposing false changes neither, so a later Dispose(true) still releases the reader.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    _sqlDataReader?.Dispose();
                    _sqlDataReader = null;

                    _isDisposed = true;
                }
            }
        }

        public override bool Read() => _sqlDataReader?.Read() ?? false;

        public override DateTime GetDateTime(int i) => _sqlDataReader.GetDateTime(i);

        public override decimal GetDecimal(int i) => _sqlDataReader.GetDecimal(i);

        public override double GetDouble(int i) => _sqlDataReader.GetDouble(i);

        /// <summary>
        /// The return type is long to match the base signature, so the 32-bit value read from the
        /// column is widened.
        /// </summary>
        public override long GetInt32(int i) => _sqlDataReader.GetInt32(i);

        public override long GetInt64(int i) => _sqlDataReader.GetInt64(i);

        public override string GetName(int i) => _sqlDataReader.GetName(i);

        public override int GetOrdinal(string name) => _sqlDataReader.GetOrdinal(name);

        public override string GetString(int i) => _sqlDataReader.GetString(i);

        public override object GetValue(int i) => _sqlDataReader.GetValue(i);

        public override bool IsDBNull(int i) => _sqlDataReader.IsDBNull(i);

        public override DateTimeOffset GetDateTimeOffset(int i) => _sqlDataReader.GetDateTimeOffset(i);

        /// <summary>
        /// Fills the caller's array with the current row's values, up to the array's length.
        /// </summary>
        public override void GetValues(object[] values) => _sqlDataReader.GetValues(values);
    }
}
