/*
 * Abstract reader contract that derived types implement over an IDataReader, offering row
 * advancement, column name and ordinal lookup, and typed getters by column ordinal; the public
 * Dispose passes true into the derived Dispose(bool) and suppresses finalization.
 */
using System;
using System.Data;

namespace Meldanix.Data.DataProvider.DatabaseOperation
{
    public abstract class DatabaseReader : IDisposable
    {
        public abstract bool IsClosed { get; }

        public abstract int FieldCount { get; }

        public abstract IDataReader DataReader { get; }

        /// <summary>
        /// Implementations release their resources here; the public Dispose below only ever calls
        /// it with true.
        /// </summary>
        protected abstract void Dispose(bool disposing);

        public abstract bool Read();

        public abstract DateTime GetDateTime(int i);

        public abstract DateTimeOffset GetDateTimeOffset(int i);

        public abstract Decimal GetDecimal(int i);

        public abstract double GetDouble(int i);

        /// <summary>
        /// Declared to return long, the same type as GetInt64, so callers receive a 64-bit value.
        /// </summary>
        public abstract long GetInt32(int i);

        public abstract long GetInt64(int i);

        public abstract string GetName(int i);

        public abstract int GetOrdinal(string name);

        public abstract string GetString(int i);

        public abstract object GetValue(int i);

        public abstract bool IsDBNull(int i);

        public abstract void GetValues(object[] values);

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize((object) this);
        }
    }
}
