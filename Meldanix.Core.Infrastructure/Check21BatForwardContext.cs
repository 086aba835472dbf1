/*
 * Reads, overwrites and deletes the check21batforward row for a batch number through one
 * DatabaseContext. The select and delete queries are static and shared, and each takes the batch
 * number in its single Value slot. The update is rebuilt on each call from the object being saved.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class Check21BatForwardContext: ICheck21BatForwardContext
    {
        private DatabaseContext _context;

        internal Check21BatForwardContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ICheck21BatForwardContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICheck21BatForwardContext Create(DatabaseContext context)
        {
            return new Check21BatForwardContext(context);
        }

        private static IQuery _itemQuery = Select
                .From<check21batforward>()
                .Where.Column(check21batforward.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        public check21batforward SelectCheck21BatForward(long batchNum)
        {
            var result = _context.Execute(_itemQuery, batchNum);
            // Only the first row for the batch is returned, or the default when none exists.
            return result.Select(x => x.GetDataObject<check21batforward>()).FirstOrDefault();
        }

        public long UpdateCheck21BatForward(check21batforward check21BatForward)
        {
            // Built per call because its SET values come from check21BatForward. Its own batchnum
            // then selects the row, so that field must name the batch being changed.
            var query = Update<check21batforward>
                .Set.DataObject(check21BatForward)
                .Where.Column(check21batforward.Columns.BATCHNUM).Equals.Value
                .EndQuery;
            return _context.Execute(query, check21BatForward.batchnum);
        }

        private static IModifierQuery _removeCheck21BatForward = Delete<check21batforward>.Where
            .Column(check21batforward.Columns.BATCHNUM).Equals.Value
            .EndQuery;

        public long Delete(long batchNum)
        {
            return _context.Execute(_removeCheck21BatForward, batchNum);
        }
    }
}
