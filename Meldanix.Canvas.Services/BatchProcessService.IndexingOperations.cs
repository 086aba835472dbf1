/*
 * Handles batch indexing requests and returns their results as response parameters. The two
 * document-level operations share one setup: they start the batch indexing process if none is
 * active (reporting isLocked), reject a missing or uncached item or a missing behaviors element,
 * position the process on the item, and dispatch on the requested action. Afterwards they remove
 * the item from ItemCacher. Keywords come from kList, or from the form keywords in ufKwds, and are
 * converted by GetMappedOnBaseKeywords when the centricity flag is set, or by
 * getKeywordRecordListFromElementList otherwise. Other requests move first-pass documents into a
 * new batch, find documents to append to or revise by keyword match, check workstation product
 * registration, and read the pivot year.
 */
#region Using Directives
using System;
using System.Linq;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Core;
using Meldanix.Services;
using Meldanix.Core.License;
using Meldanix.Localization;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using FenteLor;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Scanning;
using Meldanix.Core.Data;
using Meldanix.Core.Batch.Routing;
using Meldanix.Scanning.OnBase;
#endregion

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// <para>The One Time Indexing batch process service</para>
    /// </summary>
    internal partial class BatchProcessService : ServiceClassBase
    {
        #region Meldanix.Core.BatchProcess.IndexingOperation

        /// <summary>
        /// Performs one indexing action on one batch item. The steps run in a fixed order: ensure a
        /// process exists, validate the item and behaviors, handle undo, resolve the append target,
        /// position on the item, build keywords, clear custom actions, run the action and evict the
        /// cached item. Results go out as newdoc, appendTarget and isLocked, and each is present
        /// only on the paths that add it.
        /// </summary>
        [ServiceMethod("IndexingOperation")]
        [ServiceParameter("batchnum")]
        [ServiceParameter("statusStepID", Optional = true)]
        [ServiceParameter("inum")]
        [ServiceParameter("behaviors")]
        [ServiceParameter("kList", Optional = true)]
        [ServiceParameter("ufKwds", Optional = true)]
        [ServiceParameter("AIkList", Optional = true)]
        [ServiceParameter("IAIkList", Optional = true)]
        [ServiceParameter("newdoc", out_ = true, Optional = true)]
        [ServiceParameter("appendTarget", out_ = true, Optional = true)]
        [ServiceParameter("isLocked", out_ = true, Optional = true)]
        private void IndexingOperation()
        {
            // CurrentIndexProcess is tested next. When it is null, a batch indexing process is
            // started before anything else reads from it.
            BatchScanningIndexing.ProcessServiceHelper indexProcess = new BatchScanningIndexing.ProcessServiceHelper(this.Session);

            if (indexProcess.CurrentIndexProcess == null)
            {
                // A missing batchnum or statusStepID is passed as 0. isLocked is added only on
                // this path, so callers that reuse an existing process get no isLocked parameter.
                bool isLocked = indexProcess.StartProcess(ManualProcess.BatchIndexingProcess, this.GetRequestProperty("batchnum", (long)0), this.GetRequestProperty("statusStepID", (long)0));
                this.SoaResponse.AddParameter("isLocked", isLocked);
            }

            long inum = this.GetRequestProperty("inum", (long)0);
            // A missing inum (read as 0) and an item that ItemCacher cannot return both give the
            // same localized "document does not exist" error. This check runs before the behaviors
            // element is read.
            if (inum == 0 || ItemCacher.GetDocument(this.Session, inum) is null)
            {
                throw new System.InvalidOperationException(Strings.GetString("STR_RC_DOCUMENTDOESNOTEXIST"));
            }

            Element behaviorsElement = GetRequestElement("behaviors");
            if (behaviorsElement == null)
            {
                throw new ArgumentNullException("behaviors", "The 'behaviors' element can not be null for the IndexingOperation request");
            }

            // centricity defaults to false. A missing action is read as -1 and cast to
            // BatchIndexingAction. A value that matches no case in the switch below reaches the
            // default branch, so only keyword building, custom action removal and cache eviction
            // happen.
            bool centricity = this.GetPropertyFromElement(behaviorsElement, "centricity", false);
            BatchIndexingAction action = (BatchIndexingAction)this.GetPropertyFromElement(behaviorsElement, "action", -1);

            // Undo returns before SetCurrentIndex, so it acts on whichever item the process
            // already holds. It also skips the ItemCacher eviction at the end.
            if (action == BatchIndexingAction.DocUndo)
            {
                indexProcess.CurrentIndexProcess.Undo();
                return;
            }

            // get the target doc if we are doing an append
            Document targetDoc = null;
            // The document query security override applies only to the lookup inside the using
            // block. A missing targetDoc is read as 0.
            using (var _ = Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                targetDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "targetDoc", 0)));
            }
            // The append target is set on the process only when the action is Append and the
            // target document was found.
            if (targetDoc != null && action == BatchIndexingAction.Append)
            {
                indexProcess.CurrentIndexProcess.SetAppendTargetDoc(targetDoc);
            }

            // set the index into the batch
            if (indexProcess.CurrentIndexProcess.SetCurrentIndex(inum))
            {
                // currentDoc is read only after SetCurrentIndex succeeds, so it is the document at
                // inum. If positioning fails, nothing below runs and the item stays cached.
                Document currentDoc = indexProcess.CurrentIndexProcess.CurrentDocument;
                // load the document type from the keywords we were given
                long dtID = Convert.ToInt64(this.GetPropertyFromElement(behaviorsElement, "dtID", 0));
                // A missing dtID is read as 0.
                DocumentType docType = DocumentType.GetDocumentTypes(Session).Find(dtID);

                // load the keywords and whether the doc type should remain the same
                KeywordRecordList keywords = null;

                // Without a document type no keywords are built, so keywords stays null and is
                // passed as null to the actions that take it.
                if (docType != null)
                {
                    // An explicit kList takes precedence. Only when it is absent are the form
                    // keywords from ufKwds used, together with extra keywords for the current
                    // document.
                    ElementList kList = this.GetRequestElementList("kList");

                    if (kList == null)
                    {
                        kList = getUnityFormKeywordsAlongWithExtraKeywords(Session, docType, currentDoc, GetRequestElement("ufKwds"));
                    }

                    if (kList != null)
                    {
                        if (centricity)
                        {
                            // Any return value of this call is ignored. kList itself is then
                            // handed to GetMappedOnBaseKeywords, which maps the external
                            // Name/Value elements into block, auto and stand-alone records.
                            GetGECentricityKeywordsFromElementList(kList);
                            keywords = GetMappedOnBaseKeywords(docType, kList);
                        }
                        else
                        {
                            // Without the centricity flag the elements are converted directly
                            // against the document type.
                            keywords = getKeywordRecordListFromElementList(Session, docType, kList);
                        }
                    }
                }

                // The scan queue ID comes from the batch. It is used only by the DocQA, PageQA and
                // DocManager branches.
                long scanQueueId = indexProcess.CurrentIndexProcess.Batch.ScanQueue.ID;
                Dictionary<long, long> removalKList = new Dictionary<long, long>();
                // The dictionary holds a single entry, the current document ID mapped to -1.
                // Custom actions are removed for that document before any action in the switch
                // runs.
                removalKList.Add(currentDoc.ID, -1);

                indexProcess.RemoveCustomActions(ManualProcess.BatchIndexingProcess, removalKList);

                switch (action)
                {
                    case BatchIndexingAction.Save:
                        if (docType != null)
                        {
                            // Documents still in FirstPass status are not re-indexed here, but
                            // they are still returned as newdoc.
                            if (currentDoc.Status != DocumentStatus.FirstPass)
                            {
                                long date = Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "ddate", -1));
                                // ddate is an epoch value. When it is missing (-1), the local
                                // current time is used instead. For example, if no ddate is sent,
                                // the document is indexed with DateTime.Now.
                                DateTime ddate = (date != -1) ? Meldanix.Public.Utility.EpochToDateTime(date) : DateTime.Now;
                                // The keyword records are cloned before IndexDocument replaces
                                // them, so TryUpdateAI_IAIKeywords can compare the old keywords
                                // with the new ones.
                                var currKeywords = (currentDoc.KeywordRecords.Clone() as KeywordRecordList);
                                indexProcess.CurrentIndexProcess.IndexDocument(currentDoc, docType, ddate, keywords, false, GetPropertyFromElement(behaviorsElement, "revComments", String.Empty));
                                TryUpdateAI_IAIKeywords(Session, indexProcess.CurrentIndexProcess.Batch.ID, currentDoc.ID, currKeywords, keywords);
                            }

                            Element newdocElement = GetDocumentAsElement(currentDoc);
                            SoaResponse.AddParameter("newdoc", newdocElement);
                        }
                        break;
                    case BatchIndexingAction.Append:
                        // The target's batch ID is captured before the append. After AppendPages,
                        // a different batch ID means the target was brought into a batch, and only
                        // then is appendTarget returned.
                        long apdTBbId = targetDoc.BatchID;
                        //For batch keywords
                        indexProcess.CurrentIndexProcess.AppendPages(keywords, GetPropertyFromElement(behaviorsElement, "apndTB", false), GetPropertyFromElement(behaviorsElement, "appendOnKeywordMatch", false));

                        Element appendNewDocElement = GetDocumentAsElement(currentDoc);
                        SoaResponse.AddParameter("newdoc", appendNewDocElement);
                        if (indexProcess.CurrentIndexProcess.IsBringAppendTargetToBatchSet && apdTBbId != targetDoc.BatchID)
                        {
                            Element appendTargetElement = GetDocumentAsElement(targetDoc);
                            SoaResponse.AddParameter("appendTarget", appendTargetElement);
                        }
                        break;
                    case BatchIndexingAction.DeletePage:
                        bool canDeleteDoc;
                        long totalPageCount = 0;
                        using (var _ = Session.Security.OverrideDocumentTypePrivilegeChecks(
                            DocumentPrivilege.Delete_Document,
                            DocumentPrivilege.Delete_Page))
                        {
                            // The page count is read under an override of the delete privileges. A
                            // null page list counts as 0 pages.
                            totalPageCount = currentDoc.DefaultRenditionOfLatestRevision.Pages != null ? currentDoc.DefaultRenditionOfLatestRevision.Pages.Count : 0;
                        }
                        // When the document has exactly one page, the batch must also allow
                        // deleting the unindexed document. Otherwise the request fails with an
                        // insufficient privileges error. The canDeleteDoc out value is not used.
                        if (totalPageCount == 1 && !indexProcess.CurrentIndexProcess.Batch.CanDeleteUnIndexedDocument(currentDoc, out canDeleteDoc))
                        {
                            throw new System.InvalidOperationException(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGESTODELETEDOC"));
                        }

                        long pageId = Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "pageId", -1));
                        // A negative or missing pageId skips the deletion, and no newdoc is
                        // returned. The document returned by DeletePage becomes newdoc.
                        if (pageId > -1)
                        {
                            Document newdoc = indexProcess.CurrentIndexProcess.DeletePage(pageId);
                            Element deleteNewDocElement = GetDocumentAsElement(newdoc);
                            SoaResponse.AddParameter("newdoc", deleteNewDocElement);
                        }
                        break;

                    case BatchIndexingAction.Create:
                        bool canDeleteDoc2;
                        // Create first requires permission to delete the current unindexed
                        // document. Then it deletes it and returns the earlier currentDoc object
                        // as newdoc.
                        if (!indexProcess.CurrentIndexProcess.Batch.CanDeleteUnIndexedDocument(indexProcess.CurrentIndexProcess.CurrentDocument, out canDeleteDoc2))
                        {
                            throw new System.InvalidOperationException(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGESTODELETEDOC"));
                        }

                        indexProcess.CurrentIndexProcess.DeleteDocument();
                        Element newDocument = GetDocumentAsElement(currentDoc);
                        SoaResponse.AddParameter("newdoc", newDocument);
                        break;

                    case BatchIndexingAction.Split:
                        // The document is refreshed before its pages are read, so the page count
                        // used for the range reflects the document as it is stored now.
                        currentDoc.Refresh();
                        DocumentPageList docPages = new DocumentPageList();
                        using (var _ = Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> {
                            ClientPrivilege.CreateDocument,
                            ClientPrivilege.Create_Batch }))
                        {
                            docPages = currentDoc.DefaultRenditionOfLatestRevision.Pages;
                        }

                        PageRangeSet pgs = new PageRangeSet();
                        // The range runs from pageId to the last page index. For example, with 5
                        // pages and pageId 2, pages 2 to 4 form the new document.
                        pgs.AddRange(Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "pageId", -1)), docPages.Count - 1);
                        // currentDoc is reassigned to the newly created document, so newdoc
                        // describes the split-off document rather than the original.
                        currentDoc = indexProcess.CurrentIndexProcess.CreateNewDocument(pgs, true);
                        Element newDocElement = GetDocumentAsElement(currentDoc);
                        SoaResponse.AddParameter("newdoc", newDocElement);
                        break;

                    case BatchIndexingAction.Revision:
                        Document revTargetDoc = null;
                        using (var _ = Session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            // The target is looked up under a query security override. If it is
                            // not found, nothing is indexed and neither parameter is returned.
                            revTargetDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "targetDoc", 0)));
                        }
                        if (revTargetDoc != null)
                        {
                            indexProcess.CurrentIndexProcess.IndexDocumentAsNewRevision(
                                revTargetDoc,
                                keywords,
                                GetPropertyFromElement(behaviorsElement, "revComments", String.Empty));

                            Element docElement = GetDocumentAsElement(currentDoc);
                            SoaResponse.AddParameter("newdoc", docElement);
                            // The target is fetched again by ID after the revision is added.
                            // appendTarget is therefore built from a new lookup rather than the
                            // object passed to IndexDocumentAsNewRevision.
                            Document targetDocInBatch = Document.FromID(Session, revTargetDoc.ID);
                            Element appendTargetElement = GetDocumentAsElement(targetDocInBatch);
                            SoaResponse.AddParameter("appendTarget", appendTargetElement);
                        }
                        break;
                    case BatchIndexingAction.AttachAppendedRevision:
                        Document attachRevTargetDoc = null;
                        using (var _ = Session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            attachRevTargetDoc = Document.FromID(Session, Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "targetDoc", 0)));
                        }
                        if (attachRevTargetDoc != null)
                        {
                            // This follows the Revision branch: a null target does nothing, and
                            // otherwise both newdoc and a freshly fetched appendTarget are
                            // returned.
                            indexProcess.CurrentIndexProcess.IndexDocumentAsNewAppendedRevision(
                                attachRevTargetDoc,
                                keywords,
                                GetPropertyFromElement(behaviorsElement, "revComments", String.Empty));

                            Element docElement = GetDocumentAsElement(currentDoc);
                            SoaResponse.AddParameter("newdoc", docElement);
                            Document targetDocInBatch = Document.FromID(Session, attachRevTargetDoc.ID);
                            Element appendTargetElement = GetDocumentAsElement(targetDocInBatch);
                            SoaResponse.AddParameter("appendTarget", appendTargetElement);
                        }
                        break;
                    case BatchIndexingAction.Rendition:
                        Document renTargetDoc = null;
                        using (var _ = Session.Security.OverrideDocumentQuerySecurityChecks())
                        {
                            renTargetDoc = Document.FromID(Session, System.Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "targetDoc", 0)));
                        }
                        if (renTargetDoc != null)
                        {
                            // Unlike the two revision branches, a rendition returns only newdoc.
                            indexProcess.CurrentIndexProcess.IndexDocumentAsRendition(
                                renTargetDoc,
                                keywords,
                                GetPropertyFromElement(behaviorsElement, "revComments", String.Empty));
                            Element docElement = GetDocumentAsElement(currentDoc);
                            SoaResponse.AddParameter("newdoc", docElement);
                        }
                        break;
                    case BatchIndexingAction.DocQA:
                        // The document is marked for rescan in the batch's scan queue, and the
                        // batch is flagged for QA rescan. This branch makes no explicit Save call,
                        // unlike DocManager.
                        currentDoc.MarkDocumentForRescan(scanQueueId, true, false);
                        indexProcess.CurrentIndexProcess.Batch.MarkedForQaRescan = true;
                        break;
                    case BatchIndexingAction.PageQA:
                        long pid = Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "pageId", -1));
                        using (var _ = Session.Security.OverrideDocumentTypePrivilegeChecks(
                            DocumentPrivilege.Delete_Document,
                            DocumentPrivilege.Delete_Page))
                        {
                            // pid must be a valid page index. For example, with 3 pages a pid of 3
                            // is skipped. The batch is still flagged for QA rescan even when no
                            // page is marked.
                            if (pid > -1 && currentDoc.DefaultRenditionOfLatestRevision.Pages.Count > pid)
                            {
                                currentDoc.SetPageRescanInfo(Meldanix.Common.OnBaseUtility.ConvertToInt32(pid), scanQueueId, true, false);
                            }
                        }
                        indexProcess.CurrentIndexProcess.Batch.MarkedForQaRescan = true;
                        break;
                    case BatchIndexingAction.DocManager:
                        currentDoc.MarkDocumentNeedsManagerAttention(scanQueueId, false);
                        indexProcess.CurrentIndexProcess.Batch.MarkedForManagerResolution = true;
                        // Only this branch saves the batch explicitly after setting its flag.
                        indexProcess.CurrentIndexProcess.Batch.Save();
                        break;
                    default:
                        break;
                }

                // The cached item is removed after every action on a positioned item, so the next
                // request for inum loads it again.
                ItemCacher.RemoveDocument(this.Session, inum);
            }
        }

        #endregion Meldanix.Core.BatchProcess.IndexingOperation

        #region Meldanix.Core.BatchProcess.ICAPVerificationManipulationOperation

        /// <summary>
        /// Uses the same setup as IndexingOperation but handles only DeletePage and Split. No
        /// keywords are built, no custom actions are removed, and there is no undo. Every other
        /// action falls to the default branch, and the item is still evicted from the cache.
        /// </summary>
        [ServiceMethod("ICAPVerificationManipulationOperation")]
        [ServiceParameter("batchnum")]
        [ServiceParameter("statusStepID", Optional = true)]
        [ServiceParameter("inum")]
        [ServiceParameter("behaviors")]
        [ServiceParameter("newdoc", out_ = true, Optional = true)]
        [ServiceParameter("isLocked", out_ = true, Optional = true)]
        private void ICAPVerificationManipulationOperation()
        {
            LicenseManager lic = LicenseManager.GetLicenseManager(Session.DataSourceName);
            // Either of the two product licenses is enough. This check runs before any process is
            // started or any input is read.
            if (!(lic.IsProductLicensed(ProductType.IntelligentCaptureForAP) ||
                lic.IsProductLicensed(ProductType.AppPackForAP)))
            {
                throw new ProductNotLicensedException("Intelligent Capture For AP");
            }

            BatchScanningIndexing.ProcessServiceHelper indexProcess = new BatchScanningIndexing.ProcessServiceHelper(this.Session);

            if (indexProcess.CurrentIndexProcess == null)
            {
                bool isLocked = indexProcess.StartProcess(ManualProcess.BatchIndexingProcess, this.GetRequestProperty("batchnum", (long)0), this.GetRequestProperty("statusStepID", (long)0));
                this.SoaResponse.AddParameter("isLocked", isLocked);
            }

            long inum = this.GetRequestProperty("inum", (long)0);
            if (inum == 0 || ItemCacher.GetDocument(this.Session, inum) is null)
            {
                throw new System.InvalidOperationException(Strings.GetString("STR_RC_DOCUMENTDOESNOTEXIST"));
            }

            Element behaviorsElement = GetRequestElement("behaviors");
            if (behaviorsElement == null)
            {
                throw new ArgumentNullException("behaviors", "The 'behaviors' element can not be null for the IndexingOperation request");
            }

            // No centricity flag, document type or keyword list is read for this operation.
            BatchIndexingAction action = (BatchIndexingAction)this.GetPropertyFromElement(behaviorsElement, "action", -1);

            // set the index into the batch
            if (indexProcess.CurrentIndexProcess.SetCurrentIndex(inum))
            {
                Document currentDoc = indexProcess.CurrentIndexProcess.CurrentDocument;

                switch (action)
                {
                    case BatchIndexingAction.DeletePage:

                        long totalPageCount = 0;
                        using (var _ = Session.Security.OverrideDocumentTypePrivilegeChecks(
                            DocumentPrivilege.Delete_Document,
                            DocumentPrivilege.Delete_Page))
                        {
                            // As in IndexingOperation, a null page list counts as 0 pages, and the
                            // single-page case needs permission to delete the unindexed document.
                            totalPageCount = currentDoc.DefaultRenditionOfLatestRevision.Pages != null ? currentDoc.DefaultRenditionOfLatestRevision.Pages.Count : 0;
                        }

                        bool canDeleteDoc;
                        if (totalPageCount == 1 && !indexProcess.CurrentIndexProcess.Batch.CanDeleteUnIndexedDocument(currentDoc, out canDeleteDoc))
                        {
                            throw new System.InvalidOperationException(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGESTODELETEDOC"));
                        }

                        long pageId = Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "pageId", -1));
                        if (pageId > -1)
                        {
                            Document newdoc = indexProcess.CurrentIndexProcess.DeletePage(pageId);
                            Element deleteNewDocElement = GetDocumentAsElement(newdoc);
                            SoaResponse.AddParameter("newdoc", deleteNewDocElement);
                        }
                        break;

                    case BatchIndexingAction.Split:
                        currentDoc.Refresh();
                        DocumentPageList docPages = new DocumentPageList();
                        using (var _ = Session.Security.OverrideClientPrivilegeChecks(new List<ClientPrivilege> {
                            ClientPrivilege.CreateDocument,
                            ClientPrivilege.Create_Batch }))
                        {
                            docPages = currentDoc.DefaultRenditionOfLatestRevision.Pages;
                        }

                        PageRangeSet pgs = new PageRangeSet();
                        // The split range runs from pageId to the last page. The new document
                        // replaces currentDoc in the newdoc result.
                        pgs.AddRange(Convert.ToInt64(GetPropertyFromElement(behaviorsElement, "pageId", -1)), docPages.Count - 1);
                        currentDoc = indexProcess.CurrentIndexProcess.CreateNewDocument(pgs, true);
                        Element newDocElement = GetDocumentAsElement(currentDoc);
                        SoaResponse.AddParameter("newdoc", newDocElement);
                        break;
                    default:
                        break;
                }

                ItemCacher.RemoveDocument(this.Session, inum);
            }
        }

        #endregion Meldanix.Core.BatchProcess.ICAPVerificationManipulationOperation

        /// <summary>
        /// Moves every FirstPass document of the current batch into a newly created batch on the
        /// same scan queue, marked with the sub-batch custom flag and forced to
        /// PendingManagerApproval. This requires the clinical indexing license. With no active
        /// process, no batch, or no FirstPass documents, no parameters are returned.
        /// </summary>
        [ServiceMethod("GECentricityRouteIndexedBatchDocuments")]
        [ServiceParameter("newBatchId", out_ = true, Optional = true)]
        [ServiceParameter("numDocsAdded", out_ = true, Optional = true)]
        private void GECentricityRouteIndexedBatchDocuments()
        {
            LicenseManager lic = LicenseManager.GetLicenseManager(Session.DataSourceName);
            if (!(lic.IsProductLicensed(ProductType.ClinicalIndexingForGE)))
            {
                throw new ProductNotLicensedException("Clinical Indexing For GE Centricity");
            }

            BatchScanningIndexing.ProcessServiceHelper indexProcess = new BatchScanningIndexing.ProcessServiceHelper(this.Session);

            if (indexProcess.CurrentIndexProcess != null)
            {
                BatchScan batch = indexProcess.CurrentIndexProcess.Batch;
                if (batch != null)
                {
                    DocumentList docs = new DocumentList();
                    // Only documents still in FirstPass status are moved. Documents that have
                    // already been indexed stay in the original batch.
                    docs.AddRange(batch.Documents.Where<Document>(doc => doc.Status == DocumentStatus.FirstPass));

                    if (docs.Count > 0)
                    {
                        BatchScan newBatch = BatchScan.CreateBatch(Session, batch.ScanQueue, Meldanix.Common.Core.CustomBatchFlags.GECentricitySubBatch);
                        BatchLockStatus batchStatus;
                        // If the insert lock cannot be taken, no documents are moved and
                        // numDocsAdded is absent. The new batch ID is still returned and the
                        // process is still reloaded.
                        if (newBatch.TryLock(LockType.LockForInsert, out batchStatus))
                        {
                            // Changes in the current process are committed before its documents
                            // are added to the new batch.
                            indexProcess.CurrentIndexProcess.CommitChangesMadeInCurrentIndexProcess();
                            newBatch.Name = batch.Name;

                            newBatch.AddDocuments(docs, DocumentStatus.FirstPass, false);
                            // The status is forced, the batch is logged and closed, and only then
                            // is the lock released, so the new batch stays locked until it is
                            // fully set up.
                            ScanProcessManager.ForceBatchToStatus(Session, newBatch, BatchStatus.PendingManagerApproval);
                            new BatchScanDataAccess(Session).LogIndexProcessInBatchProcessLog(newBatch);
                            newBatch.Close(true, false);
                            newBatch.TryUnlock(LockType.LockForInsert);

                            SoaResponse.AddParameter("numDocsAdded", docs.Count);
                        }
                        // The process reloads its documents whether or not the lock was obtained.
                        indexProcess.CurrentIndexProcess.ReloadDocumentsInCurrentIndexProcess();

                        SoaResponse.AddParameter("newBatchId", newBatch.ID);
                    }
                }
            }
        }

        /// <summary>
        /// Produces two independent results. docList holds matching documents when appending or
        /// previous-revision checking is enabled. The comment and prompt flags are set when
        /// revision checking or a forced prompt applies and matching-document appending is off.
        /// </summary>
        [ServiceMethod("GetMatchingDocsBasedOnKeywords")]
        [ServiceParameter("docId")]
        [ServiceParameter("dtID")]
        [ServiceParameter("sqId")]
        [ServiceParameter("batchId", Optional = true)]
        [ServiceParameter("kList", Optional = true)]
        [ServiceParameter("ufKwds", Optional = true)]
        [ServiceParameter("centricity", Optional = true)]
        [ServiceParameter("stepId", Optional = true)]
        [ServiceParameter("docList", out_ = true, Optional = true)]
        [ServiceParameter("allowComments", out_ = true, Optional = true)]
        [ServiceParameter("requireComments", out_ = true, Optional = true)]
        [ServiceParameter("noCommentsOnFirstRevision", out_ = true, Optional = true)]
        [ServiceParameter("promptForRevision", out_ = true, Optional = true)]
        private void GetMatchingDocsBasedOnKeywords()
        {
            // we need to see if we are going to append the doc to another doc based on keyword matching
            long docId = Convert.ToInt64(GetRequestProperty("docId", (long)0));
            // Missing IDs are read as 0, and a missing centricity is read as false.
            long dtID = Convert.ToInt64(GetRequestProperty("dtID", (long)0));
            long scanQueueId = Convert.ToInt64(GetRequestProperty("sqId", (long)0));
            long batchId = Convert.ToInt64(GetRequestProperty("batchId", (long)0));
            bool centricity = GetRequestProperty("centricity", false);
            long stepId = Convert.ToInt64(GetRequestProperty("stepId", (long)0));

            // load the document type
            DocumentType docType = DocumentType.GetDocumentTypes(Session).Find(dtID);           

            // load the appended settings for the doc type
            ScanQueue scanQueue = (from sq in ScanQueue.GetScanQueues(Session)
                                   where sq.ID == scanQueueId
                                   select sq).FirstOrDefault();
            // The scan queue is validated before the document type, although the type was loaded
            // first. Each failure throws its own ArgumentException.
            if (scanQueue is null)
            {
                throw new ArgumentException("scanqueue cannot be null");
            }

            if (docType is null)
            {
                throw new ArgumentException("doctype cannot be null");
            }

            // A step is loaded only for queues with a custom scan process. Otherwise a null step
            // is passed when the settings are resolved.
            BatchDocumentStep batchDocStep = (scanQueue.CustomScanProcess) ? BatchDocumentStep.FromID(this.Session, stepId, false) : null;
            AppendAndRevisionSettings appendRevisionSettings = BatchScan.GetAppendAndRevisionSettings(scanQueue, batchDocStep);

            if (appendRevisionSettings.AppendMatchingDocuments ||
                appendRevisionSettings.CheckPreviousRevision)
            {
                // load the keywords for the doc
                Document currentDoc = null;
                // The current document is read under a query security override. A missing docId is
                // read as 0.
                using (var _ = Session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    currentDoc = Document.FromID(Session, docId);
                }
                KeywordRecordList keywords = null;

                ElementList kList = this.GetRequestElementList("kList");
                if (kList == null)
                {
                    kList = getUnityFormKeywordsAlongWithExtraKeywords(Session, docType, currentDoc, GetRequestElement("ufKwds"));
                }

                // Keywords are built as in IndexingOperation. Here the centricity path skips
                // GetGECentricityKeywordsFromElementList, and keywords stays null when no element
                // list is found.
                if (kList != null)
                {
                    if (centricity)
                    {
                        keywords = GetMappedOnBaseKeywords(docType, kList);
                    }
                    else
                    {
                        keywords = getKeywordRecordListFromElementList(Session, docType, kList);
                    }
                }

                // are there any matching docs for append
                List<MatchingDocumentInfo> docList = Meldanix.Core.Batch.BatchScan.GetExistingDocumentsMatchedOnKeywords(Session, currentDoc, docType, keywords, appendRevisionSettings, false);

                // The match list is serialized with MatchingDocumentInfo.Serializer, even when it
                // is empty.
                SoaResponse.AddParameter("docList", MatchingDocumentInfo.Serializer.CreateElementList(docList));
            }

            if ((appendRevisionSettings.CheckPreviousRevision || appendRevisionSettings.ForcePrompt) &&
                !(appendRevisionSettings.AppendMatchingDocuments))
            {
                // allowComments requires a revisable type whose comments are not disabled, and
                // requireComments also needs ForceComment. For example, Revisable true,
                // DisableComments false, ForceComment true and AssumeNewRevision true give allow
                // true, require true and promptForRevision false.
                bool dtHasComments = docType.Options.Revisable && !docType.Options.DisableComments;
                bool dtForceComments = dtHasComments && docType.Options.ForceComment;

                SoaResponse.AddParameter("allowComments", dtHasComments);
                SoaResponse.AddParameter("requireComments", dtForceComments);
                SoaResponse.AddParameter("noCommentsOnFirstRevision", dtHasComments && docType.Options.SaveFirstRevisionNoComment);
                SoaResponse.AddParameter("promptForRevision", docType.Options.Revisable && !docType.Options.AssumeNewRevision);
            }
        }

        /// <summary>
        /// Reports whether the workstation has at least one of the requested products registered.
        /// productList is a comma-separated list of numeric ProductType values.
        /// </summary>
        [ServiceMethod("CheckScanRegistration")]
        [ServiceParameter("productList")]
        [ServiceParameter("registered", out_ = true)]
        private void CheckScanRegistration()
        {
            RegisteredWorkstationProductList regProds = this.Session.Workstation.RegisteredProducts;
            string[] strProductTypes = (this.GetRequestProperty("productList", String.Empty)).Split(',');

            List<ProductType> productTypes = new List<ProductType>();
            foreach (string strProdcutType in strProductTypes)
            {
                long temp = -1;
                // Entries that are not whole numbers are skipped. For example, "12,abc,40" checks
                // 12 and 40. An empty list yields a single empty entry that does not parse, so
                // registered stays false.
                if (long.TryParse(strProdcutType, out temp))
                {
                    productTypes.Add((ProductType)temp);
                }
            }

            bool registered = false;
            foreach (ProductType prodtype in productTypes)
            {
                // The results are combined with OR, so one registered product is enough. The loop
                // checks every entry and does not stop early.
                registered |= (regProds.FindByProductType(prodtype) != null);
            }

            SoaResponse.AddParameter("registered", registered);
        }

        [ServiceMethod("GetPivotYear")]
        [ServiceParameter("PivotYear", out_ = true, Optional = true)]
        private void GetPivotYear()
        {
            // The pivot year is read from the system properties of the session's data source.
            SoaResponse.AddParameter("PivotYear", SystemProperties.GetSystemProperties(this.Session.DataSourceName).PivotYear);
        }
    }
}
