/*
 * Creates, updates and purges folders for one session, mostly for auto-foldering. Given a
 * document, it reads the auto-folder configuration for the document's type and searches for
 * folders whose keywords match the document. It then builds any missing folders along with their
 * parent chain, copies add/replace keywords onto the matched folders, their ancestors and their
 * auto-created descendants, and finally files the document. Searches go through findFolder,
 * creation through createAutoFolder and createFolder, and CreateChildFoldersForFolder adds
 * configured child folders under a parent whose type has AutoCreate. PurgeBatchAutoFolders undoes
 * a batch's auto folders from the bottom up, while LockFoldersByBatch and UnlockFolders bracket
 * work on that batch's static folders; type lists and file cabinets are loaded lazily once per
 * instance, and a static lock serializes the search-and-create step across all instances.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Foldering;
using Meldanix.Keywords;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core
{
    public class FolderManager
    {
        /// <summary>
        /// Options for PurgeFolder, combined as bits. IgnoreLock and IgnoreManaged skip the
        /// matching checks at the top of PurgeFolder, and LogPurge writes a FolderPurge audit entry
        /// after the purge. The whole value is also handed to FolderDataAccess.PurgeFolder.
        /// </summary>
        [Flags]
        internal enum PurgeFolderFlags : long
        {
            None = 0,
            IgnoreLock = 1,
            IgnoreManaged = 2,
            LogPurge = 4,
            PurgeRMLogs = 8,
            /// <summary>
            /// 7 is IgnoreLock | IgnoreManaged | LogPurge (1 + 2 + 4); PurgeRMLogs is not part of
            /// it.
            /// </summary>
            IgnoreAllAndLog = 7
        }

        /// <summary>
        /// Static, so the lock taken in internalCreateFolderHierarchyForDocument is shared by every
        /// FolderManager in the process, not only by callers of one instance.
        /// </summary>
        static object _lockObject = new object();

        private Session _session;

        /// <summary>
        /// Cache behind FileCabinets; null until the property is first read.
        /// </summary>
        private FolderList _fileCabinets;

        private FolderTypeList _allFolderTypes = null;
        /// <summary>
        /// Loaded on first use from the session's data source and kept for the life of this
        /// instance, so folder types changed afterwards are not seen through it.
        /// </summary>
        private FolderTypeList allFolderTypes
        {
            get
            {
                if (_allFolderTypes == null)
                {                                      
                    _allFolderTypes = FolderType.GetFolderTypes(_session.DataSourceName);
                }

                return _allFolderTypes;
            }
        }

        private KeywordTypeList _allKeywordTypes = null;
        /// <summary>
        /// Same lazy, per-instance caching as allFolderTypes, for keyword types; used to turn
        /// configured keyword type IDs into KeywordType objects.
        /// </summary>
        private KeywordTypeList allKeywordTypes
        {
            get
            {
                if (_allKeywordTypes == null)
                {
                    _allKeywordTypes = KeywordType.GetKeywordTypes(_session.DataSourceName);
                }

                return _allKeywordTypes;
            }
        }

        /// <summary>
        /// Hands CoreUtility.GetSessionCollection the session, a factory lambda that builds a
        /// FolderManager for that session, and the CacheKey.FolderManager key, and returns what it
        /// yields.
        /// </summary>
        public static FolderManager GetFolderManager(Session session)
        {
            return CoreUtility.GetSessionCollection<FolderManager>(
                session,
                sess => new FolderManager(session),
                CacheKey.FolderManager);
        }

        /// <summary>
        /// The constructor only stores the session; all data access happens later, through the lazy
        /// properties and the methods.
        /// </summary>
        public FolderManager(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            _session = session;
        }

        /// <summary>
        /// Loaded once from FolderDataAccess.GetFileCabinents for the session user's ID and reused
        /// afterwards; the results object is disposed once its folders are copied into a new
        /// FolderList.
        /// </summary>
        public FolderList FileCabinets
        {
            get
            {
                if (_fileCabinets == null)
                {
                    FolderDataAccess da = new FolderDataAccess(_session);

                    using (FolderResults results = da.GetFileCabinents(_session.User.ID))
                    {
                        _fileCabinets = new FolderList();
                        foreach (Folder folder in results)
                        {
                            _fileCabinets.Add(folder);
                        }
                    }
                }

                return _fileCabinets;
            }
        }

        /// <summary>
        /// Auto-folders the document into every folder type configured for its document type,
        /// except types marked ExplicitWorkflowRequestOnly. autoCreate allows missing folders to be
        /// built; autoFolder only decides whether the document is added, since keyword updates
        /// happen either way.
        /// </summary>
        public void CreateFolderHierarchyForDocument(
          Document doc, bool autoCreate, bool autoFolder)
        {
            internalCreateFolderHierarchyForDocument(doc, 0, autoCreate, autoFolder, false);
        }

        /// <summary>
        /// Workflow entry point: passes explicitWorkflowRequest true, so
        /// ExplicitWorkflowRequestOnly folder types are included. A nonzero autoFolderTypeID limits
        /// the work to that one folder type, and 0 means all configured types.
        /// </summary>
        public void WorkflowExplicitCreateFolderHierarchyForDocument(
            Document doc, long autoFolderTypeID, bool autoCreate, bool autoFolder)
        {
            internalCreateFolderHierarchyForDocument(doc, autoFolderTypeID, autoCreate, 
                autoFolder, true);
        }
              

        /// <summary>
        /// Creates, under parentFolder, one folder of each configured child type whose required
        /// keywords are all present in parentFolderKeywordList. existingFolderTypeID names a type
        /// that is skipped because the caller already has or is creating that folder. The new
        /// folders are created with AllowAutoCreateOnFolderCreate set.
        /// </summary>
        internal void CreateChildFoldersForFolder(
            Folder parentFolder, 
            long existingFolderTypeID, 
            DateTime date, 
            KeywordList parentFolderKeywordList)
        {
            if (!FlagUtility.IsFlagSet(parentFolder.FolderType.FolderTypeFlags, FolderType.TypeFlags.AutoCreate))
            {
                // parent folder must have AutoCreate flag to automatically create child folders
                return;
            }

            // Folders created here get batch ID 0, and the newFolders list stays local to this
            // method.
            long batchId = 0;
            FolderList newFolders = new FolderList();

            FolderTypeList childFolderTypes = parentFolder.FolderType.GetConfiguredChildFolderTypes();

            foreach (FolderType folderType in childFolderTypes)
            {
                if (FlagUtility.IsFlagSet(
                    folderType.FolderTypeFlags, FolderType.TypeFlags.NoAutoCreate))
                {
                    // is child folder is NoAutoCreate, do not automatically create
                    continue;
                }

                if (existingFolderTypeID == folderType.ID)
                {
                    // child folder already exists or has already been selected for automatic creation.
                    // do not create the child folder again
                    continue;
                }

                // With this flag set, only keyword types required for archival on this child type
                // are checked; without it, every keyword type of the child type must have a value
                // in the parent's list.
                bool onlyRequireExplicitKeys = FlagUtility.IsFlagSet(
                    folderType.FolderTypeFlags, FolderType.TypeFlags.OnlyRequireExplicitKeys);

                bool searchThisFolderType = true;

                foreach (KeywordType keywordType in folderType.KeywordTypes)
                {
                    if (!onlyRequireExplicitKeys || 
                        keywordType.RequiredForArchival(folderType.ID))
                    {
                        // if the OnlyRequireExplicitKeys flag is not set or 
                        // the keyword type is required for archival, 
                        // the child folder type applies and will be searched
                        List<Keyword> foundKeywords = 
                            parentFolderKeywordList.GetKeywordsOfType(keywordType).ToList<Keyword>();

                        // Example: a child type with keyword types X and Y and no
                        // OnlyRequireExplicitKeys flag is skipped when the list has X but no Y.
                        if (foundKeywords.Count == 0)
                        {
                            // if keywordType is required but doesn't exist 
                            // in the keyword list, the parent folder cannot contain 
                            // this child folder type
                            searchThisFolderType = false;
                            break;
                        }

                        // Only a lone blank value blocks creation; two or more values for the type
                        // pass even if one of them is blank.
                        if (foundKeywords.Count == 1 && foundKeywords[0].IsBlank)
                        {
                            // if keywordType is required but blank, folder cannot contain 
                            // child folder type until keyword has been given value.
                            searchThisFolderType = false;
                            break;
                        }
                    }
                }

                // The parent keyword list is passed whole; createFolder copies only the keywords
                // whose types belong to folderType.
                if (searchThisFolderType)
                {
                    // with respect to automatic folder creation, the parent folder can hold folders 
                    // of this type - automatically create it using the appropriate keyword values.
                    createFolder(folderType, parentFolderKeywordList, parentFolder, date, batchId, newFolders, true);
                }
            }
        }

        /// <summary>
        /// Returns each distinct folder type number that appears in the auto-key rows from
        /// FolderDataAccess.GetAutoKeys.
        /// </summary>
        public List<long> GetAutoFolderFolderTypes()
        {
            FolderDataAccess da = new FolderDataAccess(_session);

            // Get the distinct list of folder types
            return da.GetAutoKeys().Select(k => k.foldertypenum).Distinct().ToList();
        }

        /// <summary>
        /// Checks the auto-folder configuration of the document's current type and returns false
        /// when that type has no auto-foldering entry. With autoFolderTypeID 0 it answers whether
        /// any folder type is configured; otherwise it answers whether that specific folder type
        /// is.
        /// </summary>
        public bool IsDocumentConfiguredToAutoFolder(Document doc, long autoFolderTypeID)
        {
            Guard.VerifyArgumentNotNull(doc, nameof(Document));

            ArchItem docArchInfo = FolderAutoKeysInfo.GetFolderAutoKeyInfo(_session.DataSourceName).GetAutoFolderingDocumentType(doc.DocumentTypeID);
            if (docArchInfo == null)
            {
                return false;
            }

            if (autoFolderTypeID == 0)
            {
                // Check to see if document has any auto folder (document based) folder types based on
                // it's current document type
                return docArchInfo.FolderTypes.HasItems();
            }
            else
            {
                // Check to see if document is configured to auto folder to specific folder type.
                return docArchInfo.FolderTypes.ContainsKey(autoFolderTypeID);
            }
        }

        /// <summary>
        /// Starts the bottom-up purge of the folders created by the batch; does nothing when the
        /// batch created no auto folders.
        /// </summary>
        internal void PurgeBatchAutoFolders(long batchID)
        {
            FolderDataAccess da = new FolderDataAccess(_session);

            // Get list of auto folders for the batch being deleted
            FolderList autoFoldersToBePurged = da.GetAutoFoldersForBatch(batchID);
            if (autoFoldersToBePurged.Count > 0)
            {
                PurgeAutoFolders(autoFoldersToBePurged, batchID);
            }
        }

        /// <summary>
        /// Takes keyword locks on the batch's static folders, stopping at the first one that cannot
        /// be locked. On success and on failure, lockedFolders holds exactly the folders locked so
        /// far, so it can be passed to UnlockFolders. Returns true only if every static folder was
        /// locked; a batch with no static folders returns true.
        /// </summary>
        internal bool LockFoldersByBatch(long batchID, out List<Folder> lockedFolders)
        {
            bool lockerSuccessful = true;

            lockedFolders = new List<Folder>();

            FolderDataAccess da = new FolderDataAccess(_session);

            // Only need to lock static folders. Auto folders will be purged with static folders.
            FolderList staticFoldersToLock = da.GetStaticFoldersForBatch(batchID);

            FolderLockStatus lockStatus;
            foreach (Folder staticFolder in staticFoldersToLock)
            {
                if (staticFolder.TryLock(Folder.LockTypes.Keywords, out lockStatus))
                {
                    lockedFolders.Add(staticFolder);
                }
                else
                {
                    lockerSuccessful = false;
                    break;
                }
            }

            return lockerSuccessful;
        }

        /// <summary>
        /// Releases the keyword locks taken by LockFoldersByBatch; the TryUnlock result is not
        /// checked, so one folder that fails to unlock does not stop the rest.
        /// </summary>
        internal void UnlockFolders(List<Folder> lockedFolders)
        {
            foreach (Folder folderToUnlock in lockedFolders)
            {
                folderToUnlock.TryUnlock(Folder.LockTypes.Keywords);
            }
        }

        /// <summary>
        /// Purges each folder through PurgeAutoFolderFromBatch, then recurses on the distinct
        /// parents of the folders that were actually purged, so a parent that may now be empty is
        /// tried next. The recursion ends when a round purges nothing or the purged folders have no
        /// parents. Example: purging two leaves that share one parent leads to a second round
        /// holding just that parent.
        /// </summary>
        private void PurgeAutoFolders(FolderList autoFoldersToBePurged, long batchID)
        {
            FolderList foldersWithNoSubFolders = new FolderList();
            foreach (Folder autoFolder in autoFoldersToBePurged)
            {
                if (PurgeAutoFolderFromBatch(autoFolder, batchID))
                {
                    // add parent folder to be purged as well
                    if (autoFolder.ParentFolder != null && !foldersWithNoSubFolders.Contains(autoFolder.ParentFolder))
                    {
                        foldersWithNoSubFolders.Add(autoFolder.ParentFolder);
                    }
                }
            }

            // Remove auto folders with no sub folders left
            if (foldersWithNoSubFolders.Count > 0)
            {
                PurgeAutoFolders(foldersWithNoSubFolders, batchID);
            }
        }

        /// <summary>
        /// Purges one folder created by batchID and returns whether it was purged. Folders from
        /// other batches, NoAutoCreate types and records-management types are left alone, as are
        /// folders that still hold static documents or that this session cannot lock.
        /// </summary>
        private bool PurgeAutoFolderFromBatch(Folder folderToBePurged, long batchID)
        {
            bool purgeSucceeded = false;
            if (folderToBePurged.BatchID != batchID ||
                FlagUtility.IsFlagSet<FolderType.TypeFlags>(folderToBePurged.FolderType.FolderTypeFlags, FolderType.TypeFlags.NoAutoCreate) ||
                FlagUtility.IsFlagSet<FolderType.TypeFlags>(folderToBePurged.FolderType.FolderTypeFlags, FolderType.TypeFlags.RecordsMgmtFolderType))
            {
                return purgeSucceeded;
            }

            FolderDataAccess da = new FolderDataAccess(_session);

            // Ensure there are no static defining documents left in the folder
            // If there are, the folder cannot be purged
            if (!da.DoesFolderContainStaticDocuments(folderToBePurged))
            {
                FolderLockStatus lockStatus;
                // The TryLock return value is ignored; the status below decides, and a lock
                // already held by this same session counts as success.
                folderToBePurged.TryLock(Folder.LockTypes.Keywords, out lockStatus);

                if (lockStatus.Status == FolderLockStatus.FolderLock.FolderLockSuccess || lockStatus.Status == FolderLockStatus.FolderLock.FolderLockSameSession)
                {
                    // Child folders the batch created are purged first, so that the SubFolders
                    // check below can find this folder empty.
                    if (FlagUtility.IsFlagSet<FolderType.TypeFlags>(folderToBePurged.FolderType.FolderTypeFlags, FolderType.TypeFlags.AutoCreate))
                    {
                        // Clean up any child auto folders
                        FolderList childAutoFoldersOfFolderCreatedByBatch = da.GetChildFoldersOfFolderCreatedByBatch(folderToBePurged, batchID);
                        foreach (Folder childFolder in childAutoFoldersOfFolderCreatedByBatch)
                        {
                            PurgeAutoFolderFromBatch(childFolder, batchID);
                        }
                    }

                    // Ensure folder has no sub folders before purging
                    if (folderToBePurged.SubFolders.Count == 0)
                    {
                        // IgnoreLock skips PurgeFolder's keyword-lock check while the lock taken
                        // above is held; LogPurge is not set, so no audit entry is written. If
                        // subfolders remain, nothing is purged and false is returned.
                        PurgeFolderFlags flags = PurgeFolderFlags.IgnoreLock;
                        purgeSucceeded = PurgeFolder(folderToBePurged, flags);
                    }

                    // Released whether or not the purge ran.
                    folderToBePurged.TryUnlock(Folder.LockTypes.Keywords);
                }
            }

            return purgeSucceeded;
        }

        /// <summary>
        /// Purges all of the folder's subfolders depth-first, then the folder itself, with the same
        /// flags at every level. Returns false without purging this folder when it is managed or
        /// keyword-locked (unless the flags say to ignore that) or when any subfolder could not be
        /// purged. In that last case, subfolders already purged stay purged.
        /// </summary>
        internal bool PurgeFolder(Folder folder, PurgeFolderFlags purgeFlags)
        {
            if (!FlagUtility.IsFlagSet(purgeFlags, PurgeFolderFlags.IgnoreManaged) && folder.IsManaged)
            {
                return false;
            }

            if (!FlagUtility.IsFlagSet(purgeFlags, PurgeFolderFlags.IgnoreLock) && folder.IsLocked(Folder.LockTypes.Keywords))
            {
                return false;
            }

            // retrieve the sub folders
            // purge them
            using (_session.Security.OverrideFolderQuerySecurityChecks())
            {
                // The child query runs with folder query security checks overridden, so children
                // the user cannot see are still found and purged.
                FolderQuery fq = new FolderQuery(_session);
                fq.AddParentFolder(folder);

                // Every child is tried even after one fails; the flag only records that at least
                // one failed.
                bool purgeLocked = true;
                using (FolderResults results = fq.Execute())
                {
                    foreach (Folder childFolder in results)
                    {
                        if (!PurgeFolder(childFolder, purgeFlags))
                        {
                            purgeLocked = false;
                        }
                    }
                }

                if (!purgeLocked)
                {
                    return false;
                }
            }

            // Reached only when this folder passed its checks and all of its children were purged.
            FolderDataAccess da = new FolderDataAccess(_session);

            // ok, now purge this folder
            da.PurgeFolder(folder, purgeFlags);

            // The audit entry is written after the data-access purge and references the purged
            // folder object.
            if (FlagUtility.IsFlagSet(purgeFlags, PurgeFolderFlags.LogPurge))
            {
                FolderPurge log = Audit.AuditEntry.NewEntry<FolderPurge>(_session);
                log.Folder = folder;
                log.Save();
            }

            return true;
        }

        /// <summary>
        /// Core of auto-foldering. It processes each folder type configured for the document's type
        /// that passes the workflow and autoFolderTypeID filters and whose required keyword types
        /// all have values on the document. For each such type it finds matching folders, creates
        /// the missing combinations when autoCreate is set, pushes add/replace keywords into each
        /// folder and its relatives, and adds the document when autoFolder is set. Returns at once
        /// when the document type has no auto-folder entry.
        /// </summary>
        private void internalCreateFolderHierarchyForDocument(
          Document doc, long autoFolderTypeID, bool autoCreate, bool autoFolder, bool explicitWorkflowRequest)
        {
            Guard.VerifyArgumentNotNull(doc, nameof(Document));

            //create a list of keyword types required for the follower hierarchy

            ArchItem docTypeArchInfo =
                FolderAutoKeysInfo.GetFolderAutoKeyInfo(_session.DataSourceName)
                .GetAutoFolderingDocumentType(doc.DocumentTypeID);

            if (docTypeArchInfo == null)
            {
                return;
            }

            foreach (var kvp in docTypeArchInfo.FolderTypes)
            {
                // Folder types marked ExplicitWorkflowRequestOnly are handled only through
                // WorkflowExplicitCreateFolderHierarchyForDocument.
                if (kvp.Value.ExplicitWorkflowRequestOnly && !explicitWorkflowRequest)
                {
                    continue;
                }

                if (autoFolderTypeID != 0 && autoFolderTypeID != kvp.Value.FolderTypeID)
                {
                    continue;
                }
                // Turns the configured keyword type IDs into KeywordType objects from the cached
                // list; these are the keys that identify a folder of this type.
                KeywordTypeList requiredKeyTypes = new KeywordTypeList();
                foreach (long requiredKeyTypeId in kvp.Value.KeywordTypeIDs)
                {
                    KeywordType keywordType = allKeywordTypes.Find(requiredKeyTypeId);
                    requiredKeyTypes.Add(keywordType);
                }

                // Check to see if all required Keywords for AutoFiling are present.
                // If all required keywords don't exist, no Autofoldering will occur for the folder type
                if (!verifyAutoFolderKeywordsExist(doc, requiredKeyTypes))
                {
                    continue;
                }

                // masterKeywords gets one vector per keyed single-value record type or per allowed
                // multi-value keyword type, each element being one candidate value set;
                // remainingKeywords gets keywords that are the same for every folder built.
                KeywordList remainingKeywords = new KeywordList();
                List<List<KeywordList>> masterKeywords = new List<List<KeywordList>>();
                setupAutoFolderVectorStructure(requiredKeyTypes, doc.KeywordRecords, masterKeywords, remainingKeywords);

                FolderList foldersToAutoFolder = new FolderList();
                FolderType folderType = allFolderTypes.Find(kvp.Value.FolderTypeID);
                // Holding the static lock means a second caller's search starts only after this
                // caller's folders exist, so the two cannot both find the same folder missing and
                // create it twice.
                lock (_lockObject)
                {

                    // Searches with no parent restriction, using only the document's non-blank
                    // keywords of the required types, plus the folder type's date window around
                    // the document date when one is configured.
                    findFolder(folderType, requiredKeyTypes, doc.KeywordRecords.Keywords, null, doc.DocumentDate, foldersToAutoFolder);

                    // search for folder(s) in the system that matches the given keyword(s).  If no search
                    // results are retrieved, create the folder.
                    // if more than one folder is found, then can either use the first found or stop.  we
                    // will ignore duplicate folders for now.
                    long foldersNeeded = calcTotalFolderCount(masterKeywords);
                    // Creation runs only when fewer folders were found than there are keyword
                    // combinations. When the document has no keyed values, masterKeywords is
                    // empty, foldersNeeded is 0 and nothing is created.
                    if (foldersToAutoFolder.Count < foldersNeeded && autoCreate)
                    {
                        // create distinct taget totals of iterators for keywords,
                        for (int targetFolderIndex = 0; targetFolderIndex < foldersNeeded; targetFolderIndex++)
                        {
                            KeywordList createdFolder = new KeywordList();
                            createdFolder.AddRange(remainingKeywords);
                            // Treats targetFolderIndex as a mixed-radix number with one digit per
                            // vector, so each index picks a distinct combination. Example with
                            // vector sizes 2 and 3: index 5 gives 5 % 2 = 1, then 5 / 2 = 2 and 2
                            // % 3 = 2, selecting the second entry of the first vector and the
                            // third of the second. Indices 0 through 5 cover all six combinations.
                            long dividend = targetFolderIndex;
                            foreach (List<KeywordList> keyVector in masterKeywords)
                            {
                                long index = dividend % keyVector.Count;
                                createdFolder.AddRange(keyVector[(int)index]);
                                dividend = dividend / keyVector.Count;
                            }

                            // createAutoFolder searches again for each combination and returns
                            // only the folders it actually created, so combinations that already
                            // exist are not duplicated.
                            foreach (Folder folder in createAutoFolder(folderType, createdFolder, requiredKeyTypes, doc.DocumentDate, doc.BatchID))
                            {
                                foldersToAutoFolder.Add(folder);
                            }
                        }

                        // When creation ran, this covers every folder in the list, including those
                        // found before; folderType.ID is passed so no child of that same type is
                        // created inside it.
                        foreach (Folder foundFolder in foldersToAutoFolder)
                        {
                            CreateChildFoldersForFolder(foundFolder, folderType.ID, doc.DocumentDate, doc.KeywordRecords.Keywords);
                        }
                    }

                    // Keyword updates run for every matched folder, whether or not anything was
                    // created.
                    foreach (Folder folderToAutoFolder in foldersToAutoFolder)
                    {
                        // create the two lists of keywords to be used in foldering the folders
                        KeywordRecordList addKeywords = findAddKeywordsForDocumentAndFolder(doc, folderToAutoFolder.FolderType);
                        // The add and replace sets come from separate configuration entries for
                        // the document type and hold only the document keywords configured for
                        // that folder type.
                        KeywordRecordList replaceKeywords = findReplaceKeywordsForDocumentAndFolder(doc, folderToAutoFolder.FolderType);

                        // if there are any folder-related keywords, update the folder with the values
                        if (addKeywords.Count > 0 || replaceKeywords.Count > 0)
                        {
                            updateFolderKeywords(folderToAutoFolder, addKeywords, replaceKeywords);
                            // Ancestors receive the same add/replace values as the folder, and
                            // AutoCreate folders pass them down to their auto-created descendants.
                            updateAncestorFolderKeywords(folderToAutoFolder, addKeywords, replaceKeywords);

                            if (FlagUtility.IsFlagSet(folderToAutoFolder.FolderType.FolderTypeFlags, FolderType.TypeFlags.AutoCreate))
                            {
                                updateAutoCreatedFoldersKeywords(folderToAutoFolder, addKeywords, replaceKeywords);
                            }
                        }
                    }

                    // With autoFolder false the folders are still found, created and updated; only
                    // the document is not added.
                    if (!autoFolder)
                    {
                        continue;
                    }

                    // add document to all the folders that were found
                    foreach (Folder folderToAutoFolder in foldersToAutoFolder)
                    {
                        // Folders whose content type is a dynamic document type or document type
                        // group are not given the document.
                        if (folderToAutoFolder.FolderType.IsContentTypeDynamicDocumentType
                            || folderToAutoFolder.FolderType.IsContentTypeDynamicDocumentTypeGroup)
                        {
                            continue;
                        }
                        // we don't want to have the user require the rights to auto-fold.
                        folderToAutoFolder.ApplyUserRights = false;

                        // only current UM Retention Managed folders can have documents stored directly into them.
                        if (folderToAutoFolder.IsSealed)
                        {
                            continue;
                        }
                        else if (!folderToAutoFolder.FolderType.IsContentTypeRecordsManaged || folderToAutoFolder.FolderManagedStatus == FolderManagedStatus.Current)
                        {
                            folderToAutoFolder.AddDocument(doc);
                        }

                        // reset the application rights
                        folderToAutoFolder.ApplyUserRights = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when every required keyword type has at least one non-blank value on the
        /// document. A clone is consumed so the caller's list is not changed, and an empty required
        /// list returns true.
        /// </summary>
        private bool verifyAutoFolderKeywordsExist(Document doc, KeywordTypeList requiredKeyTypes)
        {
            KeywordTypeList keyTypesToVerify = requiredKeyTypes.Clone() as KeywordTypeList;
            var newVersionKeys = doc.GetKeywordsOfType(requiredKeyTypes);
            foreach (var keyword in newVersionKeys)
            {
                if (!keyword.Value.IsBlank && keyTypesToVerify.Contains(keyword.KeywordType))
                {
                    keyTypesToVerify.Remove(keyword.KeywordType);
                }
            }
            return keyTypesToVerify.Count == 0;
        }

        /// <summary>
        /// For each document keyword record, builds a new record of the same record type holding
        /// only the keywords whose types item configures for folderType. Records with none of those
        /// keywords are left out. Returns an empty list when item is null or does not configure
        /// folderType.
        /// </summary>
        private KeywordRecordList filterKeywordRecordsForFolderType(
            ArchItem item, Document doc, FolderType folderType)
        {
            KeywordRecordList foundRecords = new KeywordRecordList();
            ArchFolder archFolderType;

            if (item == null ||
                !item.FolderTypes.TryGetValue(folderType.ID, out archFolderType))
            {
                return foundRecords;
            }

            foreach (KeywordRecord docRecord in doc.KeywordRecords)
            {
                KeywordRecord autofolderRecord = null;

                foreach (Keyword keyword in docRecord.Keywords)
                {
                    if (archFolderType.KeywordTypeIDs.Contains(keyword.KeywordType.ID))
                    {
                        if (autofolderRecord == null)
                        {
                            autofolderRecord = KeywordRecordType.CreateKeywordRecord(
                                docRecord.KeywordRecordType, _session);
                        }
                        // A multi-value record collects every matching keyword; a single-value
                        // record keeps one value per type through SetKeyword.
                        if (autofolderRecord.Type ==
                            KeywordStorageType.KeywordStorageTypeMultiple)
                        {
                            autofolderRecord.AddKeyword(keyword);
                        }
                        else // single
                        {
                            autofolderRecord.SetKeyword(keyword);
                        }
                    }
                }

                if (autofolderRecord != null)
                {
                    foundRecords.Add(autofolderRecord);
                }
            }

            return foundRecords;
        }

        /// <summary>
        /// Keywords to add to folders, taken from the add configuration of the document's type.
        /// </summary>
        private KeywordRecordList findAddKeywordsForDocumentAndFolder(
          Document doc, FolderType folderType)
        {
            FolderAutoKeysInfo folderAutoKeys =
                FolderAutoKeysInfo.GetFolderAutoKeyInfo(_session.DataSourceName);

            ArchItem aut = folderAutoKeys.GetAddDocumentType(doc.DocumentTypeID);

            return filterKeywordRecordsForFolderType(aut, doc, folderType);
        }

        /// <summary>
        /// Keywords whose values replace existing folder values, taken from the auto-replace
        /// configuration of the document's type.
        /// </summary>
        private KeywordRecordList findReplaceKeywordsForDocumentAndFolder(
          Document doc, FolderType folderType)
        {
            FolderAutoKeysInfo folderAutoKeys =
                FolderAutoKeysInfo.GetFolderAutoKeyInfo(_session.DataSourceName);

            ArchItem aut = folderAutoKeys.GetAutoReplaceDocumentType(doc.DocumentTypeID);

            return filterKeywordRecordsForFolderType(aut, doc, folderType);
        }

        /// <summary>
        /// Applies the add set and then the replace set to folder f, then names and stores it.
        /// Single-value records whose record type the folder type has are applied as whole records.
        /// Everything else is applied keyword by keyword, and only for keyword types the folder
        /// type has.
        /// </summary>
        private void updateFolderKeywords(Folder f, KeywordRecordList addKeys,
          KeywordRecordList replaceKeys)
        {

            // addKeys should be added to all folders, while respecting single/multi-
            foreach (KeywordRecord keyRecord in addKeys)
            {
                // if the key is a single stored key, we can simply add the entire record,
                // otherwise we add the individual keywords so we don't overwrite
                // values that existed at the folder.
                if (keyRecord.Type == KeywordStorageType.KeywordStorageTypeSingle && f.FolderType.KeywordRecordTypes.Contains(keyRecord.KeywordRecordType))
                {
                    f.AddKeywordRecord(keyRecord);
                }
                else
                {
                    foreach (Keyword key in keyRecord.Keywords)
                    {
                        if (f.FolderType.KeywordTypes.Contains(key.KeywordType))
                        {
                            f.AddKeyword(key);
                        }
                    }
                }
            }

            // we need to determine the list of keys from replaceKeys that were not used
            // in this folder (replace these individually) and those that were used
            // (need to delete extra values)
            KeywordTypeList removeKeyTypes = new KeywordTypeList();
            // Collects, without duplicates, the keyword types of replace records that are applied
            // keyword by keyword; every existing folder value of these types is removed below, so
            // the re-add leaves only the new values.
            foreach (KeywordRecord keyRecord in replaceKeys)
            {
                if (keyRecord.Type != KeywordStorageType.KeywordStorageTypeSingle || !f.FolderType.KeywordRecordTypes.Contains(keyRecord.KeywordRecordType))
                {
                    foreach (Keyword key in keyRecord.Keywords)
                    {
                        if (!removeKeyTypes.Contains(key.KeywordType))
                        {
                            removeKeyTypes.Add(key.KeywordType);
                        }
                    }
                }
            }

            // first clean up any keywords
            foreach (KeywordRecord keyRecord in replaceKeys)
            {
                // Removes the replace values from folder records of the same record type before
                // the type-wide removal that follows.
                foreach (KeywordRecord folderRecord in f.KeywordRecords.GetRecordsForGroup(keyRecord.KeywordRecordType))
                {
                    foreach (Keyword key in keyRecord.Keywords)
                    {
                        folderRecord.RemoveKeyword(key);
                    }
                }
            }

            // then remove all the keywords of the remaining keywords
            foreach (Keyword key in f.GetKeywordsOfType(removeKeyTypes))
            {
                // Removes the folder's values of every type gathered in removeKeyTypes.
                f.TryRemoveKeyword(key);
            }

            // now we can replace all those keywords we removed and those that were unused
            foreach (KeywordRecord keyRecord in replaceKeys)
            {
                // For a single-value record of a record type the folder has, existing folder
                // records of that type are updated in place, but only where the folder's current
                // value for that keyword type exists and is not blank. When the folder has no
                // records of that type, the whole record is added.
                if (keyRecord.Type == KeywordStorageType.KeywordStorageTypeSingle && f.FolderType.KeywordRecordTypes.Contains(keyRecord.KeywordRecordType))
                {
                    // if specified as single we can just overwrite the items (if they exist)
                    IEnumerable<KeywordRecord> folderRecords = f.GetKeywordRecordsOfType(keyRecord.KeywordRecordType);
                    if (folderRecords.HasItems())
                    {
                        foreach (KeywordRecord folderRecord in folderRecords)
                        {
                            foreach (Keyword key in keyRecord.Keywords)
                            {
                                Keyword folderKey = folderRecord.Keywords.GetKeywordsOfType(key.KeywordType).FirstOrDefault<Keyword>();
                                if (folderKey != null && !folderKey.IsBlank)
                                {
                                    folderRecord.SetKeyword(key);
                                }
                            }
                        }
                    }
                    else
                    {
                        f.AddKeywordRecord(keyRecord);
                    }
                }
                else
                {
                    // add keys at folder level (this will not work if there are multiple
                    // values at the folder since it will replace them).  But we've removed
                    // and values that existed before, so this is ok.
                    foreach (Keyword key in keyRecord.Keywords)
                    {
                        if (f.FolderType.KeywordTypes.Contains(key.KeywordType))
                        {
                            f.AddKeyword(key);
                        }
                    }
                }
            }

            // AutoName is called after all keyword changes and before StoreFolder saves the
            // folder.
            f.AutoName();

            f.StoreFolder();
        }

        /// <summary>
        /// Walks up from f through ParentFolderIgnoreSecurity to the root, applying the same
        /// add/replace keywords to each ancestor. At each AutoCreate ancestor, once its own
        /// ancestors are done, its auto-created descendants are updated as well. Stops when a
        /// folder has no parent.
        /// </summary>
        private void updateAncestorFolderKeywords(Folder f, KeywordRecordList addKeys,
          KeywordRecordList replaceKeys)
        {

            if (f.ParentFolderIgnoreSecurity == null)
            {
                return;
            }

            Folder parentFolder = f.ParentFolderIgnoreSecurity;

            updateFolderKeywords(parentFolder, addKeys, replaceKeys);

            updateAncestorFolderKeywords(parentFolder, addKeys, replaceKeys);

            if (FlagUtility.IsFlagSet(parentFolder.FolderType.FolderTypeFlags, FolderType.TypeFlags.AutoCreate))
            {
                updateAutoCreatedFoldersKeywords(parentFolder, addKeys, replaceKeys);
            }
        }

        /// <summary>
        /// Updates folders below f whose type is one of f's configured child types, recursing into
        /// those that are AutoCreate themselves. When two or more such folders share a type, the
        /// target is ambiguous: one FolderKeywordUpdateFailed entry is logged per such type and
        /// every folder of that type is skipped. Example: children of types A, A and B log one
        /// entry for A and update only B.
        /// </summary>
        private void updateAutoCreatedFoldersKeywords(Folder f, KeywordRecordList addKeys,
          KeywordRecordList replaceKeys)
        {
            // get all children for provided folder
            FolderList childFolders = new FolderList();
            f.GetAllChildFoldersForFolder(childFolders, f.ID, false);

            // get autocreatable folder types
            FolderTypeList partOfAutoCreatableHierarchyFolderTypes = f.FolderType.GetConfiguredChildFolderTypes();

            // filter out all child folders to only those that make up autocreated hierarchy of provided folder
            FolderList autoCreatedChildFolders = new FolderList();
            foreach (Folder childFolder in childFolders)
            {
                if (partOfAutoCreatableHierarchyFolderTypes.Contains(childFolder.FolderType))
                {
                    autoCreatedChildFolders.Add(childFolder);
                }
            }

            // make list of found folder types
            FolderTypeList foundTypes = new FolderTypeList();
            FolderTypeList itemsRecordedTypes = new FolderTypeList();

            // The first pass only classifies types, so a duplicate found late still excludes the
            // earlier folder of that type in the second pass.
            foreach (Folder foundFolder in autoCreatedChildFolders)
            {
                if (foundTypes.Contains(foundFolder.FolderType))
                {
                    if (!itemsRecordedTypes.Contains(foundFolder.FolderType))
                    {
                        itemsRecordedTypes.Add(foundFolder.FolderType);

                        // log items that were not processed as multiple instances cannot be handled
                        FolderKeywordUpdateFailed log =
                            Audit.AuditEntry.NewEntry<FolderKeywordUpdateFailed>(_session);

                        log.Folder = f;
                        log.FailedChildFolderTypeID = foundFolder.FolderType.ID;
                        log.Save();
                    }
                }
                else
                {
                    foundTypes.Add(foundFolder.FolderType);
                }
            }

            // loop through folders found
            foreach (Folder foundFolder in autoCreatedChildFolders)
            {
                // check to see if folder type matches multiple found folders with same type.
                // this will result in ambiguous folder updates so they are skipped.
                if (itemsRecordedTypes.Contains(foundFolder.FolderType))
                {
                    continue;
                }

                // update keywords of folder (override if folders type of folder)
                updateFolderKeywords(foundFolder, addKeys, replaceKeys);

                // if the folder is part of auto-folder hierarchy, update its auto-created child folders as well
                if (FlagUtility.IsFlagSet(foundFolder.FolderType.FolderTypeFlags, FolderType.TypeFlags.AutoCreate))
                {
                    updateAutoCreatedFoldersKeywords(foundFolder, addKeys, replaceKeys);
                }
            }
        }

        /// <summary>
        /// Returns the folders of folderType newly created for the given keywords, creating missing
        /// parents first. A type with no parent configuration throws InvalidOperationException.
        /// Parent type ID 0 means top level, and the folder from folderType.CreateFolder serves as
        /// the parent. Otherwise parents are searched by the configured matching keyword types and,
        /// if none are found, created by recursing on the parent type, so the chain is built from
        /// the top down.
        /// </summary>
        private FolderList createAutoFolder(FolderType folderType, KeywordList keywords,
          KeywordTypeList autofolderKeyTypes, DateTime docDate, long batchId)
        {
            ArchParentItem parentFolderInfo =
                FolderAutoKeysInfo.GetFolderAutoKeyInfo(_session.DataSourceName)
                .GetAutoFolderingParentFolderType(folderType.ID);

            if (parentFolderInfo == null)
                throw new InvalidOperationException("Invalid folder type specified.");

            FolderList foundParents = new FolderList();
            bool parentWasCreated = false;

            if (parentFolderInfo.ParentFolderTypeID == 0)
            {
                Folder newTopLevelFolder = folderType.CreateFolder(_session);
                foundParents.Add(newTopLevelFolder);
                parentWasCreated = true;
            }
            else
            {
                KeywordTypeList parentKeys = new KeywordTypeList();
                foreach (long keyId in parentFolderInfo.MatchingKeywordTypeIDs)
                {
                    // Configured IDs not found among the cached keyword types are skipped.
                    KeywordType keyType = allKeywordTypes.Find(keyId);
                    if (keyType != null)
                    {
                        parentKeys.Add(keyType);
                    }
                }

                FolderType parentFolderType = allFolderTypes.Find(parentFolderInfo.ParentFolderTypeID);
                findFolder(parentFolderType, parentKeys, keywords, null, docDate, foundParents);

                // when the parent keyword types are all zero value we have an undefined
                // set of potential parents.  ...only use the top-level parents
                if (foundParents.Count > 1 && parentKeys.Count == 0)
                {
                    // Runs only when no matching keyword types are configured, so every folder of
                    // the parent type matched. Folders with a nonzero ParentFolderID are removed,
                    // iterating backwards so removals do not shift unvisited items. If all of them
                    // were nested, the list ends up empty and a parent is created below.
                    for (long i = foundParents.Count - 1; i >= 0; --i)
                    {
                        Folder f = foundParents[(int)i];
                        if (f.ParentFolderID != 0)
                        {
                            foundParents.Remove(f);
                        }
                    }
                }

                // parentKeys become the identifying key types for the recursive call, and the
                // folders it creates become the parents.
                if (foundParents.Count == 0)
                {
                    foundParents = createAutoFolder(parentFolderType, keywords, parentKeys, docDate, batchId);
                    parentWasCreated = true;
                }
            }

            FolderList newFolders = new FolderList();

            foreach (Folder parentFolder in foundParents)
            {
                FolderList found = new FolderList();

                // When the parent folder type carries any of the auto-folder key types, the search
                // is limited to that parent; otherwise folders of this type are searched
                // everywhere.
                if (parentFolder.FolderType.KeywordTypes.Any<KeywordType>(kwt => autofolderKeyTypes.Contains(kwt)))
                {
                    findFolder(folderType, autofolderKeyTypes, keywords, parentFolder, docDate, found);
                }
                else
                {
                    findFolder(folderType, autofolderKeyTypes, keywords, null, docDate, found);
                }

                // A folder is created only under a parent where no match was found; folders that
                // were found are not added to the returned list.
                if (found.Count == 0)
                {
                    // create new folder
                    createFolder(folderType, keywords, parentFolder, docDate, batchId, newFolders, false);
                }

                // Child folders are auto-created only under parents made during this call,
                // skipping folderType, which was just handled.
                if (parentWasCreated)
                {
                    CreateChildFoldersForFolder(parentFolder, folderType.ID, docDate, keywords);
                }
            }

            return newFolders;
        }

        /// <summary>
        /// Wraps each folder in a LockableItem, appends these to the caller's list and locks the
        /// whole list in one LockManager.LockMultiple call.
        /// </summary>
        private void lockFolders(FolderList foldersToLock, LockableItemList lockedFolders)
        {
            foreach (Folder f in foldersToLock)
            {
                lockedFolders.Add(new LockableItem(_session, f));
            }

            LockManager lm = new LockManager(_session);
            lm.LockMultiple(lockedFolders);
        }

        /// <summary>
        /// Builds a folder of folderType under parentFolder, which must not be null, and tags it
        /// with batchId. Both the create and modified dates are set to the data source's current
        /// time, and only keywords whose types the folder type has are copied. The folder is then
        /// named, stored with date and the full keyword list, and appended to newFolders.
        /// </summary>
        private void createFolder(FolderType folderType, KeywordList keywords,
          Folder parentFolder, DateTime date, long batchId, FolderList newFolders, bool allowAutoCreate)
        {
            Folder newFolder = new Folder(_session, folderType);
            newFolder.SetParentFolderByID(parentFolder.ID);
            newFolder.BatchID = batchId;
            DateTime dateTimeSQL = DataSource.GetDataSourceTime(_session.DataSourceName);
            newFolder.FolderCreateDate = dateTimeSQL;
            newFolder.FolderModifiedDate = dateTimeSQL;

            if (folderType.IsContentTypeRecordsManaged)
            {
                // initialize the retention management flag as current
                // (the server operation will validate the managed flag)
                newFolder.UpdateManagedStatus(FolderManagedStatus.Current);
            }

            foreach (Keyword key in keywords)
            {
                if (folderType.KeywordTypes.Find(key.KeywordType.ID) != null)
                {
                    newFolder.AddKeyword(key);
                }
            }

            // CreateChildFoldersForFolder passes true here and createAutoFolder passes false.
            newFolder.AllowAutoCreateOnFolderCreate = allowAutoCreate;

            newFolder.AutoName();

            newFolder.StoreFolder(date, keywords);
            newFolders.Add(newFolder);
        }

        /// <summary>
        /// Runs a folder query for folderType and appends the results to foundFolders without
        /// clearing it. Only non-blank keywords whose types are in allowedKeywordTypes become
        /// conditions; with none, the query matches on type, parent and date alone. Security checks
        /// are overridden for the query.
        /// </summary>
        private void findFolder(FolderType folderType, KeywordTypeList allowedKeywordTypes,
          KeywordList keywords, Folder parentFolder, DateTime date, FolderList foundFolders)
        {
            using (_session.Security.OverrideFolderQuerySecurityChecks())
            {
                FolderQuery fq = new FolderQuery(_session);
                fq.AllowSort = false;
                fq.AddFolderType(folderType);

                foreach (Keyword key in keywords)
                {
                    if (!key.IsBlank)
                    {
                        long keyTypeId = key.KeywordType.ID;
                        if (allowedKeywordTypes.ContainsID(keyTypeId))
                        {
                            fq.AddKeyword(key);
                        }
                    }
                }

                if (parentFolder != null)
                {
                    // search through the hierarchy
                    fq.AddParentFolder(parentFolder);
                }

                // DateTime.MinValue means no date; the window comes from GetFolderDateRange and is
                // applied only when the folder type defines one.
                if (date > DateTime.MinValue && folderType != null)
                {
                    // filter by date
                    DateTime? sDate, eDate;
                    GetFolderDateRange(_session, folderType, date, out sDate, out eDate);
                    if (sDate.HasValue && eDate.HasValue)
                    {
                        fq.AddStartAndEndDate(sDate.Value, eDate.Value);
                    }
                }

                using (FolderResults results = fq.Execute())
                {
                    foreach (Folder folder in results)
                    {
                        foundFolders.Add(folder);
                    }
                }
            }
        }

        /// <summary>
        /// Computes the inclusive date window that a folder type's FilterByDateFlags imposes around
        /// folderDate. Example: a date at 14:30 first becomes 00:00:00 to 23:59:59 of that day,
        /// which is the Day result. Week, Month, QuarterOfAYear, HalfYear and Year widen both ends
        /// with CoreUtility helpers, the week ones using the data source. With no date filter, both
        /// outputs are null.
        /// </summary>
        public static void GetFolderDateRange(Session session, FolderType folderType, DateTime folderDate, out DateTime? sDate, out DateTime? eDate)
        {
            if (folderType.FilterByDateFlags != FolderType.FilterByDateOption.None)
            {

                DateTime td = folderDate;
                td = new DateTime(td.Year, td.Month, td.Day, 0, 0, 0);
                DateTime td2 = folderDate;
                // td2 is built from td's date parts, which are folderDate's, giving the last
                // second of the same day.
                td2 = new DateTime(td.Year, td.Month, td.Day, 23, 59, 59);

                // A flag value not listed in this switch keeps the single-day range.
                switch (folderType.FilterByDateFlags)
                {
                    case FolderType.FilterByDateOption.Day:
                        {
                            break;
                        }
                    case FolderType.FilterByDateOption.Week:
                        {
                            td = CoreUtility.MoveToStartOfTheWeekForFoldering(session.DataSourceName, td);
                            td2 = CoreUtility.MoveToEndOfTheWeekForFoldering(session.DataSourceName, td2);
                            break;
                        }
                    case FolderType.FilterByDateOption.Month:
                        {
                            td = CoreUtility.MoveToStartOfTheMonth(td);
                            td2 = CoreUtility.MoveToEndOfTheMonth(td2);
                            break;
                        }
                    case FolderType.FilterByDateOption.QuarterOfAYear:
                        {
                            td = CoreUtility.MoveToStartOfTheQuarter(td);
                            td2 = CoreUtility.MoveToEndOfTheQuarter(td2);
                            break;
                        }
                    case FolderType.FilterByDateOption.HalfYear:
                        {
                            td = CoreUtility.MoveToStartOfTheHalfYear(td);
                            td2 = CoreUtility.MoveToEndOfTheHalfYear(td2);
                            break;
                        }
                    case FolderType.FilterByDateOption.Year:
                        {
                            td = CoreUtility.MoveToStartOfTheYear(td);
                            td2 = CoreUtility.MoveToEndOfTheYear(td2);
                            break;
                        }
                }

                sDate = td;
                eDate = td2;
            }
            else
            {
                sDate = null;
                eDate = null;
            }
        }

        /// <summary>
        /// Splits the document's keyword records into the vectors that calcTotalFolderCount
        /// multiplies and the mixed-radix loop indexes. A single-value record adds its whole
        /// keyword set as one option to the vector for its record type, provided every allowed
        /// keyword type in it has a value; records with a blank allowed type are skipped, and
        /// repeats of an option already seen are dropped. A multi-value record adds each allowed
        /// keyword as a one-keyword option to the vector for that keyword type. Keywords outside
        /// the allowed types go to remainingKeywords.
        /// </summary>
        private void setupAutoFolderVectorStructure(
          KeywordTypeList allowedKeywordTypes, KeywordRecordList records,
          List<List<KeywordList>> masterKeywords, KeywordList remainingKeywords)
        {
            // processedKeys holds the composite strings of single-value records already used. The
            // two dictionaries map record type IDs and keyword type IDs to vector positions in
            // masterKeywords, kept apart so the two ID spaces are not mixed.
            HashSet<string> processedKeys = new HashSet<string>();
            Dictionary<long, long> recordKeyTypeIndex = new Dictionary<long, long>();
            Dictionary<long, long> keyTypeIndex = new Dictionary<long, long>();

            foreach (KeywordRecord record in records)
            {
                if (record.Type == KeywordStorageType.KeywordStorageTypeSingle)
                {
                    // creat a fuzzy-union globally unique key for tracking record instances
                    StringBuilder fuzzy = new StringBuilder(128);
                    // The composite key is the record type ID followed by each allowed non-blank
                    // value in keyword order, each ending in a separator; two records with the
                    // same type and values give the same key.
                    fuzzy.Append(record.KeywordRecordType.ID).Append("~*OB*~");
                    HashSet<long> fuzzyBlankSet = new HashSet<long>();
                    HashSet<long> fuzzyValueSet = new HashSet<long>();
                    bool valueAdded = false;

                    foreach (Keyword keyword in record.Keywords)
                    {
                        KeywordType keyType = allowedKeywordTypes.Find(keyword.KeywordType.ID);
                        if (keyType != null)
                        {
                            // A value for a type cancels an earlier blank of that type, and a
                            // later blank for a type that already has a value is ignored, so a
                            // type counts as blank only if it had no value anywhere in the record.
                            if (!keyword.IsBlank)
                            {
                                fuzzyBlankSet.Remove(keyType.ID);
                                fuzzyValueSet.Add(keyType.ID);
                                valueAdded = true;
                                fuzzy.Append(keyword.Value).Append("~*OB*~");
                            }
                            else if (!fuzzyValueSet.Contains(keyType.ID))
                            {
                                fuzzyBlankSet.Add(keyType.ID);
                            }
                        }

                    }

                    // this fuzzy string uniquely identifies the record and all keywords that will
                    // be used within auto foldering
                    string fuzzyStr = fuzzy.ToString();

                    // a keyword that remains blank will fail to match an existing record, skip this one
                    if (fuzzyBlankSet.Count > 0 || processedKeys.Contains(fuzzyStr))
                    {
                        continue;
                    }

                    // Reaching here with valueAdded false means the record had no keyword of an
                    // allowed type, because a blank allowed one would have caused a skip above;
                    // its keywords then apply to every folder through remainingKeywords.
                    if (valueAdded)
                    {
                        processedKeys.Add(fuzzyStr);
                        KeywordList newList = new KeywordList();
                        // The option holds all keywords of the record, not only the allowed ones.
                        newList.AddRange(record.Keywords);
                        mapKeyword(recordKeyTypeIndex, masterKeywords, newList, record.KeywordRecordType.ID);
                    }
                    else
                    {
                        // backup in case keys don't require folder auto-folder keys at all.
                        remainingKeywords.AddRange(record.Keywords);
                    }
                }
                else
                {
                    foreach (Keyword keyword in record.Keywords)
                    {
                        KeywordType keyType = allowedKeywordTypes.Find(keyword.KeywordType.ID);
                        if (keyType != null)
                        {
                            KeywordList newList = new KeywordList();
                            newList.Add(keyword);

                            mapKeyword(keyTypeIndex, masterKeywords, newList, keyType.ID);
                        }
                        else
                        {
                            remainingKeywords.Add(keyword);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends newList to the vector for typeId. The first time typeId is seen, the vector is
        /// created at the end of masterKeywords and its position is recorded.
        /// </summary>
        private void mapKeyword(Dictionary<long, long> keyToIndex, List<List<KeywordList>> masterKeywords, KeywordList newList, long typeId)
        {
            long targetIndex = 0;
            if (!keyToIndex.TryGetValue(typeId, out targetIndex))
            {
                keyToIndex.Add(typeId, masterKeywords.Count);
                List<KeywordList> keys = new List<KeywordList>();
                keys.Add(newList);
                masterKeywords.Add(keys);
            }
            else
            {
                masterKeywords[(int)targetIndex].Add(newList);
            }
        }

        /// <summary>
        /// Number of folders the keyword combinations call for: the product of the vector sizes, so
        /// sizes 2, 3 and 1 give 6. No vectors gives 0, not 1, so a document with no keyed values
        /// creates nothing.
        /// </summary>
        private long calcTotalFolderCount(List<List<KeywordList>> keywords)
        {
            long total = 1;

            if (keywords.Count == 0)
            {
                return 0;
            }

            foreach (List<KeywordList> keyGroup in keywords)
            {
                total *= keyGroup.Count;
            }

            return total;
        }
    }
}
