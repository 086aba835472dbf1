using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using static Meldanix.EnumerableUtils;
using static Meldanix.CollectionUtils;
using Meldanix.Core.DataCapture;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// A class that processes documents after users have scanned them.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class executes document row splitting when scanning document
    /// type keywords into batchscans, as well as document row splitting when
    /// using document classification. Users scan a document type keyword barcode
    /// to create a batch of documents that follow, and the DocPrepWorker
    /// splits these documents into separate rows after the user has scanned
    /// pages. This class is shared by both Meldanix.Scanning.OnBase.DocPrepApp
    /// and Meldanix.Scanning.OnBase.ClassificationWorker, so be careful when making
    /// any changes to this class.
    /// </para>
    /// <para>
    /// NOTE: If you add any instance members to this class then please update
    /// the IspipelineContext of the DocPreparation class to ensure that those
    /// instance members are available to the plugins.
    /// </para>
    /// </remarks>
    public class DocPrepWorker : IDisposable
    {
        #region Data Members

        private DocPrepWorkerPayload _currentPayload;
        private Session _session;
        private Dictionary<long, List<String>> _currentSubTypes;
        private bool disposedValue;
        private DocumentList _newDocuments = new DocumentList();
        private Dictionary<long,long> _newDocumentEvaluatorTargets = new Dictionary<long, long>();
        private Dictionary<long, long> _newDocumentEvaluatorStatuses = new Dictionary<long, long>();
        private List<long> _documentsToRemove = new List<long>();
        private HashSet<long> _rescanDocuments = new HashSet<long>();

        #endregion Data Members

        #region Public Properties

        public bool TransitionOnComplete { get; set; } = true;

        #endregion

        #region Constructor

        /// <summary>
        /// Accepts an open <see cref="Session"/> to use and a
        /// <see cref="DocPrepWorkerPayload"/> of information to use
        /// in order to run Document Preparation code on documents 
        /// inside the given batch.
        /// </summary>
        /// <param name="transitionBatch">
        /// Indicates whether or not to attempt to transition the batch
        /// at the end of the Document Prep execution. This value is
        /// only false currently when executing Document Prep from the
        /// Production Imaging client, where the batch should be left
        /// unlocked at the end of the process.
        /// </param>
        /// <param name="docPrepPayload">
        /// Payload of information to use while executing Document
        /// Prep code.
        /// </param>
        public DocPrepWorker(Session originalSession, bool transitionBatch, DocPrepWorkerPayload docPrepPayload)
        {
            // The worker uses its own background session, and the batch is rebound to it so that
            // all later calls run under that session.
            _session = BackgroundSession.Connect(originalSession);
            docPrepPayload.Batch.Session = _session;
            docPrepPayload.CoreDocuments = new DocumentList();

            foreach (Document doc in docPrepPayload.Batch.Documents)
            {
                docPrepPayload.CoreDocuments.Add(doc);
            }

            TransitionOnComplete = transitionBatch;

            // If bachDocSet is locked, unlock it for doc splitting
            LockableItem lockedItem;

            // A lock held through the original session is released first, because the set has to
            // be relocked under the background session.
            if (docPrepPayload.BatchDocumentSet.IsLocked(_session, out lockedItem))
            {
                if (!docPrepPayload.BatchDocumentSet.TryUnlock(originalSession))
                {
                    throw new UnableToObtainLockException();
                }
            }

            if (docPrepPayload.BatchDocumentSet.TryLock(_session, out lockedItem))
            {
                _currentPayload = docPrepPayload;
            }
            else
            {
                throw new UnableToObtainLockException();
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Performs Document Preparation on the currentPayload batch.
        /// </summary>
        public void ProcessBatch()
        {
            // Sub-statuses record progress: BeginDocPrep here, then EndDocPrep or DocPrepFailed at
            // the end.
            Batch.Routing.BatchDocumentSet.UpdateSubStatuses(_session, BatchDocumentSubStatus.BeginDocPrep, _currentPayload.CoreDocuments.GetIDs());

            try
            {
                // Without an "actions" property nothing is restructured, and the batch goes
                // straight to the transition step.
                if (_currentPayload.Results.ContainsProperty("actions"))
                {
                    SetDocPrepDocumentsAndSubTypes(_currentPayload.Results);
                    FinishProcessing();
                }

                if (TransitionOnComplete)
                {
                    if (_currentPayload.BatchDocumentSet != null)
                    {
                        Batch.Routing.DocumentRouter.RouteDocumentSet(_session, _currentPayload.BatchDocumentSet, false, true);
                    }
                    else
                    {
                        _currentPayload.Batch.Close(true, false);
                    }

                    ClassifierDataAccess data = new ClassifierDataAccess(_session);
                    // Classification verification state is only deleted when the batch is
                    // transitioned. It is kept when the batch is left unlocked for the client.
                    data.DeleteClassificationVerificationState(_currentPayload.CurrentState);
                }
                else
                {
                    List<Int64> docIds = _currentPayload.CoreDocuments.GetIDs().ToList();
                    docIds.RemoveRange(_documentsToRemove);
                    // The surviving IDs are the originals minus the ones queued for removal, plus
                    // the newly created documents.
                    docIds.AddRange(_newDocuments.GetIDs());
                     
                    if (docIds.Count() > 0)
                    {
                        Batch.Routing.BatchDocumentSet.UpdateSubStatuses(
                            _session,
                            BatchDocumentSubStatus.EndDocPrep,
                            docIds);
                    }
                     
                    _currentPayload.Batch.Close(false, false);
                }
            }
            catch (Exception exception)
            {
                // On failure, documents created during this run are deleted, so the batch keeps
                // only its original documents.
                DeleteDocuments(_newDocuments.Select(nd => nd.ID));

                Batch.Routing.BatchDocumentSet.UpdateSubStatuses(
                    _session, 
                    BatchDocumentSubStatus.DocPrepFailed, 
                    _currentPayload.CoreDocuments.GetIDs());

                // We can't transition the batch since it failed, so prevent transitioning
                // batches in the finally block.
                TransitionOnComplete = false;

                DiagnosticsLogger.WriteError(exception);
            }
            finally
            {
                LockableItem lockedItem;

                // Both the document-set lock and the batch lock are released whether processing
                // succeeded or failed.
                if (_currentPayload.BatchDocumentSet.IsLocked(_session, out lockedItem))
                {
                    _currentPayload.BatchDocumentSet.TryUnlock(_session);
                }

                if (_currentPayload.Batch.IsLocked(LockType.Mine, out lockedItem))
                {
                    _currentPayload.Batch.TryUnlock(LockType.Mine);
                }

                _currentPayload.Batch.PurgeIfEmpty(false);
                // The payload is cleared, so ProcessBatch can run only once per worker.
                _currentPayload = null;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Sets document and subtype information based on the given results data.
        /// </summary>
        /// <param name="results">Results element which contains document and subtype data.</param>
        private void SetDocPrepDocumentsAndSubTypes(Element results)
        {
            ElementList actions = results["actions"] as ElementList;

            long savedBatchDocId = 0;
            int savedPageNumber = 0;

            if (results.ContainsProperty("savedBatchPosition"))
            {
                Element savedBatchPosition = results["savedBatchPosition"] as Element;

                if (savedBatchPosition.ContainsProperty("docId"))
                {
                    // When parsing fails the value stays 0, which matches no document ID or page
                    // number.
                    long.TryParse(savedBatchPosition["docId"].ToString(), out savedBatchDocId);
                }

                if (savedBatchPosition.ContainsProperty("pageNumber"))
                {
                    int.TryParse(savedBatchPosition["pageNumber"].ToString(), out savedPageNumber);
                }
            }

            foreach (Element documentElement in actions)
            {
                bool isDirty = false;
                int docPosition = 0;

                // Get the position from the first page
                if (documentElement.ContainsProperty("pages"))
                {
                    ElementList pages = documentElement["pages"] as ElementList;
                    if (pages != null && pages.Count > 0)
                    {
                        Element firstPageElement = pages[0] as Element;
                        if (firstPageElement.ContainsProperty("currentDocPosition"))
                        {
                            int.TryParse(firstPageElement["currentDocPosition"].ToString(), out docPosition);
                            // currentDocPosition arrives one-based and is stored zero-based as the
                            // sequence number. For example, 3 becomes 2.
                            docPosition -= 1;
                        }
                    }
                }

                // A document element without a parseable isDirty flag is skipped entirely: it is
                // neither updated nor re-created.
                if (documentElement.ContainsProperty("isDirty") &&
                    bool.TryParse(documentElement["isDirty"].ToString(), out isDirty))
                {
                    DocumentType newDocumentType = SetDocumentTypeFromElement(documentElement);

                    if (!isDirty)
                    {
                        UpdateDocumentNotDirty(documentElement, newDocumentType, docPosition);
                    }
                    else
                    {
                        int pageCount = 0;
                        if (documentElement.ContainsProperty("pageCount") &&
                            int.TryParse(documentElement["pageCount"].ToString(), out pageCount) &&
                            pageCount > 0)
                        {
                            //handle document creation
                            var oldSaveBatchPosition = new Tuple<long, int>(savedBatchDocId, savedPageNumber);
                            Tuple<long, int> isTheSavedPostionMatched = null;
                            Document newDocument = CreateDocPrepDocument(documentElement, newDocumentType, docPosition, oldSaveBatchPosition, ref isTheSavedPostionMatched);
                            // Tuple's != operator compares references. A match always comes back
                            // as a new instance, so any match rewrites the saved batch position to
                            // the new document ID and its page number inside that document.
                            if ((isTheSavedPostionMatched != null) && (oldSaveBatchPosition != isTheSavedPostionMatched))
                            {
                                if (results.ContainsProperty("savedBatchPosition"))
                                {
                                    var savedBatchPosition = results["savedBatchPosition"] as Element;
                                    savedBatchPosition["docId"] = isTheSavedPostionMatched.Item1;
                                    savedBatchPosition["pageNumber"] = isTheSavedPostionMatched.Item2;
                                }
                            }

                            // The result is null when no page survives, meaning all pages were
                            // deleted or none could be resolved. No document is added in that
                            // case.
                            if (newDocument != null)
                            {
                                _newDocuments.Add(newDocument);
                            }

                        }
                        else
                        {
                            // The exception propagates to ProcessBatch, which deletes any
                            // documents already created and marks the batch DocPrepFailed.
                            throw new Exception("Document has no page count or zero pages.");
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Updates an already exisiting document's metadata and page rescan info
        /// based on the given document element.
        /// </summary>
        /// <param name="documentElement">Document element which contains document and subtype data.</param>
        /// <param name="newDocType">New document type.</param>
        /// <param name="docPosition">The position number of the document in the batch.</param>
        private void UpdateDocumentNotDirty(Element documentElement, DocumentType newDocType, int docPosition)
        {
            if (documentElement.ContainsProperty("pages") && documentElement["pages"] is ElementList)
            {
                ElementList pages = documentElement["pages"] as ElementList;
                if (pages != null && pages.Count > 0)
                {
                    Element firstPageElement = pages[0] as Element;
                    if (firstPageElement.ContainsProperty("origDocID"))
                    {
                        long docID = -1;

                        if (long.TryParse(firstPageElement["origDocID"].ToString(), out docID))
                        {
                            Document doc = _currentPayload.CoreDocuments.Find(docID);

                            if (doc is null)
                            {
                                return;
                            }

                            // An ID of 0 is the unindexed type, so an unchanged or unindexed
                            // target still goes through the retype branch only when it differs
                            // from the current type.
                            if (newDocType.ID >= 0 && newDocType.ID != doc.DocumentTypeID)
                            {
                                // The existing keyword records are captured before the type change
                                // and applied again afterwards.
                                KeywordRecordList oldKeywordSet = doc.KeywordRecords;
                                doc.SetDocumentType(newDocType, true);
                                doc.ApplyKeywordRecords(oldKeywordSet);

                                KeywordRecord standAloneKeywordRecord = 
                                    GetStandAloneKeywordRecord(doc.KeywordRecords);

                                if ((_currentPayload.StatusStep?.Action == BatchDocumentAction.Classification) && 
                                    (standAloneKeywordRecord is not null))
                                {
                                    RemoveSubTypeKeywords(standAloneKeywordRecord);
                                    ClassificationHelper.TryAddClassificationTrainingData(
                                        _session.DataSourceName,
                                        doc.DocumentTypeID,
                                        newDocType.ID,
                                        _currentPayload.ScanQueueID,
                                        _currentPayload.BatchID,
                                        docID,
                                        1,
                                        -1,
                                        _session.UserID);
                                }
                            }

                            BuildDocumentKeywords(documentElement, doc.DocumentType, doc.KeywordRecords);

                            doc.StoreKeywords();
                            doc.Save();

                            // set the rescan marks from the webmetadata activity.
                            List<int> newNumRescanPages = getPages(documentElement, "rescans");
                            DocumentPageList docPages = doc.DefaultRenditionOfLatestRevision.Pages;

                            for (int j = 1; j <= pages.Count; j++)
                            {
                                // The rescans list holds one-based page numbers. A page is only
                                // written when its flag differs, which skips unneeded updates.
                                bool webMetadataRescan = newNumRescanPages.Contains(j); // 'j' here is one-based.
                                bool pageNeedsRescan = docPages[j - 1].NeedsRescan; // '-1' because docPages is zero-based.

                                // Updating rescan on a page that needs to change makes big performance difference when running Scan SDK commands.
                                if (webMetadataRescan != pageNeedsRescan) // Only update if the state differs (faster)
                                {
                                    // The scan queue ID is -1 when the payload has no batch.
                                    doc.SetPageRescanInfo(j - 1, _currentPayload.Batch is not null ? _currentPayload.ScanQueueID : -1, webMetadataRescan, false);
                                }
                            }

                            //deleting documents to if needed.
                            List<int> newNumDeletePages = getPages(documentElement, "deletes").Distinct().OrderBy(i => i).ToList();
                            // If the distinct delete list covers every page of the document, the
                            // whole document is removed from the batch instead of deleting its
                            // pages one by one.
                            if (newNumDeletePages.Count < pages.Count)
                            {
                                // Pages are deleted from the highest number down, so each deletion
                                // leaves the lower indices unchanged. For example, deletes "5,2"
                                // on a six-page document become [2, 5] and remove index 4 and then
                                // index 1.
                                for (var i = newNumDeletePages.Count - 1; i >= 0; i--)
                                {
                                    BatchScan.DeleteDocumentPage(_session, doc, newNumDeletePages[i] - 1);
                                }
                            }
                            else
                            {
                                var batch = _currentPayload.Batch;
                                if (batch is null)
                                {
                                    batch = BatchScan.FromID(_session, _currentPayload.BatchID);
                                }

                                // The privilege overrides last only for the removal of this
                                // document and the purge.
                                using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.RestructureDocument))
                                using (_session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.RemoveFromBatch))
                                {
                                    //remove from batch
                                    batch.DeleteBatchDocument(docID, true);
                                    batch.PurgeIfEmpty(false);
                                }
                            }
                             
                            var batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
                            // The document's zero-based position is recorded in the batch sequence
                            // table.
                            batchScanDataAccess.AddOrUpdateDocumentInTheSequenceTable(new batchdocsseq { batchnum = _currentPayload.BatchID, itemnum = doc.ID, seqnum = docPosition });

                            setCustomTarget(documentElement, docID);
                        }
                    }
                }
            }
        }

        private void setCustomTarget(Element documentElement, long docID)
        {
            if (_currentPayload.StatusStep is not null)
            { 
                if (documentElement.ContainsProperty("evalTarget"))
                {
                    // evalTarget override to current flow
                    var evalTarget = Convert.ToInt64(documentElement["evalTarget"]);

                    // A non-negative evalTarget takes precedence. statusID is only read when
                    // evalTarget is negative. Dictionary.Add throws if the same document is given
                    // a target or status twice.
                    if (evalTarget >= 0)
                    {
                        _newDocumentEvaluatorTargets.Add(docID, evalTarget);
                    }
                    else if (documentElement.ContainsProperty("statusID"))
                    {
                        var statusId = Convert.ToInt64(documentElement["statusID"]);

                        if (statusId > -1)
                        {
                            _newDocumentEvaluatorStatuses.Add(docID, statusId);
                        }
                    }
                }
            }
        }

        internal int GetCurrentPagePositionForOrdering(Element e)
        {
            var pagePosition = 0;
            if (e.ContainsProperty("currentPagePosition"))
            {
                int.TryParse(e["currentPagePosition"].ToString(), out pagePosition);
            }

            return pagePosition;
        }

        /// <summary>
        /// Creates a Document based on the given Element.
        /// </summary>
        /// <param name="documentElement">Element which contains information ie the document's pages. This info is used to create the document and its pages.</param>
        /// <param name="newDocType">Docutype for the newly created document.</param>
        /// <param name="docPosition">The position number of the document in the batch.</param>
        /// <param name="oldStatePosition">Store value about position but do not use here.</param>
        /// <param name="newStatePosition">Store value about position but do not use here.</param>
        /// <returns>A newly created Document.</returns>
        private Document CreateDocPrepDocument(Element documentElement, DocumentType newDocType, int docPosition, Tuple<long, int> oldStatePosition, ref Tuple<long, int> newStatePosition)
        {
            long diskGroupId = -1;
            var rotationInt = 0;

            long origDocument = -1;
            KeywordRecordList newKeywordList = null;
            DocumentPageList pages = new DocumentPageList();
            DocumentStatus docStatus = DocumentStatus.Ok;
            bool isStateMatched = false;
            var newDocPositionId = 0;

            var pageElementList = documentElement["pages"] as ElementList;
            // Pages are processed in their current order. A page without a parseable
            // currentPagePosition sorts as 0, so it comes first.
            var sortedPaged = pageElementList.AsEnumerable().OrderBy(e => GetCurrentPagePositionForOrdering(e));

            var rescanPages = getPages(documentElement, "rescans");


            Dictionary<int, bool> rescanDict = new Dictionary<int, bool>();
            bool isFirstPage = true;

            foreach (Element pageElement in sortedPaged)
            {
                long orgDocId = -1;
                long orgDocTypeId = -1;
                var orgPosition = -1;
                int currPagePosition = -1;

                if (pageElement.ContainsProperty("origDocID") &&
                    pageElement.ContainsProperty("origDocTypeID") &&
                    pageElement.ContainsProperty("origPosition") &&
                    pageElement.ContainsProperty("currentPagePosition")
                    &&
                    long.TryParse(pageElement["origDocID"].ToString(), out orgDocId) &&
                    long.TryParse(pageElement["origDocTypeID"].ToString(), out orgDocTypeId) &&
                    int.TryParse(pageElement["origPosition"].ToString(), out orgPosition) &&
                    int.TryParse(pageElement["currentPagePosition"].ToString(), out currPagePosition))
                {
                    bool delete = false;

                    if (pageElement.ContainsProperty("delete") &&
                        bool.TryParse(pageElement["delete"].ToString(), out delete) &&
                        !delete)
                    {
                        //a hack until we support multiple dgs for a document
                        if (origDocument != orgDocId && origDocument <= 0)
                        {
                            origDocument = orgDocId;
                        }

                        Document doc = _currentPayload.CoreDocuments.Find(orgDocId);

                        if (doc is not null)
                        {
                            DocumentPage page = DocumentPage.GetDocumentPageForRendition(_session, doc.DefaultRenditionOfLatestRevision, orgPosition - 1);

                            bool pageNeedsRescan = rescanPages.Contains(currPagePosition); // "currPagePosition" is one-based.
                            bool currRescan = page is not null && page.NeedsRescan;

                            // Updating the needs rescan property on a page that doesn't need it takes a serious performance hit.
                            if (page is not null && pageNeedsRescan != currRescan) // Only update page if it differs
                            {
                                page.NeedsRescan = pageNeedsRescan;
                                // The rescan flag is keyed by the page's one-based current
                                // position in the new document. Dictionary.Add throws if two pages
                                // share a position.
                                rescanDict.Add(currPagePosition, pageNeedsRescan);
                            }

                            // Use the status of the first page in the list because we want the 
                            // rescan status to be that of the status of the original document 
                            // prior to the doc prep process preparing the document.
                            if (isFirstPage)
                            {
                                // The status comes from the first kept page, in current order,
                                // whose original document was found. Rescan marks on later pages
                                // then escalate it.
                                docStatus = doc.Status;
                                isFirstPage = false;
                            }

                            // If this page needs rescan (*before* or *after* doc prep has run),
                            // ensure that it also has the 'needs rescan' document level flag.
                            if (pageNeedsRescan)
                            {
                                // If the document wasn't prescribed for rescan before doc prep, 
                                // then pages flagged for rescan - and the document - should have 
                                // the scanned page rescan flag vs just the rescan flag.
                                if (docStatus == DocumentStatus.Ok)
                                {
                                    // An Ok document with a page flagged for rescan becomes
                                    // ScannedPageNeedsRescan. A document that already had another
                                    // status becomes Rescan.
                                    docStatus = DocumentStatus.ScannedPageNeedsRescan;
                                }
                                else
                                {
                                    docStatus = DocumentStatus.Rescan;
                                }
                            }

                            if (page is not null)
                            {
                                // Get the rotation value from the json response
                                if (pageElement.ContainsProperty("rotation") &&
                                    int.TryParse(pageElement["rotation"].ToString(), out rotationInt))
                                {
                                    PageRotation rotationEnum = default(PageRotation);

                                    // Only 90, 180 and 270 map to a rotation. Any other number,
                                    // including 0, sets the default rotation.
                                    switch (rotationInt)
                                    {
                                        case 90:
                                            rotationEnum = PageRotation.Rotate90;
                                            break;
                                        case 180:
                                            rotationEnum = PageRotation.Rotate180;
                                            break;
                                        case 270:
                                            rotationEnum = PageRotation.Rotate270;
                                            break;
                                        default:
                                            break;
                                    }

                                    // Set the page rotation
                                    page.Rotation = rotationEnum;
                                }

                                // The disk group of the first kept page is used for the whole new
                                // document.
                                if (diskGroupId <= 0)
                                {
                                    //a hack until multiple dgs are supported in a document
                                    diskGroupId = page.DiskgroupID;
                                }

                                // The keyword list is taken from the first kept page's document.
                                // Later pages only merge their stand-alone keywords into it.
                                if (newKeywordList is null)
                                {
                                    //a hack until document supports multiple keyword records
                                    newKeywordList = page.Document.KeywordRecords;
                                }

                                if (page.Document is not null)
                                {
                                    //a hack until document supports multiple keyword records
                                    if ((newKeywordList is not null))
                                    {
                                        KeywordRecord standAloneKeywordRecord = 
                                            GetStandAloneKeywordRecord(page.Document.KeywordRecords);

                                        if (_currentPayload.StatusStep?.Action == BatchDocumentAction.Classification)
                                        {
                                            // During classification, a page whose original
                                            // document differs from the first one, or whose type
                                            // changes, loses its old sub-type keywords before they
                                            // are merged.
                                            if (// new document
                                                (origDocument != orgDocId) // original document Id
                                                ||
                                                (newDocType.ID != doc.DocumentTypeID) // new document type is different from old
                                               )
                                            {
                                                if (standAloneKeywordRecord is not null && DoesKeywordRecordContainSubTypeKeywords(standAloneKeywordRecord))
                                                {
                                                    RemoveSubTypeKeywords(standAloneKeywordRecord);
                                                }
                                            }
                                        }

                                        newKeywordList = MergeKeywords(newKeywordList, standAloneKeywordRecord);
                                    }

                                    // Training data is attempted once for each kept page whose
                                    // document type changed, not once per document. A new type ID
                                    // of 0 (unindexed) is excluded here.
                                    if ((newDocType.ID > 0) && (newDocType.ID != doc.DocumentTypeID) && _currentPayload.StatusStep?.Action == BatchDocumentAction.Classification) //Doc Type was changed
                                    {
                                        ClassificationHelper.TryAddClassificationTrainingData(
                                            _session.DataSourceName,
                                            doc.DocumentTypeID,
                                            newDocType.ID,
                                            _currentPayload.ScanQueueID,
                                            _currentPayload.BatchID,
                                            orgDocId,
                                            1,
                                            -1,
                                            _session.UserID);
                                    }

                                    pages.Add(page);

                                    // Determining the position once we have a page ensures that we have taken into account
                                    // page ordering.
                                    if ((orgDocId == oldStatePosition.Item1) //oldStatePosition is the state position before the doc prep
                                        &&
                                        (orgPosition == oldStatePosition.Item2))
                                    {
                                        isStateMatched = true;
                                        // pages.Count right after the Add is the one-based
                                        // position of this page in the new document. For example,
                                        // if the matched page is the third one kept, the saved
                                        // position becomes page 3 of the new document.
                                        newDocPositionId = pages.Count;
                                    }
                                }
                            }

                        }
                    }

                    // Every page that parses is queued for removal through its original document,
                    // even when the page itself is deleted or its document is not found. Kept
                    // pages have been moved into the new document, and FinishProcessing deletes
                    // the originals.
                    if (!_documentsToRemove.Contains(orgDocId))
                    {
                        _documentsToRemove.Add(orgDocId);
                    }
                }
            }


            Document newCoreDocument = null;
            if (pages.Count > 0)
            {
                BuildDocumentKeywords(documentElement, newDocType, newKeywordList);

                DocumentStorageProperties props = BuildDocumentStorageProperties(_session, diskGroupId, newDocType, newKeywordList);
                newCoreDocument = CreateNewDocument(_session, pages, props);
                
                // Merging keywords from several source documents can repeat keywords, so
                // duplicates are removed after creation.
                newCoreDocument.KeywordRecords.Keywords.RemoveDuplicates();

                // If the page has been flagged for rescan (pre or post Doc Prep/SDKs), we set it here now that the 
                // document is in place.
                foreach (KeyValuePair<int, bool> rescanEntry in rescanDict)
                {
                    // Dictionary keys are one-based positions, while SetPageRescanInfo takes a
                    // zero-based index. The scan queue is -1 when the payload has no batch.
                    newCoreDocument.SetPageRescanInfo(rescanEntry.Key - 1, _currentPayload.Batch is not null ? _currentPayload.ScanQueueID : -1, rescanEntry.Value, false);
                }

                newCoreDocument.Status = docStatus;
                newCoreDocument.Save();

                var batchScanDataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);
                batchScanDataAccess.AddOrUpdateDocumentInTheSequenceTable(new batchdocsseq { batchnum = _currentPayload.BatchID, itemnum = newCoreDocument.ID, seqnum = docPosition });

                setCustomTarget(documentElement, newCoreDocument.ID);
            }

            if (isStateMatched)
            {
                // isStateMatched is only set after a page has been added, so pages.Count is above
                // zero and newCoreDocument has been created.
                newStatePosition = new Tuple<long, int>(newCoreDocument.ID, newDocPositionId);
                isStateMatched = false;
            }


            return newCoreDocument;
        }

        /// <summary>
        /// Sets new document type from given Element.
        /// </summary>
        /// <param name="documentElement">Element which contains document type to set.</param>
        /// <returns>The newly set document type.</returns>
        private DocumentType SetDocumentTypeFromElement(Element documentElement)
        {
            // A docTypeID of 0 keeps the unindexed document type. A missing, unparseable or
            // negative ID throws.
            DocumentType docType = DocumentType.GetUnindexedDocumentType(_session);

            long newDocTypeId = 0;
            if (documentElement.ContainsProperty("docTypeID") &&
                long.TryParse(documentElement["docTypeID"].ToString(), out newDocTypeId) &&
                newDocTypeId >= 0)
            {
                if (newDocTypeId > 0)
                {
                    docType = DocumentType.FromID(_session, newDocTypeId);
                }
            }
            else
            {
                throw new Exception("Invalid document type ID.");
            }

            return docType;
        }

        /// <summary>
        /// Builds the keywords for a specific element/document.
        /// </summary>
        /// <param name="documentElement">Element which contains data about a document.</param>
        /// <param name="docType">Document type to which the keywords built here will be associated.</param>
        /// <param name="keywordRecordList">List of keywords to associate with the document.</param>
        private void BuildDocumentKeywords(Element documentElement, DocumentType docType, KeywordRecordList keywordRecordList)
        {
            if (documentElement.ContainsProperty("subtype") &&
                !String.IsNullOrEmpty(documentElement["subtype"].ToString()))
            {
                try
                {
                    ClassifierDataAccess classifierData = new ClassifierDataAccess(_session);
                    var subDocType = classifierData.GetSubDocumentType(documentElement["subtype"].ToString());
                    if (subDocType is not null)
                    {
                        KeywordRecord standAloneKeywordRecord =
                            GetStandAloneKeywordRecord(keywordRecordList);
                        bool hadStandAloneKeywordRecord = standAloneKeywordRecord is not null;

                        // Old sub-type keywords are removed before the new sub-type's keywords are
                        // added, so a reclassified document does not keep both sets.
                        RemoveSubTypeKeywords(standAloneKeywordRecord);
                        // When the list has no stand-alone record, this call creates one and it is
                        // appended to the list.
                        SetKeywordRecordFromEquation(subDocType.Equation, docType, ref standAloneKeywordRecord);

                        if (!hadStandAloneKeywordRecord && standAloneKeywordRecord is not null)
                        {
                            keywordRecordList.Add(standAloneKeywordRecord);
                        }
                    }
                }
                catch
                {
                    throw;
                }
            }
        }

        private static KeywordRecord GetStandAloneKeywordRecord(KeywordRecordList keywordRecordList)
        {
            if (keywordRecordList is null)
            {
                return null;
            }

            return keywordRecordList.FirstOrDefault<KeywordRecord>(match => match.Type == KeywordStorageType.StandAlone);
        }

        /// <summary>
        /// Builds information to use when creating a new document.
        /// </summary>
        /// <param name="session">Session to use when creating the storage properties.</param>
        /// <param name="diskGroupID">ID of the DiskGroup to which the storage properties will be associated.</param>
        /// <param name="documentType">Document Type to which the storage properties will be associated.</param>
        /// <param name="keywordRecordList">List of keywordsto include in the storange properties.</param>
        /// <returns>Document storage properties that can be used to create a new document.</returns>
        private DocumentStorageProperties BuildDocumentStorageProperties(Session session, long diskGroupID, DocumentType documentType, KeywordRecordList keywordRecordList)
        {
            DocumentStorageProperties props = new DocumentStorageProperties();
            props.SystemProperties.FileType = FileType.GetFileTypesForSystem(session).Find(2);
            // Storage skips workflow because routing is handled afterwards by DocumentRouter or by
            // closing the batch.
            props.StorageOptions = StorageOptions.SkipWorkflow;
            props.SystemProperties.DocumentDate = DateTime.Now;
            props.SystemProperties.DiskgroupID = diskGroupID;
            props.DocumentProperties.DocumentType = documentType;
            // The new document joins the existing batch. No batch is created, closed, transitioned
            // or locked here.
            props.BatchProperties.CreateBatch = false;
            props.BatchProperties.CloseBatch = false;
            props.BatchProperties.TransitionBatch = false;
            props.BatchProperties.LockBatch = false;
            props.BatchProperties.ScanQueue = _currentPayload.Batch?.ScanQueue;
            props.BatchProperties.BatchID = _currentPayload.Batch is not null ? _currentPayload.Batch.ID : 0;
            props.KeywordProperties.ExpandKeywordSets = false;
            props.KeywordProperties.KeywordRecords = keywordRecordList;
            props.KeywordProperties.ApplyDefaultKeywords = false;
            return props;
        }

        /// <summary>
        /// Adds documents and doc evaluator target information, and deletes documents in the batch.
        /// </summary>
        private void FinishProcessing()
        {
            if (_currentPayload.StatusStep is not null && _currentPayload.BatchDocumentSet is not null)
            {
                // New documents are only added to the document set, and targets and statuses only
                // applied, when both a status step and a document set exist.
                Batch.Routing.BatchDocumentSet.AddCoreDocumentsToDocumentSet(_session, _newDocuments, _currentPayload.BatchDocumentSet, BatchDocumentSubStatus.EndDocPrep);
                _newDocumentEvaluatorTargets.SafeForEach(documentEvaluatorTarget => { UpdateDocumentTarget(documentEvaluatorTarget.Key, documentEvaluatorTarget.Value); });
                _newDocumentEvaluatorStatuses.SafeForEach(documentEvaluatorStatus => { UpdateDocumentStatus(_session, documentEvaluatorStatus.Key, documentEvaluatorStatus.Value); });
            }

            // Originals are deleted after the new documents have joined the set, so the pages have
            // already moved before their source documents are removed.
            DeleteDocuments(_documentsToRemove);
            DeleteTableData();
        }

        /// <summary>
        /// Creates a document with the given pages and document storage properties.
        /// </summary>
        /// <param name="session">Session to use when creating the document.</param>
        /// <param name="pages">List of pages to use when creating a document.</param>
        /// <param name="documentProperties">Properties to use when creating the document.</param>
        /// <returns>A newly created document with the given pages and document storage properties.</returns>
        private static Document CreateNewDocument(Session session, DocumentPageList pages, DocumentStorageProperties documentProperties)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(pages, "pages");
            Document document = null;

            if (pages.Count > 0)
            {
                using (ImageDocumentEditor docEditor = (ImageDocumentEditor)DocumentEditor.CreateDocumentEditor(
                    session, DocumentEditor.Action.NewDocument, documentProperties))
                {
                    foreach (DocumentPage page in pages)
                    {
                        docEditor.AddPage(page, true);
                    }

                    document = docEditor.Execute().Document;
                }

                // The Modify override for the new document is stored with the session and released
                // when the session is disposed.
                var overridePrivileges = session.Security.OverrideDocumentPrivilegeChecks(document.ID, DocumentPrivilege.Modify);
                session.Security.AddKeyToSecurityMapList(overridePrivileges);  // Stored so it is disposed together with the session.
            }

            return document;
        }

        /// <summary>
        /// Deletes documents with the given IDs.
        /// </summary>
        /// <param name="documentIDs">IDs of documents to delete.</param>
        private void DeleteDocuments(IEnumerable<Int64> documentIDs)
        {
            // An empty ID list performs no deletion, batch count update or purge.
            if (documentIDs.Any())
            {
                var dataAccess = new Meldanix.Core.Data.BatchScanDataAccess(_session);

                // Deletion runs with delete, restructure and remove-from-batch privileges
                // overridden for the duration of the loop only.
                using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete))
                using (_session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> { ClientPrivilege.RestructureDocument, ClientPrivilege.RemoveFromBatch }))
                {
                    foreach (Int64 docId in documentIDs)
                    {
                        _currentPayload.Batch.DeleteBatchDocument(docId, true);
                        dataAccess.RemoveDocumentFromSequenceTable(docId);
                    }
                }

                // Delete Crawler Documents
                var crawlerds = new Meldanix.Core.Data.ClassifierDataAccess(_session);
                crawlerds.DeleteCrawlerDocs(documentIDs);

                //Update unindexed doc count for the batch
                _currentPayload.Batch.UpdateUnindexedAndTotalDocumentCount();

                _currentPayload.Batch.PurgeIfEmpty(false);
            }
        }

        private void DeleteTableData()
        {
            var classifierData = new Meldanix.Core.Data.ClassifierDataAccess(_session);
            // Classification feedback and suspect records are only cleared for classification
            // steps.
            if (_currentPayload.StatusStep?.Action == BatchDocumentAction.Classification)
            {
                classifierData.DeleteClassificationFeedbackByBatchID(_currentPayload.BatchID);
                classifierData.DeleteSuspectDocumentByDocIDs(_currentPayload.CoreDocuments.Select(doc => doc.ID));
            }
        }

        /// <summary>
        /// Sets a keyword record based on the given equation.
        /// </summary>
        /// <param name="equation">String which describes a subtype equation.</param>
        /// <param name="docType">Document type which determines what get set in the keyword record based on the equation.</param>
        /// <param name="keywordRecord">Originally null, type gets set inside this function if the given equation is valid.</param>
        private void SetKeywordRecordFromEquation(string equation, DocumentType docType, ref KeywordRecord keywordRecord)
        {
            if (docType is not null)
            {
                var keywordList = GetKeywordListFromEquation(equation);
                KeywordList newKeywordList = new KeywordList();

                foreach (KeyValuePair<long, string> keyword in keywordList)
                {
                    Keyword keyword2 = createKeyword(_session, keyword.Key, keyword.Value);

                    // An existing stand-alone record takes every equation keyword, unfiltered.
                    // Without one, keywords are kept only if the document type stores them in
                    // something other than a non-keyword or single-instance record.
                    if (keywordRecord is not null)
                    {
                        // Keywords can only be stored in a single keyword set right now and that
                        // keyword set is the stand-alone keyword set, so we force
                        // any keywords from the subtype list that would be added to that same keyword set.
                        keywordRecord.AddKeyword(keyword2);
                    }
                    else if (docType.GetKeywordRecordTypeForKeywordType(keyword2.KeywordType, out IKeywordRecordType keywordRecordType))
                    {
                        //uses the document type's GetKeywordRecordTypeForKeywordType to filter the keywords that are added
                        if (keywordRecordType.Type != KeywordStorageType.NonKeyword && keywordRecordType.Type != KeywordStorageType.SingleInstance)
                        {
                            newKeywordList.Add(keyword2);
                        }
                    }
                }

                // A stand-alone record is created only when none was passed in and at least one
                // keyword passed the filter.
                if (keywordRecord is null && newKeywordList.Count > 0)
                {
                    keywordRecord = KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session, newKeywordList);
                }
            }
        }

        /// <summary>
        /// Merges the new keyword record list with the given stand alone keyword record.
        /// </summary>
        /// <param name="newKeywordRecordList">List of keywords to merge with the given stand alone keyword record.</param>
        /// <param name="standAloneKeywordRecord">KeywordRecord to which the given keyword recordlist will be merged.</param>
        /// <returns>The keyword record list resulting from the merge.</returns>
        private KeywordRecordList MergeKeywords(KeywordRecordList newKeywordRecordList, KeywordRecord standAloneKeywordRecord)
        {
            if (newKeywordRecordList is null)
            {
                //there is no current keyword list, so use the stand alone one only.
                newKeywordRecordList = new KeywordRecordList();
                // With no existing list, the result holds just the given stand-alone record.
                newKeywordRecordList.Add(standAloneKeywordRecord);
            }
            else if (standAloneKeywordRecord is not null)
            {
                KeywordRecord newStandAloneKeywordRecord =
                    GetStandAloneKeywordRecord(newKeywordRecordList);

                //add only the unique keywords to the new stand alone keyword set
                KeywordList uniqueKeywordsNotInNewKeywordRecordList = new KeywordList();

                foreach (Keyword newKeyword in standAloneKeywordRecord.Keywords)
                {
                    // Presence is checked against all keywords in the list, not only those in its
                    // stand-alone record.
                    if (!newKeywordRecordList.Keywords.IsKeywordPresent(newKeyword))
                    {
                        uniqueKeywordsNotInNewKeywordRecordList.Add(newKeyword);
                    }
                }

                if (newStandAloneKeywordRecord is null)
                {
                    if (uniqueKeywordsNotInNewKeywordRecordList.Count > 0)
                    {
                        newKeywordRecordList.Add(KeywordRecordType.StandaloneKeywordRecordType.CreateKeywordRecord(_session, uniqueKeywordsNotInNewKeywordRecordList));
                    }
                }
                else
                {
                    newStandAloneKeywordRecord.Keywords.AddRange(uniqueKeywordsNotInNewKeywordRecordList);
                }
            }

            return newKeywordRecordList;
        }

        private static Keyword createKeyword(Session session, long keyTypeID, string value)
        {

            Keyword keyword = KeywordType.FromID(session.DataSourceName, keyTypeID).CreateKeyword(session);
            try
            {
                // A value that cannot be normalized is logged, and the keyword is still returned
                // without that value.
                keyword.SetNormalizedString(value);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return keyword;
        }

        private static XElement CreateXmlReaderAndGetEquationElement(string equation)
        {
            XDocument returnValue = null;

            StringReader sReader = new StringReader(equation);
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs in the equation XML are ignored rather than processed.
            settings.DtdProcessing = DtdProcessing.Ignore;

            using (XmlReader reader = XmlReader.Create(sReader, settings))
            {
                returnValue = XDocument.Load(reader);

            }

            var equationElement =
                returnValue != null ?
                (from p in returnValue.Descendants("equation") select p).FirstOrDefault() :
                null;

            return equationElement;
        }

        private static Dictionary<long, string> GetKeywordListFromEquation(string equation)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(equation, "equation");
            Dictionary<long, string> returnValue = new Dictionary<long, string>();

            XElement equationElement = CreateXmlReaderAndGetEquationElement(equation);
            if (equationElement != null)
            {
                IEnumerable<XElement> keywordEquations = equationElement.Descendants("KeyWord");

                if (keywordEquations != null && keywordEquations.Any())
                {
                    foreach (XElement element in keywordEquations)
                    {
                        if (element != null)
                        {
                            long keyTypeId = -1;
                            string keyId = element.Attribute("Key")?.Value;
                            string keyValue = element.Attribute("Value")?.Value;

                            // A KeyWord element is used only with a non-empty Value and a Key that
                            // parses to a positive ID.
                            if (!String.IsNullOrEmpty(keyId) &&
                                !String.IsNullOrEmpty(keyValue) &&
                                long.TryParse(keyId, out keyTypeId) &&
                                keyTypeId > 0)
                            {
                                // When a key type repeats within one equation, the last value
                                // wins.
                                if (!returnValue.ContainsKey(keyTypeId))
                                {
                                    returnValue.Add(keyTypeId, keyValue);
                                }
                                else
                                {
                                    returnValue[keyTypeId] = keyValue;
                                }
                            }
                        }
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the list of pages from the element based on the split string content
        /// </summary>
        /// <param name="splitstring">"deletes" or "rescans"  used to determine the correct elements to look for in the json</param>
        /// <returns>returns a list of the page numbers listed under the given property</returns>
        private List<int> getPages(Element element, string splitString)
        {
            List<int> retPages = new List<int>();
            if (element.ContainsProperty(splitString))
            {
                // The property is a comma-separated list, and tokens that do not parse are
                // skipped. For example, "2,x,5" yields [2, 5]. Duplicates are kept.
                var rawRescans = element[splitString].ToString().Split(new char[] { ',' });
                int currPage = -1;
                foreach (var page in rawRescans)
                {
                    if (int.TryParse(page, out currPage))
                    {
                        retPages.Add(currPage);
                    }
                }
            }
            return retPages;
        }

        /// <summary>
        /// Gets the name of the sub-type for the given sub-type equation.
        /// </summary>
        /// <param name="equation">String which describes a subtype equation.</param>
        /// <returns>Name of the subtype.</returns>
        private static String GetSubTypeName(string equation)
        {
            String subtypeName = null;
            XElement equationElement = CreateXmlReaderAndGetEquationElement(equation);

            if (equationElement != null)
            {
                // This returns null when the XML has no equation element, and an empty string when
                // that element has no docTypeName.
                subtypeName = equationElement.Attribute("docTypeName")?.Value ?? string.Empty;
            }

            return subtypeName;
        }

        private static List<Tuple<long, string>> GetSubTypeEquations(Session session, long batchID)
        {
            Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");
            Guard.VerifyArgumentNotNull(session, "session");
            List<Tuple<long, string>> returnValue = new List<Tuple<long, string>>();

            var data = new ClassifierDataAccess(session);

            var batch = data.GetClassifyBatch(batchID);
            // The batch's SystemID is used as the classification group ID. No equations are
            // returned unless it is positive.
            var classificationGroupID = (batch is not null) ? batch.SystemID : -1;
            if ((batch is not null) && classificationGroupID > 0)
            {
                foreach (var staticObject in data.GetSubDocumentTypesAndDocumentTypesForClassificationGroup(classificationGroupID))
                {
                    returnValue.Add(
                        Tuple.Create(
                            staticObject.GetDataObject<classifydoctypes>().itemtypenum,
                            staticObject.GetDataObject<classifysubdoctypes>().clssubdoctypeequation));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Gets a list of sub-types for the current batch.
        /// </summary>
        /// <returns>List of the current batch's sub-types.</returns>
        public static List<Tuple<long, string>> GetSubTypeNames(Session session, long batchID)
        {
            Guard.VerifyArgumentGreaterThanZero(batchID, "batchID");
            Guard.VerifyArgumentNotNull(session, "session");
            List<Tuple<long, string>> returnValue = new List<Tuple<long, string>>();

            foreach (Tuple<long, string> item in GetSubTypeEquations(session, batchID))
            {
                returnValue.Add(Tuple.Create(item.Item1, GetSubTypeName(item.Item2)));
            }

            return returnValue;
        }

        /// <summary>
        /// Removes the sub-type keywords within the given KeywordRecord.
        /// </summary>
        /// <param name="standAloneKeywordRecord">KeywordRecord from which to remove sub-type keywords.</param>
        private void RemoveSubTypeKeywords(KeywordRecord standAloneKeywordRecord)
        {
            if (standAloneKeywordRecord is not null)
            {
                //Remove all keywords already present if keyword list already contains subtypekeywords
                if (standAloneKeywordRecord.Keywords?.Count > 0)
                {
                    // Removal runs backwards so that RemoveAt does not shift the keywords not yet
                    // checked.
                    for (int i = standAloneKeywordRecord.Keywords.Count - 1; i >= 0; i--)
                    {
                        if (IsCurrentSubTypeKeyword(standAloneKeywordRecord.Keywords[i].KeywordType.ID, standAloneKeywordRecord.Keywords[i].Value.ToString()))
                        {
                            standAloneKeywordRecord.Keywords.RemoveAt(i);
                        }
                    }
                }
            }
        }

        private bool DoesKeywordRecordContainSubTypeKeywords(KeywordRecord keywordRecord)
        {
            if (keywordRecord is not null)
            {
                if (keywordRecord.Keywords?.Count > 0)
                {
                    foreach (Keyword keyword in keywordRecord.Keywords)
                    {
                        if (IsCurrentSubTypeKeyword(keyword.KeywordType.ID, keyword.Value.ToString()))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks to see if the given keyword type/value pair exists in the current batch's sub-type statements.
        /// </summary>
        /// <param name="keyTypeID">A keyword type ID used to look for a matching keyword in the sub-types.</param>
        /// <param name="value">A value to search for within the sub-type statements.</param>
        /// <returns>True if the given keyword type is in the current batch's statements and has a matching value.</returns>
        private bool IsCurrentSubTypeKeyword(long keyTypeID, String value)
        {
            // The keyword type must be positive and the value non-null, otherwise the guard
            // throws.
            Guard.VerifyArgumentGreaterThanZero(keyTypeID, "keyTypeID");
            Guard.VerifyArgumentNotNull(value, "value");
            if (_session == null)
            {
                throw new Exception("Unable to complete Document Preparation because no session is present.");
            }

            if (_currentPayload.Batch is null)
            {
                throw new Exception("Unable to complete Document Preparation because no batch is present.");
            }

            bool isCurrentSubTypeValue = false;

            // The merged sub-type keyword cache is built on first use and kept for the life of
            // this worker. Every sub-type equation of the batch's classification group contributes
            // its keyword type IDs and values.
            if (_currentSubTypes is null)
            {
                // cache the keyword type IDs and values from all sub-types, merged together
                _currentSubTypes = new Dictionary<long, List<string>>();

                foreach (Tuple<long, string> subTypeItem in GetSubTypeEquations(_session, _currentPayload.BatchID))
                {
                    var keyword1 = GetKeywordListFromEquation(subTypeItem.Item2);
                    foreach (KeyValuePair<long, string> keywordItem in keyword1)
                    {
                        if (_currentSubTypes.ContainsKey(keywordItem.Key))
                        {
                            if (_currentSubTypes[keywordItem.Key] is null)
                            {
                                _currentSubTypes[keywordItem.Key] = new List<string>() { keywordItem.Value };
                            }
                            else if (!_currentSubTypes[keywordItem.Key].Contains(keywordItem.Value))
                            {
                                // Sub-type values are stored upper-cased so that the lookup below,
                                // which upper-cases its argument, matches regardless of case. For
                                // example, an equation value "Invoice" is cached as "INVOICE" and
                                // matches a keyword value "invoice".
                                _currentSubTypes[keywordItem.Key].Add(keywordItem.Value.ToUpper());
                            }
                        }
                        else
                        {
                            _currentSubTypes.Add(keywordItem.Key, new List<string>() { keywordItem.Value.ToUpper() });
                        }
                    }
                }
            }

            // A keyword counts as a sub-type keyword only if both its type ID and its upper-cased
            // value appear in the cache.
            if (_currentSubTypes.ContainsKey(keyTypeID) && _currentSubTypes[keyTypeID].Contains(value.ToUpper()))
            {
                isCurrentSubTypeValue = true;
            }

            return isCurrentSubTypeValue;

        }

        public bool UpdateDocumentStatus(Session session, long docID, long statusID)
        {
            //Parse enum value from webmetadata version of DocumentStatus
            DocumentStatus status = DocumentStatus.Ok;
            try
            {
                // Values with no matching case fall into the default branch of the switch below
                // and leave the document unchanged.
                status = (DocumentStatus)statusID;
            }
            catch
            {
                DiagnosticsLogger.WriteErrorMessage("Unable to parse enum value to update document status");
                throw;
            }

            bool result = false;

            Document doc = Document.FromID(session, docID);

            // A document with no rescan state drops the combined rescan parts of the requested
            // status. For example, WaitingOnUnfinishedPageAndScannedPageNeedsRescan becomes
            // WaitingOnUnfinishedPage.
            if (doc.Status == DocumentStatus.Ok || doc.Status == DocumentStatus.WaitingOnUnfinishedPage || doc.Status == DocumentStatus.UnfinishedPageNotScanned
                || doc.Status == DocumentStatus.ScannedPageNeedsRescan)
            {
                if (status == DocumentStatus.WaitingOnUnfinishedPageAndScannedPageNeedsRescan)
                    status = DocumentStatus.WaitingOnUnfinishedPage;
                else if (status == DocumentStatus.UnfinishedPageAndScannedPageNeedsRescan)
                    status = DocumentStatus.UnfinishedPageNotScanned;
                else if (status == DocumentStatus.ScannedPageNeedsRescan)
                    status = DocumentStatus.Rescan;
            }

            else if (doc.Status == DocumentStatus.NotStored || doc.Status == DocumentStatus.WaitingOnUnfinishedPageAndScannedPageNeedsRescan || doc.Status == DocumentStatus.UnfinishedPageAndScannedPageNeedsRescan
                || doc.Status == DocumentStatus.Rescan)
            {
                if (status == DocumentStatus.WaitingOnUnfinishedPage)
                    status = DocumentStatus.WaitingOnUnfinishedPageAndScannedPageNeedsRescan;
                else if (status == DocumentStatus.UnfinishedPageNotScanned)
                    status = DocumentStatus.UnfinishedPageAndScannedPageNeedsRescan;
                else if (status == DocumentStatus.ScannedPageNeedsRescan)
                    status = DocumentStatus.Rescan;
            }


            // Nothing is written when the mapped status equals the current one, and the method
            // returns false.
            if (doc.Status != status)
            {
                switch (status)
                {
                    case DocumentStatus.Rescan:
                    case DocumentStatus.ScannedPageNeedsRescan:
                        // Rescan statuses go through MarkDocumentForRescan on the document set's
                        // scan queue instead of setting Status directly.
                        doc.MarkDocumentForRescan(_currentPayload.BatchDocumentSet.ScanQueueID, true, false);
                        result = true;
                        break;
                    case DocumentStatus.NotStored:
                    case DocumentStatus.Ok:
                    case DocumentStatus.WaitingOnUnfinishedPageAndScannedPageNeedsRescan:
                    case DocumentStatus.WaitingOnUnfinishedPage:
                    case DocumentStatus.UnfinishedPageAndScannedPageNeedsRescan:
                    case DocumentStatus.UnfinishedPageNotScanned:
                        //Clear page marked as rescan and obnonia level rescan flag
                        doc.UpdatePageRescanMarks(false);
                        doc.Status = status;

                        doc.Save();
                        result = true;
                        break;
                    default:
                    //Don't do anything to document for other statuses
                    break;
                }
            }

            return result;
        }

        public bool UpdateDocumentTarget(long docID, long targetNodeID)
        {
            bool updated = false;

            if (docID > 0)
            {
                BatchDocument doc = BatchDocument.FromID(_session, docID);

                // Only documents belonging to this worker's document set are retargeted.
                if (doc is not null
                    && (doc.DocumentSetID == _currentPayload.BatchDocumentSet.DocumentSetID))
                {
                    doc.AdHocTargetId = targetNodeID;
                    doc.Save(_session);

                    BatchDocumentStep targetStep = BatchDocumentStep.FromID(_session, targetNodeID, true);
                    Document coreDoc = _currentPayload.CoreDocuments.FirstOrDefault(coredoc => coredoc.ID == docID);

                    if (coreDoc is null)
                    {
                        // A document created in this run is not in CoreDocuments, so it is loaded
                        // under a Modify override.
                        using (_session.Security.OverrideDocumentPrivilegeChecks(docID, DocumentPrivilege.Modify))
                        {
                            coreDoc = Document.FromID(_session, docID);
                        }
                    }

                    // A target step whose action is Rescan marks the document for rescan. Any
                    // other target clears its rescan marks.
                    if (targetStep is not null && targetStep.Action == BatchDocumentAction.Rescan)
                    {
                        coreDoc.MarkDocumentForRescan(_currentPayload.BatchDocumentSet.ScanQueueID, true, false);
                    }
                    else
                    {
                        coreDoc.UpdatePageRescanMarks(false);
                    }

                    updated = true;
                }
            }

            return updated;
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// Dispose of this DocPrepWorker instance.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _session.Dispose(); // this also disposes the security overrides stored with the session.
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
        }
        #endregion
    }
}
