/*
 * Migrates a whole file to another disk group in one piece. It first checks out every distinct
 * document that references the file, then streams the complete source file to the destination,
 * commits it once and repoints all referencing rows together, releasing the locks only afterwards.
 * Helpers turn their errors into FileMigrationException carrying a failure type, which
 * PerformMigration logs and returns as the result. A lock failure, or a cancellation seen while
 * locking, stops the run before anything is copied.
 */
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Utility;
using FenteLor;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration.FileMigrationStrategies
{
    /// <summary>
    /// Handles the migration of file types such as COLD and toplevel TIFF which point to other pages
    /// </summary>
    internal class FullFileMigrationStrategy : IFileMigrationStrategy
    {
        private IPMSessionContext _context;
        private IDocumentLockProvider _docLockProvider;
        private IDGMigrationDataAccess _migrationDataAccess;
        private IPMArchival _archival;
        private IPMCommit _commit;
        private IFileTypeProvider _fileTypeProvider;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        internal FullFileMigrationStrategy(IPMSessionContext context)
        {
            _context = context;
            _docLockProvider = context.Factory.GetDocumentLockProvider();
            // Collaborators are fetched once from the session factory and reused for each file
            // this instance migrates.
            _migrationDataAccess = context.Factory.GetDGMigrationDataAccess();
            _archival = _context.Factory.GetArchival();
            _commit = _context.Factory.GetCommit();
            _fileTypeProvider = _context.Factory.GetFileTypeProvider();
        }

        /// <inheritdoc />
        public FileMigrationResult PerformMigration(DGMQueuedFile fileToMigrate, long destinationDiskGroup, IDisposableResults<itemdatapage> pagesReferencingFile, CancellationToken cancelToken)
        {
            try
            {
                // Every lock stays in this list until the using block ends, which is after the
                // copy, commit and database update, so the locks are held across the whole
                // migration.
                using (var docLocks = new DisposableList<IDisposable>())
                {
                    var result = AcquireDocumentLocks(fileToMigrate, pagesReferencingFile, docLocks, cancelToken);
                    // Cancellation is tested before the lock result, so a cancel during lock
                    // acquisition returns Canceled even if a lock also failed.
                    if (cancelToken.IsCancellationRequested)
                    {
                        return FileMigrationResult.Canceled();
                    }
                    // On a lock failure, the locks already taken are released when the using block
                    // exits.
                    if (!result.IsSuccess)
                    {
                        return result;
                    }

                    // Unlike the per-page path, this info carries offset 0, size -1 and item
                    // number 0, and it is read through GetFullFileStream.
                    DGPageInfo pageInfo = new DGPageInfo(new DGFileID(fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum, fileToMigrate.FilePath), 0, -1, 0, 0, 0, 0, true, true, 0);
                    StorageRef copiedFile = null;
                    using (var stream = GetFullFileStream(pageInfo))
                    {
                        // Only the first referencing page's file type is used for the copy, so the
                        // page results must hold at least one row.
                        copiedFile = CopyStreamToDestinationDiskGroup(stream, fileToMigrate, destinationDiskGroup, pagesReferencingFile.First.filetypenum);
                    }

                    // The file is committed once for all its documents, then every reference is
                    // repointed in one call. A commit failure leaves all rows on the old file.
                    CommitFile(copiedFile);
                    UpdatePagesReferencingFile(fileToMigrate, copiedFile);

                    return FileMigrationResult.Success();
                }
            }
            catch (FileMigrationException e)
            {
                // Only FileMigrationException is caught and logged with the queued file's details.
                // The helpers wrap their own errors into it, and anything else propagates.
                _context.Logger.SetData(fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum);
                _context.Logger.LogError(e);
                return e.FileMigrationResult;
            }
        }

        /// <summary>
        /// Acquire document locks. Returns a failure result if one could not be acquired
        /// </summary>
        /// <param name="queuedFile"></param>
        /// <param name="pagesReferencingFile"></param>
        /// <param name="docLocks"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        private FileMigrationResult AcquireDocumentLocks(DGMQueuedFile queuedFile, IDisposableResults<itemdatapage> pagesReferencingFile, DisposableList<IDisposable> docLocks, CancellationToken cancelToken)
        {
            // Each document is locked once, even when several of its pages reference the file.
            foreach (var docId in pagesReferencingFile.Results.Select(idp => idp.itemnum).Distinct())
            {
                // Cancellation is checked before each lock, so a cancel stops acquisition without
                // taking further locks.
                if (cancelToken.IsCancellationRequested)
                {
                    return FileMigrationResult.Canceled();
                }
                var checkout = _docLockProvider.AcquireDocumentCheckoutLock(docId);
                // The first document that cannot be checked out ends the loop with a failure
                // naming that item number, and later documents are not tried.
                if (checkout == null)
                {
                    _context.Logger.FileTab.SetData(queuedFile.FilePath, queuedFile.DiskGroupNum, queuedFile.LogicalPlatterNum);
                    _context.Logger.FileTab.Write($"Failed to acquire document lock ({docId})");
                    return FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotAcquireDocLock, Strings.GetString("STR_DGMIGRATION_DOCLOCKFAILED_ONDOC", docId));
                }
                // Locks go into the caller's list so they outlive this method.
                docLocks.Add(checkout);
            }
            return FileMigrationResult.Success();
        }


        /// <summary>
        /// Gets an open stream of an entire file
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        private Stream GetFullFileStream(DGPageInfo pageInfo)
        {
            try
            {
                // Any mount-cache error becomes a CouldNotReadSourceFile failure that carries the
                // original message.
                return _context.Factory.DGMigration.GetMountCache().GetFullFileStream(pageInfo);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotReadSourceFile, Strings.GetString("STR_DGMIGRATION_FAILEDTORETRIEVEFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to retrieve file: {e.Message}");
            }
        }

        /// <summary>
        /// Copies a stream to the destination diskgroup
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="file"></param>
        /// <param name="destinationDiskGroup"></param>
        /// <param name="fileTypeNum"></param>
        /// <returns></returns>
        private StorageRef CopyStreamToDestinationDiskGroup(Stream stream, DGMQueuedFile file, long destinationDiskGroup, long fileTypeNum)
        {
            try
            {
                IFileType fileType = _fileTypeProvider.Find(fileTypeNum);
                // The copy keeps the source file's extension.
                return _archival.CopyStreamToDiskgroup(destinationDiskGroup, stream, Path.GetExtension(file.FilePath), fileType, null);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCopyFileToDestinationDiskGroup, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOPYFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to copy file to destination Disk Group: {e.Message}");
            }
        }

        /// <summary>
        ///  Commits the file to the destination disk group
        /// </summary>
        /// <param name="copiedFile"></param>
        private void CommitFile(StorageRef copiedFile)
        {
            try
            {
                // Item number 0 is passed here, whereas the per-page COLD path passes each page's
                // item number.
                _commit.CommitPage(new PageCommitInfo(copiedFile, 0));
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCommitFile, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOMMITFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to commit file: {e.Message}");
            }
        }

        /// <summary>
        /// Updates pages referencing file to the updated values once document is committed
        /// </summary>
        /// <param name="originalFile"></param>
        /// <param name="copiedFile"></param>
        private void UpdatePagesReferencingFile(DGMQueuedFile originalFile, StorageRef copiedFile)
        {
            try
            {
                // Repoints every row that references the original file to the copy in one call.
                _migrationDataAccess.UpdatePagesReferencingFile(originalFile, copiedFile);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotUpdateDatabase, Strings.GetString("STR_DGMIGRATION_FAILEDTOUPDATEDB", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to update file location in database: {e.Message}");
            }
        }
    }
}
