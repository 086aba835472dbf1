using System.Threading;

using Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration.FileMigrationStrategies;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration
{
    /// <summary>
    /// Disposition of the migration
    /// </summary>
    internal enum FileMigrationDisposition
    {
        /// <summary>
        /// Success
        /// </summary>
        Success,

        /// <summary>
        /// Failed
        /// </summary>
        Failure,

        /// <summary>
        /// Failed (but in-progress, cannot be deleted yet)
        /// </summary>
        Canceled,

        /// <summary>
        /// Item was modified during migration.  Can be repeated immediately.
        /// </summary>
        RequiresReprocessing
    }

    /// <summary>
    /// Dependency injection factory
    /// </summary>
    internal interface IDGMigrationFactory
    {
        /// <summary>
        /// Gets a job producer object.
        /// </summary>
        IDGMigrationJobProducer GetJobProducer();

        /// <summary>
        /// Gets a job processor object.
        /// </summary>
        IDGMigrationJobProcessor GetJobProcessor();

        /// <summary>
        /// Gets an IDGMigrationFileProcessor object
        /// </summary>
        IDGMigrationFileProcessor GetFileProcessor();

        /// <summary>
        /// Gets an IDGMigrationMountCache object
        /// </summary>
        IDGMigrationMountCache GetMountCache();

        /// <summary>
        /// Gets an IFileMigrationStrategy for full files
        /// </summary>
        IFileMigrationStrategy GetFullFileMigrationStrategy();

        /// <summary>
        /// Gets an IFileMigrationStrategy for COLD files
        /// </summary>
        IFileMigrationStrategy GetCOLDFileMigrationStrategy();

        /// <summary>
        /// Gets an IFileMigrationStrategy for multipage TIFF files
        /// </summary>
        IFileMigrationStrategy GetMultipageTiffFileMigrationStrategy();
    }

    /// <summary>
    /// Migrates one queued file to the destination disk group and reports the outcome as a
    /// FileMigrationResult.
    /// </summary>
    internal interface IDGMigrationFileProcessor
    {
        /// <summary>
        /// A file reported as RequiresReprocessing changed during migration and may be passed in
        /// again straight away; a Canceled file is still in progress and must not be deleted yet.
        /// </summary>
        FileMigrationResult MigrateFile(DGMigratorJob job, DGMQueuedFile fileToMigrate, long destinationDiskGroup,
            CancellationToken cancelToken);
    }

    /// <summary>
    /// Runs a whole migration job, handing each queued file to a file processor until done or
    /// cancelled.
    /// </summary>
    internal interface IDGMigrationJobProcessor
    {
        void ProcessJob(DGMigratorJob job, CancellationToken cancelToken);
    }

    /// <summary>
    /// Executes DG migration requests from the Admin Portal
    /// </summary>
    public interface IDGMigrationJobProducer
    {
        /// <summary>
        /// Queues a migration from the source disk groups, filtered by document type and date
        /// range, into one destination disk group. processAbortThreshold and fileAbortThreshold are
        /// passed through with the job as limits for aborting it; the result reports whether the
        /// job was queued.
        /// </summary>
        Common.Core.Model.PlatterManagement.DGMigratorJobQueueResult QueueJob(
            System.Collections.Generic.List<Common.Core.Model.PlatterManagement.DiskGroupModel> diskGroups,
            System.Collections.Generic.List<Common.Core.Model.PlatterManagement.DocumentTypeModel> documentTypes,
            System.Collections.Generic.List<Common.Core.Model.PlatterManagement.DateRangeModel> documentDateRanges,
            Common.Core.Model.PlatterManagement.DiskGroupModel destinationDiskGroup,
            Common.Core.Model.PlatterManagement.DGMJobFlags flags,
            long processAbortThreshold,
            long fileAbortThreshold,
            CancellationToken cancellationToken);
    }

    /// <summary>
    /// Keeps a small cache of DGPhysicalFileIDs mounted in order to spool a single file to a bucket
    /// over multiple MultiPartUpload requests.
    /// </summary>
    internal interface IDGMigrationMountCache
    {
        /// <summary>
        /// Returns a read-only stream to the full file from the cache.  Will check the mount cache
        /// first to see if the file is already mounted (greatly speeds up uploading a COLD file).
        /// </summary>
        System.IO.Stream GetFullFileStream(DGPageInfo pageInfo);

        /// <summary>
        /// Returns a read-only stream to the document stream from the given page from cache.  Will check the mount cache
        /// first to see if the file is already mounted.
        /// </summary>
        System.IO.Stream GetDocStream(DGPageInfo pageInfo);
    }
}
