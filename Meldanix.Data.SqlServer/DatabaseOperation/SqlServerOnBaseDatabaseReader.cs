/*
 * Adapts a SqlDataReader to the provider-neutral DatabaseReader in the same way as
 * SqlServerDatabaseReader, except that a constructor flag can switch GetInt32 to read 64-bit
 * values. Every other getter passes straight through. Disposal releases the reader and sets it to
 * null, after which IsClosed reports true and Read returns false.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Meldanix.Data.DataProvider.DatabaseOperation;

namespace Meldanix.Data.SqlServer.DatabaseOperation
{
    internal class SqlServerOnBaseDatabaseReader : DatabaseReader
    {
        private SqlDataReader _sqlDataReader;
        /// <summary>
        /// Fixed at construction and applied to every GetInt32 call on this reader.
        /// </summary>
        private bool _useInt64;
        private bool _isDisposed;

        internal SqlServerOnBaseDatabaseReader(SqlDataReader dataReader, bool useInt64)
        {
            Guard.VerifyArgumentNotNull(dataReader, nameof(dataReader));

            _sqlDataReader = dataReader;
            _useInt64 = useInt64;
        }

        public override bool IsClosed => _sqlDataReader?.IsClosed ?? true;

        public override int FieldCount => _sqlDataReader.FieldCount;

        public override IDataReader DataReader => _sqlDataReader;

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
        /// With _useInt64 set, a bigint column holding 5000000000 comes back as that value through
        /// GetInt64. With the flag clear, SqlDataReader.GetInt32 is used, and that call requires
        /// the column to hold a 32-bit int.
        /// </summary>
        public override long GetInt32(int i) => _useInt64 ? _sqlDataReader.GetInt64(i) : _sqlDataReader.GetInt32(i);

        public override long GetInt64(int i) => _sqlDataReader.GetInt64(i);

        public override string GetName(int i) => _sqlDataReader.GetName(i);

        public override int GetOrdinal(string name) => _sqlDataReader.GetOrdinal(name);

        public override string GetString(int i) => _sqlDataReader.GetString(i);

        public override object GetValue(int i) => _sqlDataReader.GetValue(i);

        public override bool IsDBNull(int i) => _sqlDataReader.IsDBNull(i);

        public override DateTimeOffset GetDateTimeOffset(int i) => _sqlDataReader.GetDateTimeOffset(i);

        public override void GetValues(object[] values) => _sqlDataReader.GetValues(values);
    }
}
