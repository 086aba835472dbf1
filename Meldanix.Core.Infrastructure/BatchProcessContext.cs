/*
 * Generates batch numbers, lists parsefiledesc rows, and reads, inserts and updates parsedqueue
 * rows through one DatabaseContext.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    public class BatchProcessContext : IBatchProcessContext
    {
        private DatabaseContext _context;

        internal BatchProcessContext(DatabaseContext context)
        {
            _context = context;
        }

        public static IBatchProcessContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        public static IBatchProcessContext Create(DatabaseContext context)
        {
            return new BatchProcessContext(context);
        }
        public long GenerateBatchNumber()
        {
            // The number comes from KeyGenerator, keyed by this context's data source name and
            // LegacyKeys.QueueUnit.
            return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, LegacyKeys.QueueUnit);
        }

        #region Queries
        /// <summary>
        /// Has no Where clause, so every parsefiledesc row is returned.
        /// </summary>
        private static readonly IQuery _getParseFileDescList = Select.From<parsefiledesc>()
                .EndQuery;

        /// <summary>
        /// Reads the parsedqueue table, filtered on BATCHNUM.
        /// </summary>
        private static readonly IQuery _getAllArchivedQueue = Select.From<parsedqueue>()
                .Where.Column(parsedqueue.Columns.BATCHNUM).Equals.Value
                .EndQuery;
        #endregion
        public IEnumerable<parsefiledesc> GetBatchProcessors()
        {
            return _context.Execute(_getParseFileDescList).Select(x => x.GetDataObject<parsefiledesc>());
        }
        public parsedqueue GetBatchByID(long batchID)
        {
            // Takes only the first matching row; when nothing matches, FirstOrDefault yields the
            // type's default.
            return _context.Execute(_getAllArchivedQueue, batchID).Select(x => x.GetDataObject<parsedqueue>()).FirstOrDefault();
        }

        public long UpdateParsedQueue(parsedqueue pq)
        {
            // Returns the count from DatabaseContext.Update unchanged.
            return _context.Update(pq);
        }

        public bool InsertParsedQueue(parsedqueue pq)
        {
            return _context.Insert(pq, false);
        }
    }
}
