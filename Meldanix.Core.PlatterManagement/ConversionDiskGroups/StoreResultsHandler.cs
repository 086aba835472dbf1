/*
 * Writes a finished conversion result back into the repository for one queued document.
 * StoreResults checks the primary result and resets the document's failure status, then takes one
 * of two paths: when only files are needed it swaps the temp files behind existing pages;
 * otherwise it rebuilds revisions and renditions, creates any auxiliary documents and finally
 * drops the document from the queue and failure tracking. Each revision, rendition or new document
 * is built the same way: the file type is resolved by number, the rendition's files become a
 * PageDataList, and the document adapter stores it.
 */
using Meldanix.ConversionFrameworkPluginInterface;
using Meldanix.ThirdPartyConversionFramework.Common;
using Meldanix.ThirdPartyConversionFramework.Common.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    internal class StoreResultsHandler : IStoreResultsHandler
    {
        private IStoreResultsDataAccess _dataAccess;
        private IF3FailureHandler _failureHandler;
        private DocumentTypeProvider _documentTypeProvider;
        private FileTypeProvider _fileTypeProvider;
        private TemporaryCacheWrapper _temporaryCacheWrapper;
        private F3HistoryLogWriter _historyLogWriter;
        
        internal StoreResultsHandler(IStoreResultsDataAccess storeResultsDataAccess, IF3FailureHandler failureHandler, DocumentTypeProvider documentTypeProvider,
                                    FileTypeProvider fileTypeProvider, TemporaryCacheWrapper temporaryCacheWrapper, F3HistoryLogWriter historyLogWriter)
        {
            _dataAccess = storeResultsDataAccess;
            _failureHandler = failureHandler;
            _documentTypeProvider = documentTypeProvider;
            _fileTypeProvider = fileTypeProvider;
            _temporaryCacheWrapper = temporaryCacheWrapper;
            _historyLogWriter = historyLogWriter;
        }

        /// <summary>
        /// Exceptions thrown here propagate, and because queue and failure cleanup are the last
        /// steps, a failed store leaves the document queued.
        /// </summary>
        public virtual void StoreResults(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsConversionDocumentAdapter conversionDocumentAdapter, ITPCFLogger logger, IResultDocument primaryDocument, IReadOnlyList<IAuxDocument> auxDocuments)
        {
            // Checked first, so an empty result is rejected before the failure status or any
            // stored data is touched.
            if (!primaryDocument.Revisions.Any())
            {
                throw new FrameworkException($"Conversion result for document {conversionDocumentAdapter.DocumentId} does not specify any revisions.");
            }

            // Runs on both paths, including the files-only path that returns right after.
            _failureHandler.UpdateStoredResultsFailureStatus(new DocumentTrackingInfo(diskgroup.ID, conversionDocumentAdapter.DocumentId));

            if (conversionDocumentAdapter.OnlyNeedsFiles)
            {
                UpdateTempFiles(diskgroup, conversionDocumentAdapter, logger, primaryDocument, auxDocuments);
                return;
            }

            // Existing (revision, file type) pairs go into a set, and the whole result is rejected
            // if it would add pages to any of them; e.g. with (1, 2) stored, revision 1 with file
            // type 2 throws while file type 3 passes. This runs before the deletes and reset
            // below, so a conflict leaves the document as it was.
            HashSet<(long RevisionId, long FileTypeNum)> renditions = _dataAccess.GetDistinctRevisionRenditionPairsForDocument(conversionDocumentAdapter.DocumentId).ToHashSet();
            foreach (var revision in primaryDocument.Revisions)
            {
                foreach (var rendition in revision.Renditions)
                {
                    if (renditions.Contains((revision.RevisionID, rendition.FileTypeNum)))
                    {
                        throw new FrameworkException($"Conversion result for document {conversionDocumentAdapter.DocumentId} specifies pages for a rendition that already exists in the database (rendition: {rendition.FileTypeNum}, revision: {revision.RevisionID}).");
                    }
                }
            }

            // The document's RevNote table entries are deleted and the document is reset before
            // any rendition is written.
            _dataAccess.DeleteRevNoteTableEntries(conversionDocumentAdapter.DocumentId);
            conversionDocumentAdapter.ResetDocumentForConversion();

            var documentAdapter = conversionDocumentAdapter.AsDocumentAdapter();
            // Cleared by the first rendition belonging to an existing revision, so
            // RecreateFirstRevisionForConversion runs once, with that rendition's file type; that
            // same rendition then also goes through CreateNewRendition.
            bool firstRendition = true;
            foreach (var revision in primaryDocument.Revisions)
            {
                if (!revision.Renditions.Any())
                {
                    throw new FrameworkException($"Conversion result for revision {revision.RevisionID} of document {conversionDocumentAdapter.DocumentId} does not specify any renditions.");
                }

                foreach (var rendition in revision.Renditions)
                {
                    if (!rendition.Files.Any())
                    {
                        throw new FrameworkException($"Conversion result for rendition {rendition.FileTypeNum} of revision {revision.RevisionID} of document {conversionDocumentAdapter.DocumentId} does not specify any files.");
                    }
                    // A revision ID above MaximumRevisionId is new: each of its renditions goes to
                    // CreateNewRevision and firstRendition is left as it was. Example: with
                    // MaximumRevisionId 2, results for revisions 1 and 3 recreate revision 1 from
                    // its first rendition and send revision 3's renditions to CreateNewRevision.
                    if (revision.RevisionID > documentAdapter.MaximumRevisionId)
                    {
                        CreateNewRevision(diskgroup, documentAdapter, rendition, logger);
                        continue;
                    }
                    if (firstRendition)
                    {
                        conversionDocumentAdapter.RecreateFirstRevisionForConversion(rendition.FileTypeNum);
                        firstRendition = false;
                    }
                    CreateNewRendition(diskgroup, documentAdapter, rendition, logger);
                }
            }

            // Auxiliary documents are numbered from 1 in list order; this is the index stored in
            // the relation entry and the one UpdateTempFiles passes to GetAuxiliaryDocument.
            if (auxDocuments != null && auxDocuments.Any())
            {
                int index = 1;
                foreach (IAuxDocument doc in auxDocuments)
                {
                    // CreateAuxiliaryDocument catches its own exceptions, so one failing auxiliary
                    // document stops neither the others nor the cleanup below.
                    CreateAuxiliaryDocument(diskgroup, conversionDocumentAdapter, doc, index, logger);
                    index++;
                }
            }
            // Reached only when nothing above threw; the document then leaves the queue and its
            // failure record is removed.
            _dataAccess.RemoveDocumentFromQueue(conversionDocumentAdapter.DocumentId);
            _dataAccess.RemoveFailureInfoForItemnum(conversionDocumentAdapter.DocumentId);
        }

        /// <summary>
        /// Files-only path: for the primary document and each auxiliary document that still exists
        /// and can be locked, points existing pages at newly cached files. A missing document or a
        /// failed TryLock is only logged, and Unlock runs in a finally so a throw during the update
        /// still releases the lock. Nothing here removes the document from the queue.
        /// </summary>
        private void UpdateTempFiles(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsConversionDocumentAdapter conversionDocumentAdapter, ITPCFLogger logger, IResultDocument primaryDocData, IReadOnlyList<IAuxDocument> auxDocDatas)
        {
            logger.LogInformation($"Updating temp files for document {conversionDocumentAdapter.DocumentId}.");

            if (conversionDocumentAdapter.DocumentExists)
            {
                IStoreResultsDocumentAdapter docAdapter = conversionDocumentAdapter.AsDocumentAdapter();
                if (docAdapter.TryLock())
                {
                    try
                    {
                        UpdateDocumentTempFiles(diskgroup, docAdapter, primaryDocData, logger);
                    }
                    finally
                    {
                        docAdapter.Unlock();
                    }
                }
                else
                {
                    logger.LogWarning($"Unable to lock primary document {conversionDocumentAdapter.DocumentId}.");
                }
            }
            else
            {
                logger.LogInformation($"Primary document {conversionDocumentAdapter.DocumentId} no longer exists.");
            }

            if (auxDocDatas != null)
            {
                int index = 1;
                // index advances for missing and unlockable documents too, keeping it equal to the
                // 1-based position in auxDocDatas.
                foreach (IAuxDocument auxDocData in auxDocDatas)
                {
                    logger.LogInformation($"Updating temp files for auxiliary document #{index}.");
                    IStoreResultsDocumentAdapter auxDocAdapter = conversionDocumentAdapter.GetAuxiliaryDocument(index);
                    if (auxDocAdapter != null)
                    {
                        logger.LogInformation($"Auxiliary document #{index} is {auxDocAdapter.DocumentId}.");
                        if (auxDocAdapter.TryLock())
                        {
                            try
                            {
                                UpdateDocumentTempFiles(diskgroup, auxDocAdapter, auxDocData, logger);
                            }
                            finally
                            {
                                auxDocAdapter.Unlock();
                            }
                        }
                        else
                        {
                            logger.LogWarning($"Unable to lock auxiliary document {auxDocAdapter.DocumentId}.");
                        }
                    }
                    else
                    {
                        logger.LogInformation($"Auxiliary document #{index} (under {conversionDocumentAdapter.DocumentId}) no longer exists.");
                    }
                    index++;
                }
            }
        }
        
        /// <summary>
        /// Validates the result as StoreResults does, then for each rendition fetches its distinct
        /// (diskgroup ID, relative path) pairs in page order and gives each path the temp file name
        /// of a newly cached copy of the matching result file.
        /// </summary>
        private void UpdateDocumentTempFiles(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsDocumentAdapter documentAdapter, IResultDocument resultDocument, ITPCFLogger logger)
        {
            if (!resultDocument.Revisions.Any())
            {
                throw new FrameworkException($"Conversion result for document {documentAdapter.DocumentId} does not specify any revisions.");
            }

            foreach (var revision in resultDocument.Revisions)
            {
                if (!revision.Renditions.Any())
                {
                    throw new FrameworkException($"Conversion result for revision {revision.RevisionID} of document {documentAdapter.DocumentId} does not specify any renditions.");
                }

                foreach (var rendition in revision.Renditions)
                {
                    if (!rendition.Files.Any())
                    {
                        throw new FrameworkException($"Conversion result for rendition {rendition.FileTypeNum} of revision {revision.RevisionID} of document {documentAdapter.DocumentId} does not specify any files.");
                    }

                    var distinctRelativePaths = documentAdapter.GetDistinctRelativePathsForRenditionInPageOrder(revision.RevisionID, rendition.FileTypeNum);

                    // Resulting files are put in the same directory as the original
                    //  so we just need to update for the diskgroup the document is on
                    if (distinctRelativePaths[0].Item1 == diskgroup.ID)
                    {
                        // Files are matched to paths by position, so the counts must agree; e.g.
                        // three stored paths and two result files throw.
                        if (distinctRelativePaths.Count != rendition.Files.Count)
                        {
                            throw new FrameworkException($"Distinct file count {distinctRelativePaths.Count} no longer matches conversion result file count {rendition.Files.Count} for Rendition {rendition.FileTypeNum} of Revision {revision.RevisionID} of Document {documentAdapter.DocumentId}");
                        }

                        int index = 0;
                        foreach (var itemDataPge in distinctRelativePaths)
                        {
                            // The stream stays open through the cache copy and the database update
                            // for this page, then is disposed.
                            using (Stream fileStream = rendition.Files[index].OpenForReading())
                            {
                                TemporaryCacheItem newTempItem = _temporaryCacheWrapper.AddFileToCache(fileStream, $"Conversion Document {documentAdapter.DocumentId}", diskgroup.CacheNum);
                                if (newTempItem == null)
                                {
                                    throw new FrameworkException($"Unable to add file to Temporary File Cache {diskgroup.CacheNum}");
                                }

                                // The new name is the cache item's ID with the stored path's
                                // extension: ID 4711 and "a/0001.tif" give "4711.tif".
                                string newFileName = Path.ChangeExtension(newTempItem.ID.ToString(), Path.GetExtension(itemDataPge.Item2));
                                _dataAccess.UpdateItemDataPageTempFileName(documentAdapter.DocumentId, revision.RevisionID, rendition.FileTypeNum, itemDataPge.Item1, itemDataPge.Item2, newFileName);
                            }
                            index++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one auxiliary document from its result and links it to the parent; a
        /// DocumentTypeID of -1 inherits the parent's type. The first rendition creates the
        /// document, the first rendition of each later revision creates a revision, and every other
        /// rendition adds a rendition: revisions [r1, r2] and [r3, r4] give document, rendition,
        /// revision, rendition. Any exception is written to the parent's history log and logged,
        /// not rethrown.
        /// </summary>
        public void CreateAuxiliaryDocument(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsConversionDocumentAdapter conversionDocumentAdapter, IAuxDocument newDocInfo, int newDocIndex, ITPCFLogger logger)
        {
            try
            {
                long docTypeId;
                if (newDocInfo.DocumentTypeID == -1)
                {
                    docTypeId = conversionDocumentAdapter.DocumentTypeId;
                }
                else
                {
                    docTypeId = newDocInfo.DocumentTypeID;
                }
                DocumentType docType = _documentTypeProvider.GetDocumentTypeById(docTypeId);
                if (docType == null)
                {
                    throw new FrameworkException($"Document Type number {docTypeId} is not valid for auxiliary document.");
                }

                if (!newDocInfo.Revisions.Any())
                {
                    throw new FrameworkException("No revisions specified for auxiliary document.");
                }

                IStoreResultsDocumentAdapter auxDocAdapter = null;
                bool firstRendition = true;
                foreach (var revision in newDocInfo.Revisions)
                {
                    // If the first revision has no renditions, firstRendition stays true and the
                    // next revision's first rendition creates the document instead.
                    bool needToCreateRevision = !firstRendition;
                    foreach (var rendition in revision.Renditions)
                    {
                        if (firstRendition)
                        {
                            auxDocAdapter = CreateNewDocument(diskgroup, conversionDocumentAdapter, docType, newDocInfo, rendition, newDocIndex, logger);
                            firstRendition = false;
                        }
                        else if (needToCreateRevision)
                        {
                            CreateNewRevision(diskgroup, auxDocAdapter, rendition, logger);
                            needToCreateRevision = false;
                        }
                        else
                        {
                            CreateNewRendition(diskgroup, auxDocAdapter, rendition, logger);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                _historyLogWriter.WriteHistoryLogEntry_Error(diskgroup.ID, conversionDocumentAdapter.DocumentId, e.Message);
                logger.LogError("Error while creating auxiliary document " + e.Message);
            }
        }

        /// <summary>
        /// Creates the auxiliary document from the first rendition with the keyword-copy choice,
        /// keywords and notes, then records the parent-to-child relation under newDocIndex. The
        /// page data is disposed when this method returns, after both calls.
        /// </summary>
        private IStoreResultsDocumentAdapter CreateNewDocument(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsConversionDocumentAdapter conversionDocumentAdapter, DocumentType docType, IAuxDocument newDocInfo, IResultRendition firstRendition, int newDocIndex, ITPCFLogger logger)
        {
            Meldanix.IFileType fileType = GetFileTypeObject(firstRendition.FileTypeNum);
            using PageDataList pageDataList = CreatePageDataListForRendition(firstRendition, fileType);
            IStoreResultsDocumentAdapter newDocAdapter = conversionDocumentAdapter.CreateAuxiliaryDocument(diskgroup, fileType, docType, pageDataList,
                                                        newDocInfo.CopyKeywordsFromParentDocument, newDocInfo.Keywords, firstRendition.NewNotes);
            
            _dataAccess.InsertDocRelationEntry(conversionDocumentAdapter.DocumentId, newDocAdapter.DocumentId, newDocIndex);
            return newDocAdapter;
        }

        /// <summary>
        /// Resolves the file type, builds page data from the rendition's files and adds them as a
        /// new revision; the using declaration disposes the page data when the method returns.
        /// </summary>
        private void CreateNewRevision(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsDocumentAdapter documentAdapter, IResultRendition rendition, ITPCFLogger logger)
        {
            Meldanix.IFileType fileType = GetFileTypeObject(rendition.FileTypeNum);
            using PageDataList pageDataList = CreatePageDataListForRendition(rendition, fileType);
            documentAdapter.CreateNewRevision(diskgroup, fileType, pageDataList, rendition.NewNotes);
        }

        /// <summary>
        /// Same steps as CreateNewRevision, but the adapter's CreateNewRendition stores the pages.
        /// </summary>
        private void CreateNewRendition(Meldanix.PlatterManagement.DataObjects.Diskgroup diskgroup, IStoreResultsDocumentAdapter documentAdapter, IResultRendition rendition, ITPCFLogger logger)
        {
            Meldanix.IFileType fileType = GetFileTypeObject(rendition.FileTypeNum);
            using PageDataList pageDataList = CreatePageDataListForRendition(rendition, fileType);
            documentAdapter.CreateNewRendition(diskgroup, fileType, pageDataList, rendition.NewNotes);
        }

        /// <summary>
        /// Opens one read stream per file in the order of rendition.Files, which sets the page
        /// order; callers dispose the returned list.
        /// </summary>
        private PageDataList CreatePageDataListForRendition(IResultRendition rendition, Meldanix.IFileType fileType)
        {
            PageDataList pageDataList = new PageDataList();
            foreach (IContent file in rendition.Files)
            {
                PageData pageData = new PageData(file.OpenForReading(), GetExtension(file, fileType));
                pageDataList.Add(pageData);
            }
            return pageDataList;
        }

        /// <summary>
        /// An unknown file type number throws instead of returning null.
        /// </summary>
        private Meldanix.IFileType GetFileTypeObject(long fileTypeId)
        {
            Meldanix.IFileType fileType = _fileTypeProvider.GetFileTypeById(fileTypeId);
            if (fileType == null)
            {
                throw new FrameworkException($"File Type number {fileTypeId} is not valid.");
            }
            return fileType;
        }
        
        /// <summary>
        /// A non-empty extension on the content wins; otherwise the file type's default extension
        /// is used.
        /// </summary>
        private string GetExtension(IContent content, Meldanix.IFileType fileType)
        {
            if (content.FileExtension.IsNotNullOrEmpty())
            {
                return content.FileExtension;
            }
            return fileType.Extension;
        }
    }
}
