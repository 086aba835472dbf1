/*
 * Manages the incomplete-delete queue, where each row records a file on a physical platter plus
 * its offset, size, scrub method and delete method. A caller can find platters that have queued
 * items and read a platter's items as streamed results. Each item can then be removed, or the
 * whole platter purged. Counts are given for the queue and for encryption migration jobs not yet
 * completed on a platter. Static query fields hold the SQL. Their Value placeholders are bound
 * positionally from the arguments in Where-column order, through the DatabaseContext passed in.
 */
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Extensions;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Meldanix.PlatterManagement.DataAccess
{
    [ExcludeFromCodeCoverage]
    public class IncompleteDeleteDataAccess : IIncompleteDeleteDataAccess
    {
        /// <summary>
        /// Supplied at construction and shared by every query here. Nothing in this class opens or
        /// disposes it.
        /// </summary>
        private DatabaseContext _dbContext;

        public IncompleteDeleteDataAccess(DatabaseContext context)
        {
            _dbContext = context;
        }

        public bool AddToIncompleteDeleteQueue(PhysicalPlatter platter, DGFileInfo fileInfo, bool bSecure, bool bDeleteFile, bool bOverwrite)
        {
            // The IncompleteDelete object is built from the platter, the file info and the three
            // flags. The result of Insert is returned unchanged.
            return _dbContext.Insert(new IncompleteDelete(platter, fileInfo, bSecure, bDeleteFile, bOverwrite));
        }

        public bool RemoveIncompleteDeleteEntry(IncompleteDelete idqItem)
        {
            // All eight columns from the queued item are passed in the same order as the Where
            // clause. Every stored field must match for the row to be removed. True means at least
            // one row was affected.
            return _dbContext.Execute(_removeIncompleteDeleteEntry,
                                 idqItem.DiskGroupNum,
                                 idqItem.LogicalPlatterNum,
                                 idqItem.PhysicalPlatterNum,
                                 idqItem.FilePath,
                                 idqItem.Offset,
                                 idqItem.FileSize,
                                 idqItem.ScrubMethod,
                                 idqItem.DeleteMethod) > 0;
        }

        public IEnumerable<PhysicalPlatter> GetPlattersWithIncompleteDeleteItems()
        {
            // ToList reads every row before returning, so no reader stays open. Each
            // physicalplatter data object becomes a PhysicalPlatter.
            return _dbContext.Execute(_getIncompleteDeletePlatters).Select(ado => new PhysicalPlatter(ado.GetDataObject<physicalplatter>())).ToList();
        }

        public IDisposableResults<incompletedelete> GetIncompleteDeleteItemsForPlatter(PhysicalPlatter platter)
        {
            // The platter's three key values select its rows. The reader is wrapped rather than
            // materialized, so the caller owns the returned results while enumerating them.
            return new DisposableResults<incompletedelete>(_dbContext.ExecuteDataReader(
                                _getIncompleteDeleteItemsForPlatter,
                                platter.DiskgroupId,
                                platter.LogicalPlatterId,
                                platter.ID));
        }

        public long PurgeIncompleteDeleteItemsForPlatter(PhysicalPlatter platter)
        {
            // Returns the number Execute reports for the delete, which is 0 when the platter had
            // no queued items.
            return _dbContext.Execute(
                    _purgeIncompleteDeleteItemsOnPlatter,
                    platter.DiskgroupId,
                    platter.LogicalPlatterId,
                    platter.ID);
        }

        public long GetIncompleteDeleteEntryCount()
        {
            // An empty result becomes 0 through FirstOrDefault, then ?. and ?? default.
            return _dbContext.Execute(_selectIncompleteDeleteEntryCount).FirstOrDefault()?.GetSqlCount(incompletedelete.Columns.DISKGROUPNUM) ?? default;
        }

        public bool PlatterHasPendingEncryptionMigrationJob(long diskgroupnum, long logicalplatternum, long physicalplatternum)
        {
            // When no row comes back, the ?. gives a null count. The lifted comparison null > 0 is
            // false, so a missing result reads as no pending job. A count of 2 returns true.
            return _dbContext.Execute(_pendingMigrationJobsCount, diskgroupnum, logicalplatternum, physicalplatternum).FirstOrDefault()?.GetSqlCount(dgencrmigrationjob.Columns.ISCOMPLETED) > 0;
        }

        /// <summary>
        /// ISCOMPLETED = 0 is a constant rather than a placeholder. That leaves only three values
        /// to bind, in disk group, logical platter, physical platter order.
        /// </summary>
        private static IQuery _pendingMigrationJobsCount = Select
                .Columns(dgencrmigrationjob.Columns.ISCOMPLETED.SQLCountOf())
                .From<dgencrmigrationjob>().Where.Column(dgencrmigrationjob.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(dgencrmigrationjob.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(dgencrmigrationjob.Columns.PHYSICALPLATTERNUM).Equals.Value.And
                .Column(dgencrmigrationjob.Columns.ISCOMPLETED).Equals.ConstantValue(0)
                .EndQuery;

        /// <summary>
        /// The inner join keeps only platters with at least one queued delete item. Distinct leaves
        /// one row per platter even when it has many items. Results are ordered by disk group, then
        /// logical platter, then physical platter.
        /// </summary>
        private static readonly IQuery _getIncompleteDeletePlatters = Select.Distinct
                .From<physicalplatter>()
                .InnerJoin<incompletedelete>().On
                .Column(physicalplatter.Columns.DISKGROUPNUM)
                .Equals.Column(incompletedelete.Columns.DISKGROUPNUM).And
                .Column(physicalplatter.Columns.LOGICALPLATTERNUM)
                .Equals.Column(incompletedelete.Columns.LOGICALPLATTERNUM).And
                .Column(physicalplatter.Columns.PHYSICALPLATTERNUM)
                .Equals.Column(incompletedelete.Columns.PHYSICALPLATTERNUM)
                .OrderAscendingBy.Column(physicalplatter.Columns.DISKGROUPNUM)
                .OrderAscendingBy.Column(physicalplatter.Columns.LOGICALPLATTERNUM)
                .OrderAscendingBy.Column(physicalplatter.Columns.PHYSICALPLATTERNUM)
                .EndQuery;

        /// <summary>
        /// Items come sorted by file path, then by delete method. Entries for the same file
        /// therefore sit next to each other.
        /// </summary>
        private static readonly IQuery _getIncompleteDeleteItemsForPlatter = Select
            .From<incompletedelete>()
            .Where
                .Column(incompletedelete.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(incompletedelete.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(incompletedelete.Columns.PHYSICALPLATTERNUM).Equals.Value
            .OrderAscendingBy.Column(incompletedelete.Columns.FILEPATH)
            .OrderAscendingBy.Column(incompletedelete.Columns.DELETEMETHOD)
            .EndQuery;

        /// <summary>
        /// The table has no single key column here, so removal matches on all eight stored fields.
        /// </summary>
        private static readonly IModifierQuery<incompletedelete> _removeIncompleteDeleteEntry = Delete<incompletedelete>.Where
                .Column(incompletedelete.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(incompletedelete.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(incompletedelete.Columns.PHYSICALPLATTERNUM).Equals.Value.And
                .Column(incompletedelete.Columns.FILEPATH).Equals.Value.And
                .Column(incompletedelete.Columns.OFFSET).Equals.Value.And
                .Column(incompletedelete.Columns.FILESIZE).Equals.Value.And
                .Column(incompletedelete.Columns.SCRUBMETHOD).Equals.Value.And
                .Column(incompletedelete.Columns.DELETEMETHOD).Equals.Value
                .EndQuery;

        /// <summary>
        /// Filters on the platter keys only, so every queued item on that physical platter is
        /// deleted.
        /// </summary>
        private static readonly IModifierQuery<incompletedelete> _purgeIncompleteDeleteItemsOnPlatter = Delete<incompletedelete>.Where.Column(incompletedelete.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(incompletedelete.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(incompletedelete.Columns.PHYSICALPLATTERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Counts all queue rows by DISKGROUPNUM. GetIncompleteDeleteEntryCount reads it back under
        /// that same column.
        /// </summary>
        private static readonly IQuery _selectIncompleteDeleteEntryCount = Select.Columns(incompletedelete.Columns.DISKGROUPNUM.SQLCountOf()).From<incompletedelete>().EndQuery;
    }
}
