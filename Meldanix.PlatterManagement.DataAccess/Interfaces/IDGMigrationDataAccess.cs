/*
 * Declares the data operations that migration processing and the migration dashboard call. They
 * cover migrator jobs, queued and failed files, repointing page rows after a file moves, batch,
 * signature and page-type checks, and lock purging. DGMigrationDataAccess implements it over one
 * DatabaseContext.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDGMigrationDataAccess
    {
        // Document Type methods
        List<DocumentTypeModel> GetAllDocumentTypes();

        // DGMigratorJob methods
        List<DGMigratorJob> GetRunnableMigrationJobs();
        DGMigratorJob GetMigrationJob(long jobNum);
        void UpdateMigrationJob(DGMigratorJob job);
        /// <summary>
        /// Lazy: the implementation pages through the job's queued files 5000 at a time as they are
        /// enumerated.
        /// </summary>
        IEnumerable<dgmqueuedfile> GetQueuedFilesForJob(long jobNum);
        long GetQueuedFilesCountForJob(long jobNum);
        long GetFailedFilesCountForJob(long jobNum);
        /// <summary>
        /// Batch 0 counts as committed; any other batch does so only when no non-Committed row for
        /// it exists in either queue.
        /// </summary>
        bool IsBatchCommitted(long batchNum);

        // dgmqueuedfile methods
        DGMQueuedFile GetQueuedFile(long queuedFileNum);
        void DeleteQueuedFile(DGMQueuedFile queuedFile);
        void DeleteQueuedFileAndSetNotQueued(DGMFailedFile failedFile);
        void DeleteFailedFile(DGMQueuedFile queuedFile);
        void DeleteFailedFile(long failedFileNum);
        void IncrementFailureCount(DGMQueuedFile queuedFile);
        DGMFailedFile GetFailedFile(DGMQueuedFile queuedFile);
        DGMFailedFile GetFailedFile(long failedFileNum);
        void InsertFailedFile(DGMFailedFile failedFile);
        void UpdateFailedFile(DGMFailedFile failedFile);
        /// <summary>
        /// The results hold an open reader and are disposable; the caller owns them.
        /// </summary>
        IDisposableResults<itemdatapage> GetPagesReferencingFile(DGMQueuedFile file);
        void UpdatePagesReferencingFile(DGMQueuedFile oldLocation, StorageRef newLocation);
        void UpdatePagesReferencingFilePart(itemdatapage oldLocation, StorageRef newLocation);

        // Document Migration
        IDisposableResults<itemdatapage> GetItemDataPages(List<DiskGroupModel> diskGroups, List<DocumentTypeModel> documentTypes, List<DateRangeModel> documentDateRanges, Diskgroup destinationDiskGroup);
        bool InsertMigrationJob(DGMigratorJob job);
        bool InsertQueuedFile(DGMQueuedFile queuedFile);

        // Migration Dashboard Methods
        IEnumerable<(DGMigratorJob, string, string)> GetMigrationJobs(long? destDiskGroupNum, DGMJobStatus? jobStatus);
        // Need to atomically update/get a migration job (w/ all worker threads) when Resume button is pressed
        bool UpdateMigrationJobStatus(long migrationJobNum, DGMJobStatus newMigrationJobStatus);
        IEnumerable<(DGMFailedFile, long)> GetFailedFiles(long? sourceDiskGroupNum, long? destDiskGroupNum, long? volumeRangeStart, long? volumeRangeEnd);
        /// <summary>
        /// Returns false without committing when the failed row, its paired queued row or any write
        /// step is missing.
        /// </summary>
        bool RequeueFailedFile(long failedFileNum);
        bool RequeueAllFailedFilesForJob(long migrationJobNum);
        void DeleteMigrationJobAndQueuedFailedFiles(long migrationJobNum);
        /// <summary>
        /// Keeps the job row with status Deleted; only its queued and failed file rows are removed.
        /// </summary>
        bool SetMigrationJobStatusDeletedAndDeleteQueuedFailedFiles(long migrationJobNum);
        bool IsAnyDocumentDigitallySigned(DGMQueuedFile queuedFile);
        bool IsDocumentDigitallySigned(long itemNum);
        /// <summary>
        /// Keyed by physical page number; either every page updates in one transaction or none do.
        /// </summary>
        bool RemapMultipageTiffToSinglepages(IEnumerable<itemdatapage> pages, Dictionary<long, StorageRef> migratedLocations);

        // Document Lock methods
        long PurgeOrphanedDocumentLocksForFile(long diskGroupNum, long logicalPlatterNum, string filePath, long userNum, long sessionID);
        /// <summary>
        /// Also true for a file with no page rows.
        /// </summary>
        bool AreAllPagesText(long diskGroupNum, long logicalPlatterNum, string filePath);
        bool AreAllPagesMultipageTiff(long diskGroupNum, long logicalPlatterNum, string filePath);
    }
}
