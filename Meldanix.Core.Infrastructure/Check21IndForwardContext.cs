/*
 * Reads, inserts and overwrites the check21indforward row for an item number through one
 * DatabaseContext. The select query is static and shared, while the update is built per call
 * because its SET values come from the object passed in.
 */
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    public class Check21IndForwardContext: ICheck21IndForwardContext
    {
        private DatabaseContext _context;

        internal Check21IndForwardContext(DatabaseContext context)
        {
            _context = context;
        }

        public static ICheck21IndForwardContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static ICheck21IndForwardContext Create(DatabaseContext context)
        {
            return new Check21IndForwardContext(context);
        }

        private static IQuery _itemQuery = Select
                .From<check21indforward>()
                .Where.Column(check21indforward.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        public check21indforward SelectCheck21IndForward(long itemNum)
        {
            var result = _context.Execute(_itemQuery, itemNum);
            // Returns the first row for the item, or the default if none exists.
            return result.Select(x => x.GetDataObject<check21indforward>()).FirstOrDefault();
        }

        public void UpdateCheck21IndForward(check21indforward data)
        {
            // The object's own itemnum fills the WHERE slot, so it must name an existing row for
            // anything to change. The result of Execute is not returned.
            var query = Update<check21indforward>
                .Set.DataObject(data)
                .Where.Column(check21indforward.Columns.ITEMNUM).Equals.Value
                .EndQuery;
            _context.Execute(query, data.itemnum);
        }

        public bool InsertCheck21IndForward(check21indforward c21if) {
            return _context.Insert(c21if);
        }
    }
}
