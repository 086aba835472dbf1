/*
 * Wraps a hand-written SQL string as a select query. Configuring a builder passes the text through
 * unchanged as raw SQL. Two instances compare equal when their text matches, ignoring case.
 */
using System;

using Meldanix.Data.Utils;

namespace Meldanix.Data.DataProvider.QueryBuilder
{
    internal class HandRolledSQL : ISelectQuery, IEquatable<HandRolledSQL>
    {
        private readonly string _sql;

        public HandRolledSQL(string sql)
        {
            _sql = sql;
        }

        public void ConfigureSelectQuery(SelectQueryBuilder selectQueryBuilder)
        {
            selectQueryBuilder.SetRawSQL(new RawSQL(_sql));
        }

        #region Equality

        public bool Equals(HandRolledSQL other)
        {
            if (other == null)
            {
                return false;
            }

            // Ordinal comparison that ignores case, so "select 1" and "SELECT 1" count as the same
            // query.
            return _sql.Equals(other._sql, StringComparison.OrdinalIgnoreCase);
        }

        public bool Equals(ISelectQuery other)
        {
            return Equals(other as HandRolledSQL);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as HandRolledSQL);
        }

        public override int GetHashCode()
        {
            // Upper-casing before hashing keeps the hash in line with the case-insensitive Equals,
            // so texts that differ only in case get the same hash.
            return HashCodeHelper.Combine(_sql?.ToUpperInvariant());
        }

        #endregion
    }
}
