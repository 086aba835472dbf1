using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;

namespace FenteLor
{
    /// <summary>
    /// Issues record numbers from the key counters of the maxnumkeys table: each call raises the
    /// counter of the key type by one and returns the raised value, in one transaction.
    /// </summary>
    public static class KeyGenerator
    {
        private static readonly IModifierQuery<maxnumkeys> _raiseCounter = Update<maxnumkeys>.Set
            .Column(maxnumkeys.Columns.MAXNUM).Equals.ThisColumn.Plus.ConstantValue(1L)
            .Where.Column(maxnumkeys.Columns.KEYKEYTYPE).Equals.Value.EndQuery;

        private static readonly IQuery _readCounter = Select.From<maxnumkeys>()
            .Where.Column(maxnumkeys.Columns.KEYKEYTYPE).Equals.Value.EndQuery;

        /// <summary>
        /// The next number of the counter that <paramref name="key"/> names.
        /// </summary>
        /// <exception cref="InvalidOperationException">The data source has no counter for the key.</exception>
        public static long GenerateLegacyKey(this string dataSourceName, LegacyKeys key)
        {
            var context = new DatabaseContext(dataSourceName);
            using (DatabaseTransaction transaction = context.BeginTransaction())
            {
                if (context.Execute(_raiseCounter, (long)key) != 1)
                {
                    throw new InvalidOperationException($"The data source '{dataSourceName}' has no key counter {(long)key} ({key}).");
                }

                long next = context.Execute(_readCounter, (long)key).Single().GetDataObject<maxnumkeys>().maxnum;
                transaction.Commit();
                return next;
            }
        }

        /// <summary>
        /// Reserves <paramref name="count"/> consecutive numbers of the counter that
        /// <paramref name="key"/> names and returns the first of them.
        /// </summary>
        /// <exception cref="InvalidOperationException">The data source has no counter for the key.</exception>
        public static long GenerateLegacyKey(string dataSourceName, LegacyKeys key, int count)
        {
            IModifierQuery<maxnumkeys> raiseBy = Update<maxnumkeys>.Set
                .Column(maxnumkeys.Columns.MAXNUM).Equals.ThisColumn.Plus.ConstantValue((long)count)
                .Where.Column(maxnumkeys.Columns.KEYKEYTYPE).Equals.Value.EndQuery;

            var context = new DatabaseContext(dataSourceName);
            using (DatabaseTransaction transaction = context.BeginTransaction())
            {
                if (context.Execute(raiseBy, (long)key) != 1)
                {
                    throw new InvalidOperationException($"The data source '{dataSourceName}' has no key counter {(long)key} ({key}).");
                }

                long last = context.Execute(_readCounter, (long)key).Single().GetDataObject<maxnumkeys>().maxnum;
                transaction.Commit();
                return last - count + 1;
            }
        }

        /// <summary>
        /// The next number of the named counter kept in the key table <typeparamref name="T"/>,
        /// whose first column holds the counter's name and second column its value. Returns 0
        /// when the table has no counter of that name.
        /// </summary>
        public static long GenerateKey<T>(string dataSourceName, string keyName) where T : DataObject, new()
        {
            return GenerateKey<T>(dataSourceName, keyName, 1);
        }

        /// <summary>
        /// Reserves <paramref name="count"/> consecutive numbers of the named counter kept in the
        /// key table <typeparamref name="T"/> and returns the first of them; 0 when the table has
        /// no counter of that name.
        /// </summary>
        public static long GenerateKey<T>(string dataSourceName, string keyName, int count) where T : DataObject, new()
        {
            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();
            DatabaseColumn nameColumn = DatabaseColumn.Create(tableDef.Columns[0].ColumnName, tableDef);
            DatabaseColumn valueColumn = DatabaseColumn.Create(tableDef.Columns[1].ColumnName, tableDef);
            object name = tableDef.Columns[0].DataType == DataType.Integer
                ? (object)long.Parse(keyName, System.Globalization.CultureInfo.InvariantCulture)
                : keyName;

            IModifierQuery<T> raise = Update<T>.Set
                .Column(valueColumn).Equals.ThisColumn.Plus.ConstantValue((long)count)
                .Where.Column(nameColumn).Equals.Value.EndQuery;
            IQuery read = Select.Columns(valueColumn.SQLMaxOf()).From<T>()
                .Where.Column(nameColumn).Equals.Value.EndQuery;

            var context = new DatabaseContext(dataSourceName);
            using (DatabaseTransaction transaction = context.BeginTransaction())
            {
                if (context.Execute(raise, name) != 1)
                {
                    return 0;
                }

                long last = Convert.ToInt64(context.Execute(read, name).Single().GetSqlMax(valueColumn));
                transaction.Commit();
                return last - count + 1;
            }
        }
    }
}
