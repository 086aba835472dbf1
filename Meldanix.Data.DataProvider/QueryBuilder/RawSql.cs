namespace Meldanix.Data.DataProvider.QueryBuilder
{
    /// <summary>
    /// A representation of raw sql as a string
    /// Useful for passing dynamic sql to <code>ISQLQuery.AddColumn(RawSql rawSql)</code>
    /// </summary>
    public class RawSQL
    {
        /// <summary>
        /// Internal so that callers outside this assembly cannot construct raw SQL directly.
        /// </summary>
        internal RawSQL(string sql)
        {
            Sql = sql;
        }

        /// <summary>
        /// The underlying raw sql
        /// </summary>
        public string Sql { get; }
    }
}
