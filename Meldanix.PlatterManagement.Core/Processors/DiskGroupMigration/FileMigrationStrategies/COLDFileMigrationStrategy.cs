/*
 * Migrates a file to another disk group one referencing page at a time. For each page it checks
 * out the document, reads only that page's slice of the file, copies it to the destination,
 * commits it and repoints that page's database row. Helper failures are wrapped in
 * FileMigrationException with a failure type and become the returned result. Lock failures are
 * collected and reported together at the end, while a cancellation or a digitally signed document
 * ends the run early.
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
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Meldanix.PlatterManagement.Core.Processors.DiskGroupMigration.FileMigrationStrategies
{
    /// <summary>
    /// Handles the migration of COLD single page TIFF and toplevel TIFF which point to other pages
    /// </summary>
    internal class COLDFileMigrationStrategy : IFileMigrationStrategy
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
        internal COLDFileMigrationStrategy(IPMSessionContext context)
        {
            _context = context;
            // Collaborators are fetched once from the session factory and reused for every page
            // this instance migrates.
            _docLockProvider = context.Factory.GetDocumentLockProvider();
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
                // Lock failures do not stop the loop. They are collected and turned into one
                // failure after all other pages have been handled.
                bool checkedOutDocument = false;
                List<long> checkoutFailedDocnums = new List<long>();
                foreach (var page in pagesReferencingFile.Results)
                {
                    // Each page's lock is held only while that page is copied, committed and
                    // remapped, and it is released before the next page. A null lock is legal in a
                    // using block.
                    using (var docLock = AcquireDocumentLock(page))
                    {
                        if (docLock == null)
                        {
                            checkedOutDocument = true;
                            checkoutFailedDocnums.Add(page.itemnum);
                            continue;
                        }

                        // Cancellation is checked only after a lock is obtained, so a cancel
                        // returns Canceled while earlier pages keep their new locations and
                        // updated rows.
                        if (cancelToken.IsCancellationRequested)
                        {
                            return FileMigrationResult.Canceled();
                        }

                        // A signed document stops the whole file, not just this page.
                        // RequiresReprocessing is returned at once and the remaining pages are
                        // left untouched.
                        if (_migrationDataAccess.IsDocumentDigitallySigned(page.itemnum))
                        {
                            _context.Logger.SetData(fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum);
                            _context.Logger.LogMessage("Digital signature found during COLD file migration. This file will be re-processed and subsequent documents referencing this file will be migrated using full file migration.");
                            return FileMigrationResult.RequiresReprocessing();
                        }

                        // The page is addressed by the queued file's ID plus this page's own
                        // offset, size and item number, so only that slice of the source is read.
                        DGPageInfo pageInfo = new DGPageInfo(new DGFileID(fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum, fileToMigrate.FilePath), page.offset, page.filesize, page.itemnum, 0, 0, 0, true, true, 0);
                        StorageRef copiedFile = null;
                        // The source stream is disposed before the commit, so it is no longer open
                        // when the page is committed.
                        using (var stream = GetDocStream(pageInfo))
                        {
                            copiedFile = CopyStreamToDestinationDiskGroup(stream, fileToMigrate, destinationDiskGroup, page.filetypenum);
                        }
                        // The commit comes before the database remap, so rows point to the new
                        // location only after the copy is committed. A commit failure leaves the
                        // row on the old file.
                        CommitFile(copiedFile, page.itemnum);
                        UpdatePagesReferencingFilePart(page, copiedFile);
                    }
                }
                if (checkedOutDocument)
                {
                    string docnumsString = "";
                    // Example: 15 failed item numbers produce the first 12 joined by commas
                    // followed by ", ...". Twelve or fewer are listed in full.
                    if (checkoutFailedDocnums.Count > 12)
                    {
                        var someDocums = checkoutFailedDocnums.GetRange(0, 12);
                        docnumsString = string.Join(", ", someDocums);
                        docnumsString += ", ...";
                    }
                    else
                    {
                        docnumsString = string.Join(", ", checkoutFailedDocnums);
                    }
                    // This is returned even when other pages succeeded, so the caller sees a lock
                    // failure for a file whose other pages were already moved.
                    return FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotAcquireDocLock, Strings.GetString("STR_DGMIGRATION_DOCLOCKFAILED_ONDOC", docnumsString));
                }
                return FileMigrationResult.Success();
            }
            catch (FileMigrationException e)
            {
                // Only FileMigrationException is caught here. The helpers wrap their own errors in
                // it, while exceptions from lock acquisition or the signature check propagate to
                // the caller.
                _context.Logger.SetData(fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum);
                _context.Logger.LogError(e);
                return e.FileMigrationResult;
            }
        }

        /// <summary>
        /// Acquire document lock
        /// </summary>
        /// <param name="page"></param>
        /// <returns></returns>
        private IDisposable AcquireDocumentLock(itemdatapage page)
        {
            // A null return means the document could not be checked out. It is logged to the file
            // tab and passed back so the loop can skip the page.
            var checkout = _docLockProvider.AcquireDocumentCheckoutLock(page.itemnum);
            if (checkout == null)
            {
                _context.Logger.FileTab.SetData(page.filepath, page.diskgroupnum, page.logicalplatternum);
                _context.Logger.FileTab.Write($"Failed to acquire document lock ({page.itemnum})");
            }

            return checkout;
        }

        /// <summary>
        /// Gets an open stream of a single page file
        /// </summary>
        /// <param name="pageInfo"></param>
        /// <returns></returns>
        private Stream GetDocStream(DGPageInfo pageInfo)
        {
            try
            {
                // Any exception from the mount cache becomes a CouldNotReadSourceFile failure that
                // carries the original message.
                return _context.Factory.DGMigration.GetMountCache().GetDocStream(pageInfo);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotReadSourceFile, Strings.GetString("STR_DGMIGRATION_FAILEDTORETRIEVEFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to retrieve file: {e.Message}");
            }
        }

        /// <summary>
        /// Copies a stream to the destination disk group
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
                // The copy keeps the source file's extension, and its file type comes from the
                // page's own file type number.
                IFileType fileType = this._fileTypeProvider.Find(fileTypeNum);
                return _archival.CopyStreamToDiskgroup(destinationDiskGroup, stream, Path.GetExtension(file.FilePath), fileType, null);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCopyFileToDestinationDiskGroup, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOPYFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to copy file to destination Disk Group: {e.Message}");
            }
        }

        /// <summary>
        /// Commits the file to the destination disk group
        /// </summary>
        /// <param name="copiedFile"></param>
        /// <param name="itemnum"></param>
        private void CommitFile(StorageRef copiedFile, long itemnum)
        {
            try
            {
                // The commit is tied to this page's item number.
                _commit.CommitPage(new PageCommitInfo(copiedFile, itemnum));
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCommitFile, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOMMITFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to commit file: {e.Message}");
            }
        }

        /// <summary>
        /// Update the item to the updated values once document is committed
        /// </summary>
        /// <param name="oldLocation"></param>
        /// <param name="newLocation"></param>
        private void UpdatePagesReferencingFilePart(itemdatapage oldLocation, StorageRef newLocation)
        {
            try
            {
                // Repoints the database row for this one page from its slice of the old file to
                // the newly stored file.
                _migrationDataAccess.UpdatePagesReferencingFilePart(oldLocation, newLocation);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotUpdateDatabase, Strings.GetString("STR_DGMIGRATION_FAILEDTOUPDATEDB", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to update file location in database: {e.Message}");
            }
        }
    }
}
