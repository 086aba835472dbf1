using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.API;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Applications.ShareBase;
using Meldanix.Core.ShareBase;
using Meldanix.Logging;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseClient.ShareBaseClasses;
using Meldanix.ShareBaseClient.ShareBaseExceptions;
using Meldanix.Types;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Guard = Meldanix.Common.Guard;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Applications.ShareBase
{
    // The Core profile (a data object of the sharebaseprofile table), not the ShareBase client's.
    using ShareBaseProfile = Meldanix.Core.ShareBase.ShareBaseProfile;

    /// <summary>
    /// ShareBase module. This class provides implementation for the ShareBaseClient interface. 
    /// </summary>
    public sealed class ShareBaseModule : IShareBaseModule
    {
        private readonly Session _session;
        private readonly IShareBaseModuleRepository _repository;
        private readonly ShareBaseCryptographyService _shareBaseCryptographyService;
        private readonly int _batchSize;
        private readonly int _noOfParrallelExecution;

        private readonly ContextualTraceLogWriter _logger = new ContextualTraceLogWriter("ShareBase", "Module");

        /// <summary>
        /// ShareBase module instance constructor.
        /// </summary>
        /// <param name="session">The OnBase session.</param>
        public ShareBaseModule(Session session)
        {
            _session = session ?? throw new ArgumentNullException(nameof(session));
            _repository = new ShareBaseRepository(session);

            _shareBaseCryptographyService = new ShareBaseCryptographyService(session.DataSourceName);
            _batchSize = ShareBaseExtensions.ReadIntValueFromConfig("SB_FolderFetchBatchSize", 300, _logger);
            _noOfParrallelExecution = ShareBaseExtensions.ReadIntValueFromConfig("SB_MaxQueryExecutionParallelism", 10, _logger);
        }

        /// <summary>
        /// Gets the ShareBase profile for the corresponding ID.
        /// </summary>
        /// <param name="profileID">The ShareBase profile ID.</param>
        /// <returns>The ShareBase profile or null, if it doesn't exist.</returns>
        public ShareBaseProfile GetShareBaseProfile(long profileID)
        {
            return _repository.GetShareBaseProfileByID(profileID);
        }

        /// <summary>
        /// Gets a ShareBase profile for the given folder id.
        /// </summary>
        /// <param name="folderId">folder Id</param>
        /// <returns>ShareBase Profile</returns>
        public ShareBaseProfile GetShareBaseProfileByFolder(long folderId)
        {
            return _repository.GetShareBaseProfileByFolder(folderId);
        }




        /// <summary>
        /// Deletes ShareBase monitoring folders for the specified ShareBase profile.
        /// </summary>
        /// <param name="profileID">The ShareBase profile ID whose monitoring folders will be removed.</param>
        public void DeleteShareBaseProfileAndMonitoredFolders(long profileID)
        {
            // Profile and folder deletes share one scope, so both apply only if Commit is reached.
            // An exception before Commit leaves both uncommitted.
            using (Scope scope = _repository.GetScope())
            {
                _repository.DeleteShareBaseProfileByID(profileID);
                _repository.DeleteMonitoredFoldersByProfileID(profileID);
                _logger.WriteDebug($"Monitored folders for profile with id '{profileID}' successfully deleted.");
                scope.Commit();
            }
        }

        /// <summary>
        /// Configures a ShareBase folder for monitoring to be monitored by the ShareBase service in the background.
        /// </summary>
        /// <param name="options">Options to configure the monitoring of the folder.</param>
        public void ConfigMonitoredShareBaseFolder(ShareBaseFolderMonitoringOptions options)
        {
            // Folder, import context and keywords are created in one scope. The folder must be
            // created first because its MonitorID keys the other two inserts.
            using (Scope scope = _repository.GetScope())
            {
                ShareBaseMonitoredFolder monitoredFolder =
                    _repository.CreateMonitoredFolder(options.ProfileID, options.FolderID, options.DeleteAfterImport);
                _repository.CreateImportContext(monitoredFolder.MonitorID, options.IndexingInformation);
                _repository.InsertIndexingKeywords(monitoredFolder.MonitorID, options.IndexingInformation.Keywords);
                scope.Commit();
            }
        }

        /// <summary>
        /// Removes a ShareBase folder for monitoring by the ShareBase service in the background.
        /// </summary>
        /// <param name="monitorID">Unique OnBase sbmonitor ID.</param>
        public void DeleteMonitoredShareBaseFolder(long monitorID)
        {
            // The folder row, its import context and its keywords are removed together in one
            // scope, so a failure part way through commits none of them.
            using (Scope scope = _repository.GetScope())
            {
                _repository.DeleteMonitoredFolderByID(monitorID);
                _repository.DeleteImportContextByMonitorID(monitorID);
                _repository.DeleteImportKeywordsByMonitorID(monitorID);
                scope.Commit();
                _logger.WriteDebug($"Monitored folder with id '{monitorID}' successfully deleted.");
            }
        }

        /// <summary>
        /// Updates keywords for a monitored ShareBase folder.
        /// </summary>
        /// <param name="monitorID">Unique OnBase sbmonitor ID.</param>
        /// <param name="keywords">Keywords to be indexed on the created document.</param>
        public void UpdateMonitoredShareBaseFolderKeywords(long monitorID, ShareBaseImportKeywordList keywords)
        {
            using (Scope scope = _repository.GetScope())
            {
                // Keywords are replaced by deleting first and then inserting inside one scope, so
                // a failed insert does not leave the folder with no keywords committed. Passing an
                // empty list clears them.
                _repository.DeleteImportKeywordsByMonitorID(monitorID);
                _repository.InsertIndexingKeywords(monitorID, keywords);
                scope.Commit();
            }
        }

        /// <summary>
        /// Gets a list of ShareBase monitored folders.
        /// </summary>
        /// <returns>
        /// IEnumerable of ShareBaseMonitoredFolderDescriptor objects with information about the
        /// ShareBase monitored folders. Each ShareBase monitored folder corresponds to a single
        /// monitored folder on the ShareBase site. This is useful for taking the necessary actions
        /// for documents on the ShareBase site.
        /// </returns>
        public IEnumerable<ShareBaseMonitoredFolderDescriptor> GetShareBaseMonitoredFolderDescriptors()
        {
            List<ShareBaseMonitoredFolderDescriptor> monitoredFolders = new List<ShareBaseMonitoredFolderDescriptor>();

            foreach (ShareBaseMonitoredFolder shareBaseMonitoredFolder in _repository.GetMonitoredFolders())
            {
                TryAddShareBaseMonitoredFolderDescriptor(monitoredFolders, shareBaseMonitoredFolder);
            }

            return monitoredFolders;
        }

        /// <summary>
        /// Builds one descriptor from a monitor row and its profile, memoising decrypted
        /// credentials in tokenDictionary.
        /// </summary>
        private ShareBaseMonitoredFolderDescriptor CreteFolderDescriptorsObject(Schema.sbmonitorfolder monitorFolderData, ShareBaseProfile profile, ref ConcurrentDictionary<string, string> tokenDictionary)
        {
            // Cache key combines the algorithm, trimmed entropy and trimmed token, so profiles
            // that share identical stored credentials reuse one decrypted value.
            var key = $"{profile.AlgorithmID}:{profile.Entropy.Trim()}:{profile.AuthToken.Trim()}";
            // Check-then-add is not atomic; two threads can both miss and both decrypt the same
            // key. TryAdd keeps the first value, and each thread still uses its own result.
            if (!tokenDictionary.TryGetValue(key, out var decryptedString))
            {
                decryptedString = _shareBaseCryptographyService.Decrypt(profile);
                tokenDictionary.TryAdd(key, decryptedString);
            }
            return new ShareBaseMonitoredFolderDescriptor(monitorId: monitorFolderData.sbmonitornum,
                   folderId: monitorFolderData.sbfolderid, profile.URL, decryptedString, profile.ID);
        }

        /// <summary>
        /// Gets all the monitored folder descriptors from ONBASE database. 
        /// </summary>
        /// <remarks>
        /// This method is intended for service runtime environment only! Fetches all the monitored folder descriptors from ONBASE database in batches.
        /// Default batch size is 300 and possible to change it by adding "SB_FolderFetchBatchSize" in the Web.config file.
        /// Default parallelism is 10 and possible to change it by adding "SB_MaxQueryExecutionParallelism" in the Web.config file.
        /// </remarks>
        /// <returns></returns>
        public IEnumerable<ShareBaseMonitoredFolderDescriptor> GetShareBaseMonitoredFolderDescriptorsBatchedProcessed()
        {
            // A ConcurrentBag is needed because several Parallel.ForEach workers add to it at the
            // same time.
            var descriptors = new ConcurrentBag<ShareBaseMonitoredFolderDescriptor>();
            // Shared across all parallel batches so each distinct credential is decrypted roughly
            // once per call instead of once per monitored folder.
            var tokens = new ConcurrentDictionary<string, string>();
            (long minRepositoryId, long maxRepositoryId) = _repository.GetMinMaxMonitorID();

            // Splits the inclusive monitor ID range into contiguous inclusive windows of at most
            // _batchSize IDs; e.g. min 1, max 650, size 300 gives (1,300), (301,600), (601,650).
            List<(long, long)> batches = totalNumberOfBatches(minRepositoryId, maxRepositoryId, _batchSize);
            _logger.WriteInfo($"No Of Batches created ${batches.Count()} , Batch Info = Min Repository Id,Max Repository Id| ${string.Join("|", batches.Select(x => $"{x.Item1},{x.Item2}").ToList())}");

            // Batches run concurrently, bounded by SB_MaxQueryExecutionParallelism (default 10).
            // Results land in a ConcurrentBag, so the returned order matches neither ID order nor
            // batch order.
            Parallel.ForEach(batches, new ParallelOptions { MaxDegreeOfParallelism = _noOfParrallelExecution }, (batchItem) =>
            {
                _logger.WriteInfo($"Fetching monitor data between monitor id min: ${batchItem.Item1} and max: ${batchItem.Item2}");

                // ToList forces the query and the decryption inside this worker, so each batch
                // finishes its work in parallel rather than being deferred to the caller.
                List<ShareBaseMonitoredFolderDescriptor> folderDescriptors = _repository.GetMonitoredFoldersWithProfilesWithinRange(batchItem.Item1, batchItem.Item2)
                        .Select(folderData => CreteFolderDescriptorsObject(folderData.Item1, folderData.Item2, tokenDictionary: ref tokens)
                        ).ToList();
                // Each worker adds its descriptors to the shared bag only after its own query
                // completes; ConcurrentBag accepts adds from several threads at once.
                folderDescriptors.ForEach(folderDescriptor => descriptors.Add(folderDescriptor));
            });


            return descriptors;
        }

        /// <summary>
        /// Builds inclusive (start, end) pairs covering every ID from minFolderId to maxFolderId
        /// once, with no gaps or overlaps. IDs inside a window need not exist; a sparse window
        /// simply returns fewer rows.
        /// </summary>
        private List<(long, long)> totalNumberOfBatches(long minFolderId, long maxFolderId, int batchSize)
        {
            long minFolderIdForQuery = minFolderId;
            List<(long, long)> batches = new List<(long, long)>();

            // Runs zero times when min exceeds max, so an inverted range yields no batches and the
            // caller returns an empty result.
            while (minFolderIdForQuery <= maxFolderId)
            {
                // The upper bound is clamped to maxFolderId so the last window never runs past the
                // highest ID; with min 601, size 300 and max 650 the end is 650 rather than 900.
                long maxFolderIdForQuery = (minFolderIdForQuery + batchSize) - 1 >= maxFolderId ? maxFolderId : (minFolderIdForQuery + batchSize) - 1;
                batches.Add((minFolderIdForQuery, maxFolderIdForQuery));
                minFolderIdForQuery += batchSize;
            }

            return batches;
        }
        /// <summary>
        /// Gets a list of monitored folder descriptors for the corresponding profile id.
        /// </summary>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public IEnumerable<ShareBaseMonitoredFolderDescriptor> GetShareBaseMonitoredFolderDescriptorsByProfileId(long profileId)
        {
            List<ShareBaseMonitoredFolderDescriptor> monitoredFolders = new List<ShareBaseMonitoredFolderDescriptor>();
            foreach (ShareBaseMonitoredFolder shareBaseMonitoredFolder in _repository.GetMonitoredFoldersByProfileId(profileId))
            {
                TryAddShareBaseMonitoredFolderDescriptor(monitoredFolders, shareBaseMonitoredFolder);
            }

            return monitoredFolders;
        }


        /// <summary>
        /// Internal use only
        /// </summary>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public bool SetShareBaseMonitoredProfileUpgradeAsCompleted(long profileId)
        {
            return _repository.SetMonitoredProfileUpgradeStatusAsCompleted(profileId);
        }

        /// <summary>
        /// Adds the descriptor only when one could be built; folders whose profile is missing are
        /// left out silently.
        /// </summary>
        private void TryAddShareBaseMonitoredFolderDescriptor(List<ShareBaseMonitoredFolderDescriptor> toDescriptorList,
            ShareBaseMonitoredFolder shareBaseMonitoredFolder)
        {
            ShareBaseMonitoredFolderDescriptor descriptor =
                buildShareBaseMonitoredFolderDescriptor(shareBaseMonitoredFolder);
            if (descriptor != null)
            {
                toDescriptorList.Add(descriptor);
            }
        }

        /// <summary>
        /// Returns null when the folder's profile no longer exists, so a monitored folder left
        /// without a profile is skipped instead of failing the whole listing.
        /// </summary>
        private ShareBaseMonitoredFolderDescriptor buildShareBaseMonitoredFolderDescriptor(
            ShareBaseMonitoredFolder shareBaseMonitoredFolder)
        {
            ShareBaseMonitoredFolderDescriptor monitoredFolderDescriptor = null;
            ShareBaseProfile profile = GetShareBaseProfile(shareBaseMonitoredFolder.ProfileID);
            if (profile != null)
            {
                // Decrypts once per monitored folder with no caching; this unbatched path repeats
                // the work for folders that share a profile.
                string decryptedCredential = _shareBaseCryptographyService.Decrypt(profile);
                monitoredFolderDescriptor = new ShareBaseMonitoredFolderDescriptor(
                    shareBaseMonitoredFolder.MonitorID,
                    shareBaseMonitoredFolder.FolderID,
                    profile.URL,
                    decryptedCredential,
                    profile.ID);
            }

            return monitoredFolderDescriptor;
        }

        /// <summary>
        /// Gets a list of ShareBase profiles.
        /// </summary>
        /// <returns>
        /// IEnumerable of ShareBaseProfile objects with information about the profiles created
        /// explicitly for ShareBase.
        /// </returns>
        public IEnumerable<ShareBaseProfile> GetShareBaseMonitoredProfiles()
        {
            IEnumerable<ShareBaseProfile> monitoredProfiles = _repository.GetShareBaseMonitoredProfiles();
            List<ShareBaseProfile> profilesToReturn = new List<ShareBaseProfile>();
            foreach (ShareBaseProfile monitoredProfile in monitoredProfiles)
            {
                string decryptedCredential = _shareBaseCryptographyService.Decrypt(monitoredProfile);
                // Returns copies that carry the decrypted credential; the repository objects
                // themselves are not changed.
                profilesToReturn.Add(new ShareBaseProfile(monitoredProfile, decryptedCredential));
            }

            return profilesToReturn;
        }

        /// <summary>
        /// Gets a list of ShareBase monitored folders. For internal UI use.
        /// </summary>
        /// <returns>
        /// IEnumerable of ShareBaseMonitoredFolder objects with information about the
        /// ShareBase configured folders which are monitored for archiving.
        /// </returns>
        public IEnumerable<ShareBaseMonitoredFolder> GetMonitoredShareBaseFolders()
        {
            return _repository.GetMonitoredFolders();
        }

        /// <summary>
        /// Gets a monitored ShareBase folder for the corresponding ShareBase folder.
        /// </summary>
        /// <param name="folderID">ShareBase folder ID.</param>
        /// <returns>
        /// ShareBase monitored folder information.
        /// </returns>
        public ShareBaseMonitoredFolder GetMonitoredFolderByFolderID(long folderID)
        {
            return _repository.GetMonitoredFolderByFolderID(folderID);
        }

        /// <summary>
        /// Archives the provided data as a ShareBase document into OnBase.
        /// </summary>
        /// <param name="monitorID">Archive ShareBase document to a monitored folder in OnBase.</param>
        /// <param name="fileName">File name of the document.</param>
        /// <param name="pageData">Document's page data.</param>
        /// <param name="docDate">Document's document date.</param>
        /// <returns>Information about the newly archived document.</returns>
        public IDocument ArchiveShareBaseDocument(long monitorID, string fileName, PageData pageData, DateTime docDate)
        {
            // Zero is rejected because 0 is the "no monitor" value that GetMonitorID returns.
            Guard.VerifyArgumentNotZero(monitorID, nameof(monitorID));
            Guard.StringIsNotNullOrWhitespace(fileName, nameof(fileName));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));

            try
            {
                ShareBaseImportContext context = _repository.GetImportContextByMonitorID(monitorID);
                return ArchiveShareBaseDocumentCore(_session, context, monitorID, fileName, pageData, docDate);
            }
            catch (Exception ex)
            {
                // The failure is logged and then wrapped with the monitor, user and session IDs.
                // Because the core method wraps too, exceptions raised there are wrapped twice.
                ErrorViewerWriter.Write(ex);
                throw new ShareBaseArchiveException(
                    $"Failed to archive ShareBase document from ShareBase folder with corresponding OnBase folder monitor number " +
                    $"{monitorID} for user {_session.User.ID} and session ID {_session.ID} and session SessionID {_session.SessionID}",
                    ex);
            }
        }

        /// <summary>
        /// Archives the provided data as a ShareBase document into OnBase.
        /// </summary>
        /// <param name="shareBaseProfileID">ShareBase site profile ID.</param>
        /// <param name="folderID">ShareBase site folder ID.</param>
        /// <param name="fileName">File name of the document.</param>
        /// <param name="pageData">Document's page data.</param>
        /// <param name="docDate">Document's document date.</param>
        /// <returns>Information about the newly archived document.</returns>
        public IDocument ArchiveShareBaseDocument(long shareBaseProfileID, long folderID,
            string fileName, PageData pageData, DateTime docDate)
        {
            Guard.VerifyArgumentNotZero(shareBaseProfileID, nameof(shareBaseProfileID));
            Guard.VerifyArgumentNotZero(folderID, nameof(folderID));

            long monitorID = GetMonitorID(shareBaseProfileID, folderID);
            // The repository returns 0 when no monitor matches the profile and folder pair, and
            // that value is rejected here before archiving.
            if (monitorID == 0L)
            {
                throw new ShareBaseArchiveException($"Failed to get a valid monitor ID from OnBase for ShareBase Profile ID {shareBaseProfileID} and folderID {folderID}");
            }
            return ArchiveShareBaseDocument(monitorID, fileName, pageData, docDate);
        }

        /// <summary>
        /// Gets the corresponding OnBase monitor number for the specified profile ID and folder ID.
        /// </summary>
        /// <param name="shareBaseProfileID">The ShareBase profile ID</param>
        /// <param name="folderID">The ShareBase folder ID</param>
        /// <returns>
        /// The monitor ID.
        /// If an a monitor cannot be found, return 0.
        /// </returns>
        public long GetMonitorID(long shareBaseProfileID, long folderID)
        {
            return _repository.GetMonitorID(shareBaseProfileID, folderID);
        }

        internal IDocument ArchiveShareBaseDocumentCore(Session session, ShareBaseImportContext context,
            long monitorID, string fileName, PageData pageData, DateTime docDate)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(context, nameof(context));
            Guard.StringIsNotNullOrWhitespace(fileName, nameof(fileName));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));

            _logger.WriteInfo(Microsoft.Extensions.Logging.LogLevel.Information,
                $"Archiving a ShareBase document from ShareBase folder with corresponding OnBase folder monitor number {monitorID} for " +
                $"user {_session.User.ID} and session ID {_session.ID} and session SessionID {_session.SessionID}.");

            try
            {
                // A non-zero ScanQueueID sends the file through a scan queue for capture.
                // Otherwise it is stored directly as a document or a revision.
                if (context.ScanQueueID != 0L)
                {
                    return AddToScanQueue(session, context, fileName, pageData, docDate);
                }

                return StoreAsDocument(session, context, fileName, pageData, docDate);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                throw new ShareBaseArchiveException(
                    $"Failed to archive ShareBase document from ShareBase folder with corresponding OnBase folder monitor number " +
                    $"{monitorID} for user {_session.User.ID} and session ID {_session.ID} and session SessionID {_session.SessionID}",
                    ex);
            }
        }

        private IDocument AddToScanQueue(Session session, ShareBaseImportContext context,
            string fileName, PageData pageData, DateTime docDate)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(context, nameof(context));
            Guard.StringIsNotNullOrWhitespace(fileName, nameof(fileName));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));

            using (_logger.UseMethodNameForTag(nameof(AddToScanQueue)))
            {
                Meldanix.Core.Batch.ScanQueue scanQueue = Meldanix.Core.Batch.ScanQueue.FromID(session.DataSourceName,
                    context.ScanQueueID);
                if (scanQueue == null)
                {
                    throw new Exception($"Could not find scan queue ({context.ScanQueueID}) to add ShareBase document.");
                }

                DocumentType docType = null;
                KeywordRecordList keywordRecordList = null;
                DocumentStatus docStatus = 0;

                // With no document type the file becomes an Incomplete document of type 0, has no
                // keywords, and must be indexed later.
                if (context.DocumentTypeID > 0) // document type id could be 0 if the user does NOT select a document type
                {
                    docType = DocumentType.FromID(session, context.DocumentTypeID);

                    ShareBaseImportKeywordList keywords = _repository.GetIndexKeywordByMonitorID(context.MonitorID);
                    keywordRecordList = CreateKeywordRecordListFromShareBaseImportKeywords(session, keywords, docType);
                }
                else
                {
                    // document type was not specified so default to putting the document into Incomplete index queue
                    // this will allow the capture viewer to be used to set the document type as OnBase requires this value to exist (OnBase DB table)
                    // see: capture.api ScannedDocument.CommitDocument() -> Workflow.WorkflowProviderFactory.GetProvider().InitiateWorkflow(...)
                    docStatus = DocumentStatus.Incomplete;
                    docType = DocumentType.FromID(session.DataSourceName, 0);
                }

                string ext = null;
                FileType fileType = DetermineFileTypeFromExtension(session, fileName, out ext);

                StorageProvider ssp = new StorageProvider(session);
                DocumentStorageProperties docProps = new DocumentStorageProperties();

                docProps.SystemProperties.FileType = fileType;
                docProps.SystemProperties.Extension = ext;

                // only commit the document if there won't be an index queue step in the workflow
                // this so that the document can be manipulated in the index queue screen; which will cause a commit of the document
                docProps.DocumentProperties.CommitDocument = false;
                docProps.BatchProperties.ScanQueue = scanQueue;
                // The batch is created, closed and transitioned in this single store call, so each
                // archived file becomes its own batch.
                docProps.BatchProperties.CreateBatch = true;
                docProps.BatchProperties.CloseBatch = true;
                docProps.BatchProperties.TransitionBatch = true;

                // deposited status if the scan queue in the workflow will NOT initiate the workflow
                if (!docProps.BatchProperties.ScanQueue.InitiateWorkflow) // (i.e. the next step is Index Queue)
                {
                    docProps.StorageOptions |= StorageOptions.DepositedStatus;
                }

                docProps.DocumentProperties.DocumentStatus = docStatus;
                docProps.DocumentProperties.DocumentType = docType;
                docProps.KeywordProperties.KeywordRecords = keywordRecordList;

                return ssp.StoreNewDocument(pageData, docProps);
            }
        }

        /// <summary>
        /// Each import keyword is converted to a keyword of its configured type. The record list is
        /// then padded with blank keywords so it matches the document type's keyword structure.
        /// </summary>
        private static KeywordRecordList CreateKeywordRecordListFromShareBaseImportKeywords(ICommonSession session,
            ShareBaseImportKeywordList importKeywords, Meldanix.IDocumentType documentType)
        {
            KeywordList keywordList = new KeywordList();
            foreach (ShareBaseImportKeyword importKeyword in importKeywords)
            {
                Keyword keyword = KeywordType.CreateKeyword((ISession)session, importKeyword.KeywordNum);

                // The value is set as a normalized string, so stored text is parsed according to
                // the keyword type.
                keyword.SetNormalizedString(importKeyword.Value);
                keywordList.Add(keyword);
            }

            return KeywordRecord.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords((ISession)session,
                (Meldanix.Keywords.IKeywordTypeContainer)documentType, keywordList);
        }

        private IDocument StoreAsDocument(Session session, ShareBaseImportContext importContext,
            string fileName, PageData pageData, DateTime docDate)
        {
            Guard.VerifyArgumentNotNull(importContext, "context");
            Guard.StringIsNotNullOrWhitespace(fileName, nameof(fileName));
            Guard.VerifyArgumentNotNull(pageData, nameof(pageData));

            using (_logger.UseMethodNameForTag(nameof(StoreAsDocument)))
            {
                // Find returns the type matching the context's ID. The result feeds keyword
                // creation and the revision lookup below.
                DocumentType docType = DocumentType.GetDocumentTypes(session).Find(importContext.DocumentTypeID);
                bool addToWorkflow = importContext.AddToWorkflow;
                bool saveAsRevision = importContext.SaveAsRevision;

                ShareBaseImportKeywordList keywords = _repository.GetIndexKeywordByMonitorID(importContext.MonitorID);
                KeywordRecordList krList = CreateKeywordRecordListFromShareBaseImportKeywords(session, keywords, docType);

                Document docToUpdate = null;
                // Only when saving as a revision does a lookup for an existing document run. If
                // none is found, the code falls through to storing a new document.
                if (saveAsRevision)
                {
                    docToUpdate = FindExistingDocumentOrDefault(session, docType, krList);
                }

                // The PageDataList is disposed when the block ends, after the store call has
                // consumed the pages.
                using (PageDataList pdList = new PageDataList(pageData))
                {
                    StorageProvider ssp = new StorageProvider(session);
                    string ext = null;
                    FileType fileType = DetermineFileTypeFromExtension(session, fileName, out ext);
                    DocumentStorageProperties docProps = new DocumentStorageProperties();

                    docProps.SystemProperties.FileType = fileType;
                    docProps.KeywordProperties.KeywordRecords = krList;

                    Document storedDoc = null;
                    // A revision reuses the existing document's type, date and name, so only the
                    // file type and keywords are set on this path.
                    if (saveAsRevision && docToUpdate != null)
                    {
                        docProps.DocumentProperties.Document = docToUpdate;
                        storedDoc = ssp.StoreRevision(pdList, docProps).Document;
                    }
                    else
                    {
                        docProps.DocumentProperties.DocumentType = docType;
                        docProps.SystemProperties.DocumentDate = docDate;
                        docProps.SystemProperties.FilePaths.Add(fileName);
                        docProps.SystemProperties.Extension = ext;

                        if (!addToWorkflow)
                        {
                            // Assigned, not OR-ed. This replaces any default storage options with
                            // the deposited status when the workflow is skipped.
                            docProps.StorageOptions = StorageOptions.DepositedStatus;
                        }

                        storedDoc = ssp.StoreNewDocument(pdList, docProps);
                    }

                    return storedDoc;
                }
            }
        }

        /// <summary>
        /// Matches only on keyword types marked for unique-document checks and takes the first hit.
        /// It returns null when nothing matches and throws if the match is checked out.
        /// </summary>
        internal static Document FindExistingDocumentOrDefault(Session session, DocumentType docType, KeywordRecordList keywordRecordList)
        {
            DocumentQuery query = new DocumentQuery(session);
            // The results are disposed at the end of the using block.
            query.ConsumeQuery = false;
            query.IgnoreSecurityKeywords = true; // we don't have the prefetch keyword on the DocumentType object, so we can't leverage ForCheck() cases.
            query.AddDocumentType(docType);

            KeywordTypeList keywordTypeList = new KeywordTypeList();
            foreach (KeywordType kt in docType.KeywordTypes)
            {
                if (kt.ForUniqueDocumentCheck(docType))
                {
                    keywordTypeList.Add(kt);
                }
            }

            query.AddKeywordRecordListToDocumentQueryWithFilter(keywordRecordList, keywordTypeList);

            using (DocumentResults dRes = query.Execute())
            {
                // When several documents match, the first result is the one revised. The result
                // order is the query's own.
                Document doc = dRes.FirstOrDefault<Document>();
                if (doc != null)
                {
                    // locked?
                    if (CheckOutItemStandard.IsDocumentCheckedOut(session, doc.ID) || CheckOutItemPersistent.IsDocumentCheckedOut(session, doc.ID))
                    {
                        throw new Exception("Cannot archive the ShareBase document....the document is locked");
                    }
                }

                return doc;
            }
        }

        internal static FileType DetermineFileTypeFromExtension(Session session, string fileName, out string ext)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(session, null);

            // Path.GetExtension returns the last dot segment, so "a.tar.gz" yields ".gz". Without
            // a dot the result is empty, and this is rejected below.
            ext = Path.GetExtension(fileName);

            if (StringUtils.IsNullOrEmpty(ext))
            {
                throw new Exception($"The supplied file name for the ShareBase document getting archived does not have an extension.");
            }

            // Removes every dot, not just the leading one. For example, ".pdf" becomes "pdf",
            // which is the form used as the map key.
            ext = ext.Replace(".", "");

            Dictionary<string, ExtensionToFileTypeMimeType> extMap =
                ExtensionToFileTypeMimeTypeMap.GetExtensionToFileTypeMimeTypeMap(session.DataSourceName);
            ExtensionToFileTypeMimeType etft;
            // An extension with no mapped file type is a hard failure rather than a fallback to a
            // default type.
            if (!extMap.TryGetValue(ext, out etft))
            {
                throw new Exception($"Could not find a file type for extension '{ext}'");
            }

            return FileType.GetFileTypesForSystem(session.DataSourceName).Find(etft.FileTypeID);
        }

        /// <summary>
        /// Gets page data for the given rendition.
        /// </summary>
        /// <param name="rendition">The rendition to get the page data for.</param>
        /// <returns>The page data for the given rendition.  </returns>
        /// <remarks>
        /// This is necessary because we cannot leverage our Core functionality for getting pages.
        /// In ShareBase service we do NOT have a UI session. So, we need to get the page data ourselves for archiving purposes.
        /// </remarks>
        public PageData GetPageData(Rendition rendition)
        {
            DocumentProperties.QueryFlags flags = DocumentProperties.QueryFlags.ExcludeTextLocale
                                                  | DocumentProperties.QueryFlags.ExcludeFormFields;
            DocumentProperties docProps = DocumentProperties.GetDocumentProperties(_session, rendition, flags);

            // Image and annotated-text files request annotated image content only when the
            // document has an overlay. Print stream files always request it. All other types get
            // None.
            ContentType contentType = ComputeContentType(rendition.FileType, docProps.DisplayInfo.Overlay);

            var dProperties = new GetDocumentProperties
            {
                OverlaySettings = OverlaySetting.Annotated,
            };

            DocumentDataProvider ddp = new DocumentDataProvider(_session);
            return ddp.GetDocument(rendition, contentType, dProperties);
        }

        /// <summary>
        /// Compute content type.
        /// </summary>
        /// <param name="fileType">File type. </param>
        /// <param name="documentHasOverlay">True, if the documentHasOverlay. </param>
        /// <returns>Requested content type. </returns>
        internal static ContentType ComputeContentType(FileType fileType, bool documentHasOverlay)
        {
            // None is the default result, so types outside these cases are requested in their
            // native content form.
            ContentType requestedContentType = ContentType.None;
            if (fileType.DisplayType == Meldanix.DisplayType.Image
                || fileType.DisplayType == Meldanix.DisplayType.AnnotatedText)
            {
                // set content type
                if (documentHasOverlay)
                {
                    requestedContentType = ContentType.AnnotatedImage;
                }
            }
            else if (fileType.IsPrintStreamFileType)
            {
                requestedContentType = ContentType.AnnotatedImage;
            }

            return requestedContentType;
        }

        /// <summary>
        /// Gets a ShareBase profile by name.
        /// </summary>
        /// <param name="name">ShareBase profile name.</param>
        /// <returns>
        /// ShareBase profile.
        /// </returns>
        public ShareBaseProfile GetShareBaseProfileByName(string name)
        {
            return _repository.GetProfileByName(name);
        }
    }
}
