/*
 * Tracks incomplete-commit entries keyed by a DGFileID, a physical platter number and an item
 * number. Entries can be checked, inserted, retrieved and deleted. The queue can be walked volume
 * by volume, since GetVolumesInQueue lists volumes and GetEntriesInQueue streams one volume's
 * entries.
 */
using System.Collections.Generic;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IIncompleteCommitDataAccess
    {
        IncompleteCommit Retrieve(DGFileID fileID, long physicalPlatterNum, long itemNum);
        bool HasIncompleteCommitEntry(DGFileID fileID, long physicalPlatterNum, long itemNum);
        void Insert(DGFileID fileID, long physicalPlatterNum, long itemNum);
        bool DeleteIncompleteCommitEntry(PhysicalPlatter platter, string filePath, long itemNum);
        bool DeleteIncompleteCommitEntry(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, string filePath, long itemNum);
        /// <summary>
        /// Unlike the single-entry deletes, this removes every entry for a file path on a logical
        /// platter, without a physical platter or item number.
        /// </summary>
        bool DeleteIncompleteCommitEntries(long diskGroupNum, long logicalPlatterNum, string filePath);
        List<DGVolumeID> GetVolumesInQueue();
        /// <summary>
        /// The entries come in a disposable result set that the caller should dispose after
        /// reading.
        /// </summary>
        IDisposableResults<incompletecommit> GetEntriesInQueue(DGVolumeID volume);
        long GetIncompleteCommitEntryCount();
    }
}
