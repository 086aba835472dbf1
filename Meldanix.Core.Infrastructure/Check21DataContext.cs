/*
 * Looks up check21data rows by item number or by batch number, and writes one row back by item
 * number, through one DatabaseContext. The two select queries are built once and shared, while the
 * update is rebuilt per call from the data object.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class Check21DataContext: ICheck21DataContext
    {
        private DatabaseContext _context;

        internal Check21DataContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ICheck21DataContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICheck21DataContext Create(DatabaseContext context)
        {
            return new Check21DataContext(context);
        }

        private static IQuery _itemQuery = Select
                .From<check21data>()
                .Where.Column(check21data.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        public check21data SelectCheck21ForItem(long itemNum)
        {
            var result = _context.Execute(_itemQuery, itemNum);
            // Yields the first row for the item, or the default when the item has no row.
            return result.Select(x => x.GetDataObject<check21data>()).FirstOrDefault();
        }

        private static IQuery _itemQueryList = Select
                .From<check21data>()
                .Where.Column(check21data.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        public IEnumerable<check21data> SelectCheck21ForItems(long batchNum)
        {
            var result = _context.Execute(_itemQueryList, batchNum);
            // The mapping is deferred: rows become check21data objects only as the caller
            // enumerates them.
            return result.Select(x => x.GetDataObject<check21data>());
        }

        public void UpdateCheck21ForItem(check21data data)
        {
            // Set.DataObject takes the SET values from data, and data.itemnum then selects the
            // row; the result of Execute is discarded.
            var query = Update<check21data>
                .Set.DataObject(data)
                .Where.Column(check21data.Columns.ITEMNUM).Equals.Value
                .EndQuery;
            _context.Execute(query, data.itemnum);
        }

    }
}
