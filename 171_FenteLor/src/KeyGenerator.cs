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
        public static long GenerateLegacyKey(string dataSourceName, LegacyKeys key)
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
    }
}
