/*
 * Copies each page file from its volume's uncommitted master platter to every committed platter of
 * that volume, adds the copied size to the platter's space used, and queues the copy for
 * replication. All public entry points end in the private CommitPage, which keeps the current
 * diskgroup and platter list in fields so that consecutive pages on one volume reuse them. Each
 * target platter gets a PlatterWork record that is gathered, then created and mounted, then copied
 * to. These records decide the return value and which copies are written to the incomplete-commit
 * table for retry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.Core.PlatterAccess;
using Meldanix.PlatterManagement.Core.StorageImpl.ReplicatedStorage;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using Meldanix.PlatterManagement.Dependencies;
using Meldanix.PlatterManagement.Utility;
using Meldanix.PlatterManagement.Core.Utility;

namespace Meldanix.PlatterManagement.Core
{
    internal class Commit : IPMCommit, ICommit
    {
        /// <summary>
        /// Session context that supplies the factory for every collaborator and the logger used for
        /// all error reporting.
        /// </summary>
        private IPMSessionContext _context;

        private IDiskgroupDataAccess _diskgroupDataAccess;
        private IPhysicalPlatterDataAccess _physicalPlatterDataAccess;
        private IPMReplicatedStorageDevice _replStorageDevice;
        private IFileAccessImpl _fileAccess;

        /// <summary>
        /// Physical file IDs (file plus platter) this instance has already queued as incomplete, so
        /// repeated failures of the same copy check and insert in the database only once per
        /// instance.
        /// </summary>
        private FailedFileList _failedFiles = new FailedFileList();
        private Dependencies.DiskgroupAliasList _aliases;

        /// <summary>
        /// Diskgroup of the last committed file; a file from another diskgroup reloads it and
        /// resets the platter cache.
        /// </summary>
        private DataObjects.Diskgroup _diskgroup;
        /// <summary>
        /// Platter list for the volume named by _cachedVolume only.
        /// </summary>
        private PhysicalPlatterList _platters;
        /// <summary>
        /// -1 means no volume is loaded, which forces a platter load on the next commit.
        /// </summary>
        private long _cachedVolume = -1;

        /// <summary>
        /// Collaborators and the alias list are fetched once here and reused for every page this
        /// instance commits.
        /// </summary>
        internal Commit(IPMSessionContext context)
        {
            _context = context;

            _fileAccess = _context.Factory.GetFileAccessImpl();
            _diskgroupDataAccess = _context.Factory.GetDiskgroupDataAccess();
            _physicalPlatterDataAccess = _context.Factory.GetPhysicalPlatterDataAccess();
            _replStorageDevice = _context.Factory.GetReplicatedStorageDevice();
            _aliases = _context.Factory.GetConfigurationSettings().AliasList;
        }

        #region ICommit and IPMCommit
        // *** ICommit ***
        public void CommitRendition(IRenditionPM rendition)
        {
            // Pages already committed in this call; a later page with the same diskgroup, volume
            // and case-insensitive relative path is skipped, since it names the same physical
            // file.
            List<IDocumentPagePM> pages = new List<IDocumentPagePM>();

            foreach (IDocumentPagePM page in rendition.GetPages())
            {
                if (page.UsesPhysicalFile)
                {
                    if (pages.FindSameDiskgroupFile(page) == null)
                    {
                        CommitPage(page);
                        pages.Add(page);
                    }
                }
            }

            pages.Clear();
        }


        public void CommitDocument(IDocumentPM document)
        {
            List<IDocumentPagePM> pages = new List<IDocumentPagePM>();

            // Privilege checks for both view privileges are overridden only while pages are
            // enumerated and committed; the scope ends before the commit event is raised.
            using (document.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.ViewEdit, DocumentPrivilege.ViewReadOnly }))
            {
                // Only the default rendition of the latest revision is committed, with the same
                // duplicate-file skipping as CommitRendition.
                foreach (IDocumentPagePM page in document.GetPagesFromDefaultRenditionOfLatestRevision())
                {
                    if (page.UsesPhysicalFile)
                    {
                        if (pages.FindSameDiskgroupFile(page) == null)
                        {
                            CommitPage(page);
                            pages.Add(page);
                        }
                    }
                }
            }

            // Raised only after every page committed without throwing; an exception from
            // CommitPage means the event is not raised.
            _context.Factory.GetEventManager().OnCommitDocument(document);

            pages.Clear();
        }

        /// <summary>
        /// Pages without a physical file are ignored; others go through a normal, non-retry commit,
        /// so failed copies are added to the incomplete queue.
        /// </summary>
        public void CommitPage(IDocumentPagePM page)
        {
            if (!page.UsesPhysicalFile)
                return;

            CommitPage(new PageCommitInfo(page), false);
        }
        #endregion

        #region IPMCommit

        // *** IPMCommit ***
        public void CommitPage(PageCommitInfo pageInfo)
        {
            CommitPage(pageInfo, false);
        }


        /// <summary>
        /// Seeds the diskgroup and platter caches from the caller. CommitPage keeps the seeded
        /// platters only when the diskgroup ID matches and _cachedVolume already equals the entry's
        /// volume; otherwise it reloads them. Passing true means failures are not queued again and
        /// a deleted master returns false.
        /// </summary>
        public bool CommitIncomplete(IncompleteCommit entry, DataObjects.Diskgroup diskgroup, PhysicalPlatterList platters)
        {
            _diskgroup = diskgroup;
            _platters = platters;
            return CommitPage(new PageCommitInfo(entry), true);
        }

        #endregion

        #region private methods

        // Return true if the file exists on any platter, else return false.
        private bool CommitPage(PageCommitInfo pageInfo, bool isProcessingIncompleteQueue)
        {
            // Result: true for import and S3 diskgroups and after a deleted master outside retry,
            // false for a deleted master during retry, otherwise whether every target copy
            // succeeded. A missing diskgroup, platter list or uncommitted platter throws instead.
            DGFileID fileID = pageInfo.FileID;

            if (_diskgroup == null || _diskgroup.ID != fileID.DiskGroupNum)
            {
                _diskgroup = _diskgroupDataAccess.GetDiskgroup(fileID.DiskGroupNum);
                if (_diskgroup == null)
                {
                    _context.Logger.LogDatabaseCriticalDiskGroupNotLoaded(fileID.DiskGroupNum);
                    // Disk group not loaded
                    throw new DiskgroupException("DiskGroup not found: " + fileID.DiskGroupNum.ToString(), fileID.DiskGroupNum);
                }

                // _cachedVolume records only the volume number, so the platter cache is cleared
                // here; otherwise a same-numbered volume of the previous diskgroup would be
                // reused.
                _platters = null;
                _cachedVolume = -1;
            }

            // Import diskgroups report success with no copying.
            if (_diskgroup.IsImport())
            {
                return true;
            }

            if (_diskgroup.IsS3())
            {
                // only need to commit metadata
                return true;
            }

            // _platters holds platters for the last accessed diskgroup volume only. Load platter data for a new diskgroup/volume
            if (_platters == null || _cachedVolume != fileID.LogicalPlatterNum)
            {
                _platters = _physicalPlatterDataAccess.GetPlattersForDiskgroup(fileID.DiskGroupNum, fileID.LogicalPlatterNum);
                _cachedVolume = fileID.LogicalPlatterNum;
            }

            // A null or empty list throws; it is never treated as nothing to commit.
            if (_platters == null || _platters.Count == 0)
            {
                _context.Logger.LogDatabaseCriticalVolumeNotFound(fileID.GetVolumeID());
                // Platters not found.
                throw new VolumeException("Platters not found for " + fileID.DiskGroupNum.ToString() + ":" + fileID.LogicalPlatterNum.ToString(), fileID.DiskGroupNum, fileID.LogicalPlatterNum);
            }

            // The uncommitted platter is the copy source; when none is found, the logged platter
            // ID uses 1 as its third part.
            PhysicalPlatter uncommittedMaster = _platters.FindUncommitted();
            if (uncommittedMaster == null)
            {
                _context.Logger.LogDatabaseCriticalPlatter(new DGPlatterID(fileID.DiskGroupNum, fileID.LogicalPlatterNum, 1));
                throw new PlatterException("Uncommitted platter not found for " +
                                                 fileID.DiskGroupNum + ":" + fileID.LogicalPlatterNum, fileID.DiskGroupNum, fileID.LogicalPlatterNum, 1);
            }

            // The uncommitted platter has been deleted
            if (uncommittedMaster.PlatterDeleted)
            {
                // During retry, false is returned without searching the other platters.
                if (isProcessingIncompleteQueue)
                {
                    _context.Logger.LogError("Unable to commit file because the uncommitted platter has been deleted. {0}", fileID.ToLogString());
                    return false;
                }

                //check other disks to see if this file has been replicated to larger disks
                foreach (PhysicalPlatter platter in _platters)
                {
                    // Only other platters that are created and not deleted are searched, at the
                    // platter's LastUsedDrive joined to the relative path by plain concatenation.
                    if (platter != uncommittedMaster && platter.PlatterCreated && !platter.PlatterDeleted)
                    {
                        string filePathOtherDisk = platter.LastUsedDrive + fileID.FilePath;
                        if (_fileAccess.Exists(_context.Logger, filePathOtherDisk, null, true))
                            return true;
                    }
                }
                _context.Logger.SetData(fileID.FilePath, uncommittedMaster.DiskgroupId, uncommittedMaster.LogicalPlatterId, uncommittedMaster.ID);
                _context.Logger.LogError("CommitPage - The page being committed was not found on any platter");
                return true; //don't retry
            }

            // Targets are gathered before the source is mounted, so PlatterWork records exist even
            // if mounting throws; their Succeeded flags stay false and they are queued below.
            PlatterWorkList commitPlatterData = GatherCommitPlatterList();

            // MountPath is based on system default mountpath - we need to use prepathed platter path to get correct source
            try
            {
                string sourceFilePath = Paths.Combine(_context.Factory.GetMounting().MountPlatter(uncommittedMaster, _fileAccess, _aliases), fileID.FilePath);

                // Targets are created and mounted only after the source mount succeeds; an
                // exception escaping either step reaches the catch below with no copy made.
                PrepareCommitPlatters(commitPlatterData);

                // source file size possibly padded - get actual value
                long sourceFileSize = _fileAccess.GetFileSize(_context.Logger, sourceFilePath);

                // size rounded up to KB for update to Physical Platter table
                if (sourceFileSize > 0)
                {
                    // Rounds up to whole KB: 1 byte gives 1, 1024 gives 1, 1025 gives 2. A source
                    // size of 0 or less copies nothing, so every target stays unsucceeded.
                    long sizeKB = (sourceFileSize + 1023) / 1024;
                    CopyToCommittedPlatters(sourceFilePath, pageInfo, commitPlatterData, sizeKB, isProcessingIncompleteQueue);
                }
            }
            catch (System.Exception ex)
            {
                // Errors are logged, not rethrown; the outcome is read from the PlatterWork flags
                // below.
                _context.Logger.LogError(ex);
            }

            // Retries add no new queue entries; only normal commits record each failed platter
            // copy.
            if (!isProcessingIncompleteQueue)
            {
                foreach (PlatterWork work in commitPlatterData)
                {
                    if (work.Succeeded == false)
                    {
                        AddToIncompleteCommitQueue(work.Platter, fileID, pageInfo.ItemNum);
                    }
                }
            }

            return commitPlatterData.AllSuccessful();
        }

        /// <summary>
        /// Each mounted target is tried on its own, so a failure on one platter is logged and the
        /// loop goes on; unmounted targets are skipped and stay unsucceeded.
        /// </summary>
        private void CopyToCommittedPlatters(string sourceFilePath, PageCommitInfo pageInfo, PlatterWorkList commitWork,
                                                    long sizeKB, bool isProcessingIncompleteQueue)
        {
            foreach (PlatterWork work in commitWork)
            {
                PhysicalPlatter platter = work.Platter;

                if (work.Mounted)
                {
                    // Externally filled platters are marked succeeded without any copy, space
                    // update or replication.
                    if (platter.IsExternallyFilled)
                    {
                        work.Succeeded = true;
                        continue;
                    }

                    string destFilePath = Paths.Combine(work.MountPath, pageInfo.FileID.FilePath);

                    try
                    {
                        IDGPlatterAccess platterAccess = _context.Factory.GetAccessProvider().GetPlatterAccess(platter.GetDGPlatterID());
                        bool bAddSpace = false;
                        // CommitFile's result decides success; bAddSpace separately decides
                        // whether the platter's space used grows by sizeKB.
                        if (platterAccess.CommitFile(_context, pageInfo, sourceFilePath, destFilePath, isProcessingIncompleteQueue, out bAddSpace))
                        {
                            // Update the space used by the platter
                            if (bAddSpace)
                            {
                                _physicalPlatterDataAccess.IncrementalAddSpaceUsed(platter, sizeKB);
                            }
                            
                            // Attempt to replicate file
                            _replStorageDevice.TestAndQueueForReplication(_context, _fileAccess, platter, pageInfo.FileID.FilePath, destFilePath, 0);

                            work.Succeeded = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _context.Logger.LogError(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Targets are the committed platters that are neither deleted nor replication
        /// destinations.
        /// </summary>
        private PlatterWorkList GatherCommitPlatterList()
        {
            PlatterWorkList commitWork = new PlatterWorkList();

            // Determine which platters need to be committed
            foreach (PhysicalPlatter platter in _platters)
            {
                if (platter.IsCommitted &&
                    !platter.PlatterDeleted &&
                    !platter.IsReplicationDest)
                {
                    commitWork.Add(new PlatterWork(platter));
                }
            }
            return commitWork;
        }

        // Must cover creation and pre-pathing checks while still holding the Diskgroup Lock
        /// <summary>
        /// Will make sure that all desired platters are mounted and have been created.
        /// Will lock the DiskGroup if there is work to do.
        /// Also initializes PhysicalPlatter, MountPath and Mounted members of each PlatterWork object contained in commitWork
        /// </summary>
        private PlatterWorkList PrepareCommitPlatters(PlatterWorkList commitWork)
        {
            // The lock is taken only when some target is not yet created. commitWork[0] exists
            // here because AnyNeedsCreation returned true, and all targets come from one
            // diskgroup's platter list.
            if (commitWork.AnyNeedsCreation())
            {
                using (IDisposable diskGroupLock = _context.Factory.GetDiskGroupLock().LockDiskGroup(commitWork[0].Platter.DiskgroupId))
                {
                    foreach (PlatterWork work in commitWork)
                    {
                        if (!work.Platter.PlatterCreated)
                        {
                            // Refresh the platter from the database
                            work.Platter = _physicalPlatterDataAccess.Refresh(work.Platter);

                            if (!work.Platter.PlatterCreated)
                            {
                                if (CreateCommittedPlatter(work.Platter))
                                {
                                    // After creation, the database row is updated and the platter
                                    // object held by the access provider is also marked created,
                                    // so later GetPlatterAccess lookups see it.
                                    _physicalPlatterDataAccess.UpdatePhysicalPlatter(work.Platter);
                                    _context.Factory.GetAccessProvider().GetPlatterAccess(work.Platter.GetDGPlatterID()).Platter.PlatterCreated = true;
                                }
                            }
                        }
                    }
                }
            }

            // Every created target is mounted, whether it was created just now or earlier; a mount
            // that throws or returns an empty path leaves Mounted false, so the copy skips that
            // target.
            foreach (PlatterWork work in commitWork)
            {
                if (work.Platter.PlatterCreated)
                {
                    try
                    {
                        string destMountPath = _context.Factory.GetMounting().MountPlatter(work.Platter, _fileAccess, _aliases);
                        if (!string.IsNullOrEmpty(destMountPath))
                        {
                            work.MountPath = destMountPath;
                            work.Mounted = true;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        _context.Logger.LogError(ex);
                    }
                }
            }
            return commitWork;
        }

        /// <summary>
        /// Every failure, including the two path checks below, is logged and returned as false
        /// rather than thrown, so one bad platter does not stop the others.
        /// </summary>
        private bool CreateCommittedPlatter(PhysicalPlatter platter)
        {
            try
            {
                IPMPromote promote = _context.Factory.GetPromote();
                // For removable platters in a prepathed diskgroup, the drive string is looked up
                // on each call and written to LastUsedDrive before the path check.
                if (platter.IsRemovable)
                {
                    // This cannot be in the db cache, because it could change
                    if (_diskgroup.Prepathed)
                    {
                        string driveLetter = string.Empty;
                        if (!promote.GetPlatterPrepathedString(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, out driveLetter))
                        {
                            _context.Logger.LogDatabaseCriticalPlatter(platter.GetDGPlatterID());
                            throw new PlatterException("Committed platter " + platter.DiskgroupId.ToString() + ":" + platter.LogicalPlatterId.ToString() + ":" + platter.ID.ToString() + " could not be created because it was not pre-pathed", platter.GetDGPlatterID());
                        }
                        platter.LastUsedDrive = driveLetter;
                    }
                }

                // Creation is refused when Paths.IsEqualToNotCreated holds for LastUsedDrive,
                // which also covers a prepathed drive that was just set.
                if (Paths.IsEqualToNotCreated(platter.LastUsedDrive))
                {
                    _context.Logger.LogDatabaseCriticalPlatter(platter.GetDGPlatterID());
                    throw new PlatterException("Committed platter " + platter.DiskgroupId.ToString() + ":" + platter.LogicalPlatterId.ToString() + ":" + platter.ID.ToString() + " could not be created because it was not configured with a valid path", platter.GetDGPlatterID());
                }

                promote.CreatePlatter(platter);

                return true;
            }
            catch (System.Exception ex)
            {
                _context.Logger.LogError(ex);
                return false;
            }
        }


        /// <summary>
        /// Records a failed copy. The database entry is checked and inserted only the first time
        /// this instance sees the file and platter pair, but the error is logged on every call.
        /// </summary>
        private void AddToIncompleteCommitQueue(PhysicalPlatter platter, DGFileID fileID, long itemNum)
        {
            DGPhysicalFileID physFileID = new DGPhysicalFileID(fileID, platter.ID);
            if (_failedFiles.FindMatching(physFileID) == null)
            {
                _failedFiles.Add(physFileID);

                IIncompleteCommitDataAccess _ICDataAccess = _context.Factory.GetIncompleteCommitDataAccess();
                if (!_ICDataAccess.HasIncompleteCommitEntry(fileID, platter.ID, itemNum))
                    _ICDataAccess.Insert(fileID, platter.ID, itemNum);
            }
            _context.Logger.SetData(fileID.FilePath, fileID.DiskGroupNum, fileID.LogicalPlatterNum, platter.ID);
            _context.Logger.LogError("Failed to commit file {0} to copy {1}.", fileID.ToLogString(), platter.ID);
        }
        #endregion

        #region private classes

        private class FailedFileList : List<DGPhysicalFileID>
        {
            // allow finding a matching physical file id in a list
            internal DGPhysicalFileID FindMatching(DGPhysicalFileID physFileID)
            {
                // Matches by DGPhysicalFileID.Equals, not by reference.
                return base.Find((x) => { return x.Equals(physFileID); });
            }
        }

        // a list of information about each target committed media to be worked on in commits, deletes, and undos
        private class PlatterWork
        {
            /// <summary>
            /// Replaced by the refreshed database copy in PrepareCommitPlatters.
            /// </summary>
            internal PhysicalPlatter Platter { get; set; }
            internal string MountPath { get; set; }
            /// <summary>
            /// True only after a mount returned a non-empty path.
            /// </summary>
            internal bool Mounted { get; set; }
            /// <summary>
            /// Set only in CopyToCommittedPlatters; on normal commits, a false value sends the copy
            /// to the incomplete queue.
            /// </summary>
            internal bool Succeeded { get; set; }

            internal PlatterWork(PhysicalPlatter platter)
            {
                Platter = platter;
            }
        }

        private class PlatterWorkList : List<PlatterWork>
        {
            internal bool AnyNeedsCreation()
            {
                return Enumerable.Any(this, (x) => { return !x.Platter.PlatterCreated; });
            }

            internal bool AllSuccessful()
            {
                // True for an empty list, so a volume with no committed targets counts as full
                // success.
                return Enumerable.All(this, (x) => { return x.Succeeded; });
            }
        }
        #endregion
    }
}
