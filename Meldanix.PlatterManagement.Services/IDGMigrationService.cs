/*
 * Defines disk group migration operations. A migration job is queued from source disk groups,
 * document types and date ranges into one destination disk group; jobs can then be listed, paused
 * or resumed, deleted, and checked for progress. Files that fail migration can be listed with
 * filters, requeued one at a time or for a whole job, removed from the queue, or deleted. Results
 * come back through out parameters, and list calls also report whether the entry limit was
 * reached.
 */
using System;
using System.Collections.Generic;
using Meldanix.PlatterManagement.DataAccess;
using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Services
{
    public interface IDGMigrationService
    {
        public void GetAllDocumentTypes(out Types.ElementList docTypes);
        public void QueueMigrationJob(List<DiskGroupModel> diskGroups, List<DocumentTypeModel> documentTypes,
            List<DateRangeModel> documentDateRanges, DiskGroupModel destinationDiskGroup, DGMJobFlags flags,
            long processAbortThreshold, long fileAbortThreshold, System.Threading.CancellationToken cancellationToken, 
            out DGMigratorJobQueueResult result);

        /// <summary>
        /// Every filter here is nullable, including entryLimit itself.
        /// </summary>
        public void GetMigrationJobs(long? destinationDiskGroup, long? status, long? entryLimit, 
            out Types.ElementList migrationJobs, out bool entryLimitReached);

        public void GetMigrationJobProgress(long migrationJobNum, out Tuple<long, long> jobProgress);

        public void DeleteMigrationJob(long migratonJobNum, out bool result);
        public void GetFailedFiles(long? sourceDiskGroupNum, long? destinationDiskGroupNum, long? volumeRangeStart, long? volumeRangeEnd, long? entryLimit, 
            out Types.ElementList failedFiles, out bool entryLimitReached);

        public void PauseResumeMigrationJob(long migrationJobNum, long migrationJobStatus, out bool result);

        public void RequeueFailedFile(long failedFileNum, out bool requeued);

        public void RequeueAllFailedFiles(long migrationJobNum, out bool requeued);

        public void GetValidDestinationDiskGroups(out Types.ElementList validDestinationDiskGroups);

        public void RemoveFileFromQueue(long failedFileNum, out bool removed);

        public void DeleteFailedFile(long failedFileNum);
    }
}
