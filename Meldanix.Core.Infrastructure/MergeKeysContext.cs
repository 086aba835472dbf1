/*
 * Gives read access to the mergekeys table through one DatabaseContext, which is either built from
 * a data source name or supplied directly. The static query has no filter, so GetAllMergeKeys
 * returns every row, each mapped to mergekeys lazily as the caller enumerates.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class MergeKeysContext : IMergeKeysContext
    {
        private DatabaseContext _context;

        internal MergeKeysContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IMergeKeysContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IMergeKeysContext Create(DatabaseContext context)
        {
            return new MergeKeysContext(context);
        }

        public IEnumerable<mergekeys> GetAllMergeKeys()
        {
            return _context.Execute(_getAllMergeKeys).Select(x => x.GetDataObject<mergekeys>());
        }

        private static IQuery _getAllMergeKeys = Select.From<mergekeys>().EndQuery;
    }
}
