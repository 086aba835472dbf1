using System.Collections.Generic;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IIncompleteDeleteDataAccess
    {
        /// <summary>
        /// The three flags carry the secure, delete-file and overwrite choices for the queued
        /// delete.
        /// </summary>
        bool AddToIncompleteDeleteQueue(PhysicalPlatter platter, DGFileInfo fileInfo, bool bSecure, bool bDeleteFile, bool bOverwrite);
        bool RemoveIncompleteDeleteEntry(IncompleteDelete idqItem);
        IEnumerable<PhysicalPlatter> GetPlattersWithIncompleteDeleteItems();
        /// <summary>
        /// The results must be disposed after use.
        /// </summary>
        IDisposableResults<incompletedelete> GetIncompleteDeleteItemsForPlatter(PhysicalPlatter platter);
        /// <summary>
        /// Removes entries in the Incomplete Delete Queue table for the specified platter.
        /// This method should only be called in cases where it can be guaranteed that
        /// no data leak will occur. For example, if the platter is being moved elsewhere
        /// the incomplete delete queue entries may be safely purged.
        /// </summary>
        /// <param name="platter">The platter for which to purge all IDQ entries.</param>
        /// <returns>The number of rows affected</returns>
        long PurgeIncompleteDeleteItemsForPlatter(PhysicalPlatter platter);
        long GetIncompleteDeleteEntryCount();
        bool PlatterHasPendingEncryptionMigrationJob(long diskgroupnum, long logicalplatternum, long physicalplatternum);
    }
}
