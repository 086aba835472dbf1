/*
 * Gives read access to the mergeitem table through one DatabaseContext, which is either built from
 * a data source name or supplied directly. The static query selects from mergeitem with no filter,
 * so GetAllMergeItems returns every row, each mapped to a mergeitem as the caller enumerates.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MergeItemContext : IMergeItemContext
    {
        private DatabaseContext _context;

        public static IMergeItemContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMergeItemContext Create(DatabaseContext context)
        {
            return new MergeItemContext(context);
        }

        internal MergeItemContext(DatabaseContext context)
        {
            _context = context;
        }

        public IEnumerable<mergeitem> GetAllMergeItems()
        {
            return _context.Execute(_getAllMergeItems).Select(x => x.GetDataObject<mergeitem>());
        }

        private static IQuery _getAllMergeItems = Select.From<mergeitem>().EndQuery;
    }
}
