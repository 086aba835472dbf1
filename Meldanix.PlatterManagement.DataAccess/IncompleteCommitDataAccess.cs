/*
 * Keeps the incomplete-commit queue: each row is keyed by disk group, logical platter, physical
 * platter, item number and file path. Single entries can be inserted, looked up, checked for and
 * deleted. Whole files can be removed across every physical platter and item. The queue can be
 * read as distinct volumes, then as the file paths within one volume. Each query is built once as
 * a static field and run through the shared DatabaseContext. Its Value placeholders are filled
 * from the arguments in the order the Where columns appear.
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
    public class IncompleteCommitDataAccess : IIncompleteCommitDataAccess
    {
        /// <summary>
        /// Supplied by the caller and used by every method. Nothing here opens or disposes it.
        /// </summary>
        private DatabaseContext _dbContext;

        public IncompleteCommitDataAccess(DatabaseContext dbContext)
        {
            _dbContext = dbContext;
        }

        public IncompleteCommit Retrieve(DGFileID fileID, long physicalPlatterNum, long itemNum)
        {
            // The arguments follow the query's column order, with itemNum before FilePath. Moving
            // one would bind a value to the wrong column.
            return _dbContext.ExecuteAs<incompletecommit, IncompleteCommit>(
                _incompleteCommitQuery,
                fileID.DiskGroupNum,
                fileID.LogicalPlatterNum,
                physicalPlatterNum,
                itemNum,
                fileID.FilePath);
        }

        public bool HasIncompleteCommitEntry(DGFileID fileID, long physicalPlatterNum, long itemNum)
        {
            // A null result means no matching row. Any returned object counts as an entry.
            return this.Retrieve(fileID, physicalPlatterNum, itemNum) != null;
        }

        public void Insert(DGFileID fileID, long physicalPlatterNum, long itemNum)
        {
            _dbContext.Insert(new IncompleteCommit(fileID, physicalPlatterNum, itemNum));
        }

        public bool DeleteIncompleteCommitEntry(PhysicalPlatter platter, string filePath, long itemNum)
        {
            // The PhysicalPlatter's disk group, logical platter and ID supply the first three
            // keys.
            return this.DeleteIncompleteCommitEntry(
                platter.DiskgroupId,
                platter.LogicalPlatterId,
                platter.ID,
                filePath,
                itemNum);
        }

        public bool DeleteIncompleteCommitEntry(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, string filePath, long itemNum)
        {
            // Returns true when Execute reports more than zero affected rows. A row that is
            // already gone gives false, not an error.
            return _dbContext.Execute(
                _deleteIncompleteCommitEntryQuery,
                diskGroupNum,
                logicalPlatterNum,
                physicalPlatterNum,
                itemNum,
                filePath) > 0;
        }

        public bool DeleteIncompleteCommitEntries(long diskGroupNum, long logicalPlatterNum, string filePath)
        {
            // Drops the file's entries on every physical platter and item at once, since those two
            // columns are not in the filter.
            return _dbContext.Execute(_deleteIncompleteCommitFileEntries, diskGroupNum, logicalPlatterNum, filePath) > 0;
        }

        public List<DGVolumeID> GetVolumesInQueue()
        {
            List<DGVolumeID> volumesInQueue = new List<DGVolumeID>();
            // Each row holds only the two distinct key columns. Other fields of incompletecommit
            // are not filled by this query. An empty queue gives an empty list.
            foreach (incompletecommit item in _dbContext.ExecuteList<incompletecommit>(_queryVolumesInQueue))
            {
                volumesInQueue.Add(new DGVolumeID(item.diskgroupnum, item.logicalplatternum));
            }

            return volumesInQueue;
        }

        public IDisposableResults<incompletecommit> GetEntriesInQueue(DGVolumeID volume)
        {
            // The reader is wrapped and returned without being read into a list. Rows come back
            // while the caller enumerates, and the caller owns the returned results.
            return new DisposableResults<incompletecommit>(_dbContext.ExecuteDataReader(_queryEntriesInQueue, volume.DiskGroupNum, volume.LogicalPlatterNum));
        }

        public long GetIncompleteCommitEntryCount()
        {
            // If Execute yields no row, FirstOrDefault gives null, the ?. yields null, and ??
            // default turns that into 0.
            return _dbContext.Execute(_selectIncompleteCommitEntryCount).FirstOrDefault()?.GetSqlCount(incompletecommit.Columns.DISKGROUPNUM) ?? default;
        }

        private static IQuery _incompleteCommitQuery = Select
                .From<incompletecommit>()
                .Where.Column(incompletecommit.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(incompletecommit.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(incompletecommit.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(incompletecommit.Columns.ITEMNUM).Equals.Value
                .And.Column(incompletecommit.Columns.FILEPATH).Equals.Value
                .EndQuery;

        /// <summary>
        /// All five key columns must match, so exactly one queued item is targeted.
        /// </summary>
        private static IModifierQuery<incompletecommit> _deleteIncompleteCommitEntryQuery = Delete<incompletecommit>.Where
                .Column(incompletecommit.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(incompletecommit.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(incompletecommit.Columns.PHYSICALPLATTERNUM).Equals.Value.And
                .Column(incompletecommit.Columns.ITEMNUM).Equals.Value.And
                .Column(incompletecommit.Columns.FILEPATH).Equals.Value
                .EndQuery;

        private static IModifierQuery<incompletecommit> _deleteIncompleteCommitFileEntries = Delete<incompletecommit>.Where
                .Column(incompletecommit.Columns.DISKGROUPNUM).Equals.Value.And
                .Column(incompletecommit.Columns.LOGICALPLATTERNUM).Equals.Value.And
                .Column(incompletecommit.Columns.FILEPATH).Equals.Value
                .EndQuery;

        /// <summary>
        /// Distinct over two columns gives one row per disk group and logical platter pair. For
        /// example, three entries on volume (1,4) produce a single row. No ordering is applied.
        /// </summary>
        private static IQuery _queryVolumesInQueue = Select
                .Distinct
                .Columns(incompletecommit.Columns.DISKGROUPNUM, incompletecommit.Columns.LOGICALPLATTERNUM)
                .From<incompletecommit>()
                .EndQuery;

        /// <summary>
        /// Distinct over three columns collapses entries for the same file on different physical
        /// platters or items into one row per path. The rows are then sorted by path.
        /// </summary>
        private static IQuery _queryEntriesInQueue = Select
                .Distinct
                .Columns(incompletecommit.Columns.DISKGROUPNUM, incompletecommit.Columns.LOGICALPLATTERNUM, incompletecommit.Columns.FILEPATH)
                .From<incompletecommit>().Where.Column(incompletecommit.Columns.DISKGROUPNUM).Equals.Value.And.Column(incompletecommit.Columns.LOGICALPLATTERNUM).Equals.Value
                .OrderAscendingBy.Column(incompletecommit.Columns.FILEPATH)
                .EndQuery;

        /// <summary>
        /// Counts rows via the DISKGROUPNUM column. This is the value GetSqlCount reads back.
        /// </summary>
        private static IQuery _selectIncompleteCommitEntryCount = Select.Columns(incompletecommit.Columns.DISKGROUPNUM.SQLCountOf()).From<incompletecommit>().EndQuery;

    }
}
