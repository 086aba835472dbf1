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
    using IPageData = Meldanix.PlatterManagement.Dependencies.IPageData;

    /// <summary>
    /// Splits a multipage TIFF into single page TIFFs on the destination disk group and remaps the
    /// document's pages to them. Only the first referencing page's document is locked and read.
    /// </summary>
    internal class MultipageTiffFileMigrationStrategy : IFileMigrationStrategy
    {
        /// <summary>
        /// Every split page is stored with this file type number, whatever type the source file
        /// had.
        /// </summary>
        private const long TiffFileTypeNum = 2;

        private IPMSessionContext _context;
        private IDocumentLockProvider _docLockProvider;
        private IDGMigrationDataAccess _migrationDataAccess;
        private IPMArchival _archival;
        private IPMCommit _commit;
        private IPMDelete _delete;
        private IFileTypeProvider _fileTypeProvider;
        private IDocumentDataProvider _documentDataProvider;

        //DocumentData is valid only as long as the document is checked out. Therefore the PageData is saved to the disk group 
        //as we get the objects and the mappings are registered here for later in the process to update the database.
        private Dictionary<long, StorageRef> _migratedPageMappings;

        /// <summary>
        /// The page mappings dictionary is instance state, so an instance must not be reused across
        /// files. Otherwise cleanup and remapping would include pages from an earlier file.
        /// </summary>
        internal MultipageTiffFileMigrationStrategy(IPMSessionContext context)
        {
            _context = context;
            _docLockProvider = context.Factory.GetDocumentLockProvider();
            _migrationDataAccess = context.Factory.GetDGMigrationDataAccess();
            _archival = _context.Factory.GetArchival();
            _commit = _context.Factory.GetCommit();
            _delete = _context.Factory.GetDelete();
            _fileTypeProvider = _context.Factory.GetFileTypeProvider();
            _documentDataProvider = _context.Factory.GetDocumentDataProvider();

            _migratedPageMappings = new Dictionary<long, StorageRef>();
        }

        /// <inheritdoc />
        public FileMigrationResult PerformMigration(DGMQueuedFile fileToMigrate, long destinationDiskGroup, IDisposableResults<itemdatapage> pagesReferencingFile, CancellationToken cancelToken)
        {
            bool checkedOutDocument = false;
            // Locks only the document of the first page. All pages are assumed to belong to that
            // one document. The lock is released after the database update.
            using (var docLock = _docLockProvider.AcquireDocumentCheckoutLock(pagesReferencingFile.First.itemnum))
            {
                try
                {
                    //lock the document
                    if (docLock == null)
                    {
                        _context.Logger.FileTab.SetData(fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum);
                        _context.Logger.FileTab.Write($"Failed to acquire document lock ({pagesReferencingFile.First.itemnum})");
                        return FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotAcquireDocLock, Strings.GetString("STR_DGMIGRATION_DOCLOCKFAILED_ONDOC", pagesReferencingFile.First.itemnum));
                    }

                    // Set only once the lock is held, so cleanup never deletes copies when this
                    // call does not own the document.
                    checkedOutDocument = true;
                    itemdatapage firstItem = pagesReferencingFile.First;
                    // The page data is valid only while the lock is held, so every page is copied
                    // inside this block.
                    using (DisposableList<IPageData> pages = _documentDataProvider.GetAllPageData(firstItem.itemnum, firstItem.docrevnum, (FileTypes)firstItem.filetypenum))
                    {
                        foreach (var page in pages)
                        {
                            if (cancelToken.IsCancellationRequested)
                            {
                                // Pages copied before cancellation were already committed. They
                                // are deleted here because the database still points at the
                                // multipage file.
                                CleanupPartialMigration();
                                return FileMigrationResult.Canceled();
                            }
                            SaveToDiskGroup(page, fileToMigrate, destinationDiskGroup);
                        }
                    }

                    //update the database
                    UpdateDatabase(pagesReferencingFile, _migratedPageMappings);
                }
                catch (FileMigrationException e)
                {
                    _context.Logger.SetData(fileToMigrate.FilePath, fileToMigrate.DiskGroupNum, fileToMigrate.LogicalPlatterNum);
                    _context.Logger.LogError(e);

                    //attempt to cleanup partial migration - if the issue is on the file we are moving, then that file can complete its partial state cleanup later in the migration process after further processing

                    if (checkedOutDocument)
                    {
                        // A failure in the database remap also lands here, so copies that were
                        // already committed get deleted.
                        CleanupPartialMigration();
                    }

                    return e.FileMigrationResult;
                }
            }

            return FileMigrationResult.Success();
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
                return _archival.CopyStreamToDiskgroup(destinationDiskGroup, stream, Path.GetExtension(file.FilePath), fileType, null);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCopyFileToDestinationDiskGroup, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOPYFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to copy file to destination Disk Group: {e.Message}");
            }
        }

        /// <summary>
        /// Commit file
        /// </summary>
        /// <param name="copiedFile"></param>
        private void CommitFile(StorageRef copiedFile)
        {
            try
            {
                _commit.CommitPage(new PageCommitInfo(copiedFile, 0));
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotCommitFile, Strings.GetString("STR_DGMIGRATION_FAILEDTOCOMMITFILE", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to commit file: {e.Message}");
            }
        }

        /// <summary>
        /// Saves the page to the destination Disk Group and commits the file.
        /// Adds the mapping of old page number to new location to the migrated page mappings dictionary
        /// </summary>
        /// <param name="pageData"></param>
        /// <param name="fileToMigrate"></param>
        /// <param name="destinationDiskGroup"></param>
        private void SaveToDiskGroup(IPageData pageData, DGMQueuedFile fileToMigrate, long destinationDiskGroup)
        {
            //because we commit immediately, no one should ever open the document and attempt to load a file that might have moved already and could no longer exist.
            var copiedFile = CopyStreamToDestinationDiskGroup(pageData.Stream, fileToMigrate, destinationDiskGroup, TiffFileTypeNum);
            // The mapping is recorded before the commit, so a failed commit still leaves the copy
            // listed for cleanup. A duplicate physical page number overwrites the earlier entry.
            _migratedPageMappings[pageData.PhysicalPageNum] = copiedFile;
            CommitFile(copiedFile);
        }

        /// <summary>
        /// Update database with all the new page numbers and converts them to single page TIFFs
        /// </summary>
        /// <param name="pages"></param>
        /// <param name="newLocations"></param>
        private void UpdateDatabase(IDisposableResults<itemdatapage> pages, Dictionary<long, StorageRef> newLocations)
        {
            try
            {
                _migrationDataAccess.RemapMultipageTiffToSinglepages(pages.Results, newLocations);
            }
            catch (Exception e)
            {
                var failureResult = FileMigrationResult.Failure(DGMFailedFileFailureType.CouldNotUpdateDatabase, Strings.GetString("STR_DGMIGRATION_FAILEDTOUPDATEDB", e.Message));
                throw new FileMigrationException(e, failureResult, $"Failed to update DB for migration job. Error: {e.Message}");
            }
        }

        /// <summary>
        /// Cleans up a partial migration by deleting the newly copied single page TIFFs.
        /// Failures to delete a copied file are logged.
        /// </summary>
        private void CleanupPartialMigration()
        {
            //it is assumed that the multipage TIFF we are migrating is on the writable disk group when it is detected as invalid, so the newly 
            //copied files would also be on the writable disk group.

            foreach (var storageRef in _migratedPageMappings.Values)
            {
                // Offset 0 and size -1 refer to the whole copied file.
                DGPageInfo pageInfo = new DGPageInfo(new DGFileID(storageRef.DiskgroupId, storageRef.LogicalPlatterId, storageRef.RelativePath), 0, -1, 0, 0, 0, 0, true, true, 0);
                try
                {
                    // A failed delete is only logged, so the loop continues and tries the
                    // remaining copies.
                    _delete.DeletePageFromAllPlatters(pageInfo, false);
                }
                catch (Exception)
                {
                    _context.Logger.FileTab.SetData(storageRef.RelativePath, storageRef.DiskgroupId, storageRef.LogicalPlatterId);
                    _context.Logger.FileTab.Write("Cannot delete single page TIFF file.");
                }
            }
        }
    }
}
