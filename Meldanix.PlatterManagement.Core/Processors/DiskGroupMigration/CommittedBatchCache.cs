/*
 * Remembers each batch's commit status, so a given batch number is queried from the migration data
 * access at most once per instance. False answers are cached as well as true ones, so a batch that
 * commits later still reads as uncommitted from the same instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.PlatterManagement.DataAccess.Interfaces;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    internal class CommittedBatchCache
    {
        private IDGMigrationDataAccess _migrationDataAccess;
        private Dictionary<long, bool> _isBatchCommittedCache;

        internal CommittedBatchCache(IDGMigrationDataAccess migrationDataAccess)
        {
            _migrationDataAccess = migrationDataAccess;
            _isBatchCommittedCache = new Dictionary<long, bool>();
        }

        internal bool IsBatchCommitted(long batchNum)
        {
            // The lookup is keyed by batch number alone.
            if (_isBatchCommittedCache.ContainsKey(batchNum))
            {
                return _isBatchCommittedCache[batchNum];
            }

            // The first lookup of a batch reaches the data access, and every later lookup is
            // served from the dictionary.
            bool committed = _migrationDataAccess.IsBatchCommitted(batchNum);
            _isBatchCommittedCache[batchNum] = committed;
            return committed;
        }
    }
}
