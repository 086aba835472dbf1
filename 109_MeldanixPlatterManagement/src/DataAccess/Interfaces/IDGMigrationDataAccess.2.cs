using System.Collections.Generic;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess.Interfaces
{
    public interface IDGMigrationDataAccess
    {
        /// <summary>
        /// Get list of <see cref="DocumentTypeModel"/> objects
        /// </summary>
        /// <returns><see cref="List{T}"/> of <see cref="DocumentTypeModel" /></returns>
        List<DocumentTypeModel> GetAllDocumentTypes();

        /// <summary>
        /// Returns pages matching every given filter, and the results must be disposed after use.
        /// </summary>
        IDisposableResults<itemdatapage> GetItemDataPages(List<DiskGroupModel> diskGroups, List<DocumentTypeModel> documentTypes, List<DateRangeModel> documentDateRanges, Diskgroup destinationDiskGroup);
        List<DGMigratorJob> GetRunnableMigrationJobs();
        DGMigratorJob GetMigrationJob(long jobNum);
        /// <summary>
        /// The destination disk group and status are nullable, so null can serve as an unused
        /// filter.
        /// </summary>
        IEnumerable<(DGMigratorJob job, string srcDGName, string dstDGName)> GetMigrationJobs(long? destDiskGroupNum, DGMJobStatus? jobStatus);
        void UpdateMigrationJob(DGMigratorJob job);
        bool UpdateMigrationJobStatus(long migrationJobNum, DGMJobStatus newMigrationJobStatus);
        /// <summary>
        /// Marks the job deleted and removes its queued and failed files together.
        /// DeleteMigrationJobAndQueuedFailedFiles removes the job row too.
        /// </summary>
        bool SetMigrationJobStatusDeletedAndDeleteQueuedFailedFiles(long migrationJobNum);
        void DeleteMigrationJobAndQueuedFailedFiles(long migrationJobNum);
        IEnumerable<dgmqueuedfile> GetQueuedFilesForJob(long jobNum);
        long GetQueuedFilesCountForJob(long jobNum);
        long GetFailedFilesCountForJob(long jobNum);
        DGMQueuedFile GetQueuedFile(long queuedFileNum);
        void DeleteQueuedFile(DGMQueuedFile queuedFile);
        /// <summary>
        /// Takes a failed file rather than a queued one, and also clears the not-queued state.
        /// </summary>
        void DeleteQueuedFileAndSetNotQueued(DGMFailedFile failedFile);
        void DeleteFailedFile(DGMQueuedFile queuedFile);
        void DeleteFailedFile(long failedFileNum);
        void IncrementFailureCount(DGMQueuedFile queuedFile);
        DGMFailedFile GetFailedFile(DGMQueuedFile queuedFile);
        DGMFailedFile GetFailedFile(long failedFileNum);
        bool InsertMigrationJob(DGMigratorJob job);
        bool InsertQueuedFile(DGMQueuedFile queuedFile);
        /// <summary>
        /// Every filter is nullable, and each result pairs a failed file with the number of the job
        /// it belongs to.
        /// </summary>
        IEnumerable<(DGMFailedFile failedFile, long jobNum)> GetFailedFiles(long? sourceDiskGroupNum, long? destDiskGroupNum, long? volumeRangeStart, long? volumeRangeEnd);
        bool RequeueFailedFile(long failedFileNum);
        bool RequeueAllFailedFilesForJob(long migrationJobNum);
        void InsertFailedFile(DGMFailedFile failedFile);
        void UpdateFailedFile(DGMFailedFile failedFile);
        IDisposableResults<itemdatapage> GetPagesReferencingFile(DGMQueuedFile file);
        void UpdatePagesReferencingFile(DGMQueuedFile oldLocation, StorageRef newLocation);
        /// <summary>
        /// Updates a single page of a file, while UpdatePagesReferencingFile moves every page that
        /// references the queued file.
        /// </summary>
        void UpdatePagesReferencingFilePart(itemdatapage oldLocation, StorageRef newLocation);
        bool IsBatchCommitted(long batchNum);
        bool IsAnyDocumentDigitallySigned(DGMQueuedFile queuedFile);
        bool IsDocumentDigitallySigned(long itemNum);

        /// <summary>
        /// The map passes migrated locations in by key, and the method reports success as a bool.
        /// </summary>
        bool RemapMultipageTiffToSinglepages(IEnumerable<itemdatapage> pages, Dictionary<long, StorageRef> migratedLocations);

        /// <summary>
        /// Returns the number of locks purged for the file, and user and session identify who made
        /// the change.
        /// </summary>
        long PurgeOrphanedDocumentLocksForFile(long diskGroupNum, long logicalPlatterNum, string filePath, long userNum, long sessionID);
        bool AreAllPagesText(long diskGroupNum, long logicalPlatterNum, string filePath);
        bool AreAllPagesMultipageTiff(long diskGroupNum, long logicalPlatterNum, string filePath);
    }
}
