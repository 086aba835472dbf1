/*
 * Splits a stream of scanned pages into documents and applies bar code, patch code and blank-page
 * rules to each page as it passes through a scanning pipeline. ApplyAsync impersonates the
 * supplied identity and hands each page to ApplyInternal. On the first page, ApplyInternal records
 * the starting document type and keywords. For each page it lets the bar code manager read the bar
 * codes, then turns the result into page deletions, document breaks, document type changes and
 * keyword carry-over. Pages since the last break are tracked as the current document; in delayed
 * mode they are returned only once that document ends or Complete runs, stamped with the keyword
 * records and unique bar code names. Decisions depend on flags left by the previous page, so pages
 * are handled one at a time in scan order.
 */
using Meldanix.BarCodes;
using Meldanix.BarCodes.Messages;
using Meldanix.BarCodes.Recognition;
using Meldanix.Common;
using Meldanix.Common.Core.Scanning;
using Meldanix.Core.BarcodeRecognition;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Impersonation;
using Meldanix.Public.Generic;
using Meldanix.Scanning;
using Meldanix.Scanning.Messages;
using Meldanix.Scanning.OnBase;
using Meldanix.Scanning.Pipeline;
using Meldanix.ServiceModel.Messages;
using Meldanix.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Guard = Meldanix.Common.Guard;
using Element = Meldanix.Types.Element;
using DocumentInfo = Meldanix.Scanning.Pipeline.DocumentInfo;

namespace Meldanix.Core.Scanning
{
    /// <summary>
    /// Pipeline filter used as ApplyAsync once per page, then Complete at the end of the scan, then
    /// Dispose to release the background session.
    /// </summary>
    public sealed class BarCodeProcessingFilter : IFilter<IPageInfo>
    {
        /// <summary>
        /// Pages seen since the last document break. Their shared Document gives _currentDocument,
        /// and their count of non-deleted pages is checked against the page limit.
        /// </summary>
        private readonly List<IPageInfo> _currentDocumentPages = new List<IPageInfo>();
        private readonly ISet<DocumentInfo> _previouslySeenDocuments = new HashSet<DocumentInfo>();
        /// <summary>
        /// Set by CheckKeywords for the previous page; on a duplex scan, the next page can be
        /// discarded as the back of a keyword sheet.
        /// </summary>
        private bool _previousPageHasKeywords;
        /// <summary>
        /// Set by CheckDocumentType for the previous page; used the same way for the back of a
        /// document type sheet.
        /// </summary>
        private bool _previousPageHasDocumentType;
        /// <summary>
        /// Set by ProcessPatchCodes; lets the back side of a duplex patch sheet be discarded.
        /// </summary>
        private bool _previousPageHasPatchCode;
        /// <summary>
        /// Guards the one-time capture of the original document type and keyword list from the
        /// first page.
        /// </summary>
        private bool _barCodeProcessingStarted;
        /// <summary>
        /// When true, pages are held back and returned in whole-document groups; when false, each
        /// page is returned from the call that received it.
        /// </summary>
        private bool _isDelayingPages;
        /// <summary>
        /// Set by CompleteBarcodeDocument while a page is processed, so the pages held before that
        /// page are released; reset as soon as the page has been added.
        /// </summary>
        private bool _isAtEndOfDocument;
        /// <summary>
        /// Overwritten whenever a page supplies PagesPerDocument; otherwise the last supplied value
        /// stays in force for later pages.
        /// </summary>
        private long _pagesPerDocument = 9223372036854775807L;
        /// <summary>
        /// Pipe-joined names of the unique bar codes from the most recently evaluated page; stamped
        /// on released pages in delayed mode and emptied after each release.
        /// </summary>
        private string _uniqueBarCodeKeyTypeNames = string.Empty;
        private readonly Session _session;
        private readonly WindowsIdentityImpersonationHelper _identity;
        private readonly BarcodeManager _barCodeManager = new BarcodeManager();
        private readonly IBarcodeProperties _barCodeProperties;
        private readonly ScanMode _scanMode;
        /// <summary>
        /// Keyword records applied to outgoing pages. Stays null until first assigned; grows by
        /// MIKG records, is replaced by script or keyword set updates, and is emptied on some
        /// separations.
        /// </summary>
        private IReadOnlyCollection<Element> _lastKnownKeywordRecords;
        /// <summary>
        /// Ensures the non-delayed path seeds _lastKnownKeywordRecords from the original keyword
        /// list once per filter instance.
        /// </summary>
        private bool _areLastKnownKeywordRecordsInitializedForBatch;

        /// <summary>
        /// Bar code properties are resolved up front and a missing result throws, so later methods
        /// can use _barCodeProperties without null checks. Delay mode is never enabled for
        /// IndexOnly scans. Otherwise it comes from the append settings, or from the process step
        /// settings. The step is looked up only for a custom scan process; other queues pass a null
        /// step.
        /// </summary>
        public BarCodeProcessingFilter(Session session, WindowsIdentityImpersonationHelper identity, ScanQueue scanQueue, ScanStart scanStart)
        {
            Guard.VerifyArgumentNotNull(session);
            Guard.VerifyArgumentNotNull(identity);
            Guard.VerifyArgumentNotNull(scanQueue);
            Guard.VerifyArgumentNotNull(scanStart);
            // Work runs on a separate background session connected from the caller's session;
            // Dispose disposes this one, not the caller's.
            _session = BackgroundSession.Connect(session);
            _identity = identity;
            _scanMode = scanStart.ScanMode;
            _barCodeProperties = GetScanTimeBarCodeProperties(_session, scanQueue, scanStart);
            if (_barCodeProperties == null)
            {
                throw new InvalidOperationException("Failed to load bar code properties");
            }
            if (_scanMode != ScanMode.IndexOnly)
            {
                _isDelayingPages = _barCodeProperties.Settings.BarcodeAppendEntireDocument || _barCodeProperties.Settings.BarcodeAppendMatches;
                if (!_isDelayingPages)
                {
                    BatchDocumentStep batchDocumentStep = scanQueue.CustomScanProcess ? Meldanix.Core.Batch.Routing.BatchDocumentStep.FromID(_session, scanStart.StepID) : null;
                    Meldanix.Core.Batch.ProcessStepSettings processStepSettings = new Meldanix.Core.Batch.ProcessStepSettings(scanQueue, batchDocumentStep);
                    _isDelayingPages = processStepSettings.AppendMatchingDocuments;
                }
            }
        }

        /// <summary>
        /// Recomputed on every access: null when no pages are held, else the single distinct
        /// document of the held pages. SingleOrDefault throws if held pages refer to more than one
        /// distinct document, so held pages must always share one.
        /// </summary>
        private DocumentInfo _currentDocument => _currentDocumentPages.Select((IPageInfo page) => page.Document).Distinct().SingleOrDefault();

        public bool IsThreadSafe => false;

        /// <summary>
        /// Messages raised during processing are appended to the page's own Messages collection, so
        /// they travel with the page. The impersonation scope covers the whole synchronous run, and
        /// the result is wrapped in an already-completed task.
        /// </summary>
        public Task<IEnumerable<IPageInfo>> ApplyAsync(IPageInfo page)
        {
            using (_identity.Impersonate())
            {
                AsyncMessageForwarder<Message> messageTarget = new AsyncMessageForwarder<Message>(delegate (Message message)
                {
                    page.Messages.Add(message);
                }, new MessageForwarderOptions
                {
                    BoundedCapacity = -1
                });
                IEnumerable<IPageInfo> response = this.ApplyInternal(page, messageTarget);
                return Task.FromResult(response);
            }
        }

        /// <summary>
        /// At the end of the scan, the last document's MIKG records are folded into the last known
        /// keyword records. In delayed mode the remaining held pages are then returned with those
        /// records. In non-delayed mode every page was already returned, so nothing is returned and
        /// the held list is left as it is.
        /// </summary>
        public IEnumerable<IPageInfo> Complete()
        {
            IPageInfo pageInfo = this._currentDocumentPages.LastOrDefault();
            if (pageInfo != null)
            {
                this.ProcessMIKGs(this._barCodeManager, pageInfo);
            }
            if (!this._isDelayingPages)
            {
                return Enumerable.Empty<IPageInfo>();
            }
            List<IPageInfo> response = new List<IPageInfo>(this._currentDocumentPages);
            this._currentDocumentPages.Clear();
            this.ApplyKeywordsAndUniqueBarCodesOnCompletedPages(response, this._lastKnownKeywordRecords);
            this._uniqueBarCodeKeyTypeNames = string.Empty;
            return response;
        }

        public void Dispose()
        {
            this._session.Dispose();
        }

        /// <summary>
        /// Returns the pages that leave the filter for this call: in non-delayed mode just this
        /// page; in delayed mode the pages of a document that ended, often empty. Patch and
        /// blank-page rules run even when bar code processing is off or the scan is IndexOnly.
        /// </summary>
        private ICollection<IPageInfo> ApplyInternal(IPageInfo page, IMessageTarget<Message> messageTarget)
        {
            if (!this._barCodeProcessingStarted)
            {
                // First page only: these originals are what the document type and keywords revert
                // to after separations.
                this._barCodeProperties.OriginalDocTypeID = page.Document.DocumentTypeID;
                this._barCodeProperties.CurrentDocTypeID = page.Document.DocumentTypeID;
                this._barCodeProperties.OriginalKeywordList = new ElementList("kr");
                IEnumerable<Element> enumerable = page.KeywordRecords;
                foreach (Element item in enumerable ?? Enumerable.Empty<Element>())
                {
                    this._barCodeProperties.OriginalKeywordList.AddFast(item);
                }
                this._barCodeProperties.CurrentDefaultKeywordSet = BarcodeDefaultKeywordHelper.ExtractDefaultKeywords(this._barCodeProperties.OriginalKeywordList);
                if (this._barCodeProperties.BarcodeProcess != null)
                {
                    messageTarget.Send(new BarCodeProcessingStartedMessage());
                }
                if (this._barCodeProperties.Settings.ArePatchCodesEnabled())
                {
                    messageTarget.Send(new PatchCodeProcessingStartedMessage());
                }
                this._barCodeProcessingStarted = true;
            }
            // Snapshot taken before this page can change keywords, so pages of the previous
            // document released below get the records that applied to them, not the new page's.
            IReadOnlyCollection<Element> lastKnownKeywordRecords = this._lastKnownKeywordRecords;
            List<IPageInfo> list = new List<IPageInfo>();
            // A page with no PagesPerDocument value keeps the previous limit.
            this._pagesPerDocument = page.PagesPerDocument ?? this._pagesPerDocument;
            // With bar code processing on, a page arriving with a different document is pulled
            // into the current document unless it asks to start a new one, so breaks come from bar
            // code rules. For example, pages 1 and 2 arriving with separate documents both stay in
            // page 1's document until a rule completes it.
            if (this._currentDocument != null && this._currentDocument != page.Document && this._barCodeProperties.BarcodeProcess != null && !page.ShouldStartNewDocument)
            {
                page.Document = this._currentDocument;
            }
            else if (this._currentDocument != page.Document)
            {
                // A page that keeps its own document starts that document's occurrence counts.
                this._barCodeManager.CurrentDocumentOccurrences = new Dictionary<long, int>();
            }
            // The handler captures this page's number for its messages and is detached after
            // processing, so handlers don't pile up on the shared bar code manager.
            EventHandler<BarCodeMessageEventArgs> eventHandler = delegate (object sender, BarCodeMessageEventArgs args)
            {
                messageTarget.Send(new BarCodeManagerMessage(page.PageNumber, args.Message, args.IsWarning));
            };
            this._barCodeManager.ProgressMessage += eventHandler;
            if (this._scanMode != ScanMode.IndexOnly && this._barCodeProperties.BarcodeProcess != null)
            {
                this._barCodeManager.ProcessPegasusBarcodes(this._barCodeProperties, page.BarCodes);
                // PageLimitReached was set at the end of the previous call, so here it means the
                // previous page filled its document.
                if (this._barCodeManager.PageLimitReached)
                {
                    BarcodeDefaultKeywordHelper.ProcessDefaultKeywordsForDocument(this._session, this._barCodeManager.PreviousDocTypeID, this._barCodeProperties);
                }
                this._barCodeProperties.Indexed = (this._scanMode == ScanMode.AutoIndex);
                this._barCodeProperties.Duplex = page.IsDuplex;
                // While _pagesPerDocument still holds long.MaxValue, meaning no page has supplied
                // a limit yet, the page limit is capped at int.MaxValue.
                this._barCodeProperties.PageLimit = Convert.ToInt32(Math.Min(this._pagesPerDocument, int.MaxValue));
                this.EvaluateBarCodeResults(this._barCodeManager, this._barCodeProperties, page, messageTarget);
                // Must follow evaluation: the page's counts and MIKG values are merged into the
                // document only after any document break from this page has reset the document
                // counts.
                BarCodeProcessingFilter.TransferCurrentPageDataToCurrentDocument(this._barCodeManager);
                if (this._barCodeManager.KeywordsSet && this.CheckBarcodeKeywordProperties(this._barCodeManager, this._barCodeProperties))
                {
                    this.AddDocumentMIKGsToKnownKWRecords(this._barCodeManager);
                }
                this._barCodeManager.ResetCurrentFlags();
            }
            this.ProcessPatchCodes(page, messageTarget);
            this.ProcessBlankPage(page, messageTarget);
            // A break on this page, or a page with a new document, releases the earlier pages; the
            // current page then starts the new held list.
            if (this._isAtEndOfDocument || page.Document != this._currentDocument)
            {
                list.AddRange(this._currentDocumentPages);
                this._currentDocumentPages.Clear();
            }
            this._currentDocumentPages.Add(page);
            this._isAtEndOfDocument = false;
            // For example, with a limit of 3 and no duplex adjustment, the third kept page sets
            // the flag and the next page's evaluation completes the document. With AdjustDuplex an
            // odd page number never sets it, so a sheet's front and back are not split.
            long keptPageCount = this._currentDocumentPages.LongCount((IPageInfo p) => !p.IsMarkedForDeletion);
            this._barCodeManager.PageLimitReached = (keptPageCount >= this._pagesPerDocument && (!page.AdjustDuplex || page.PageNumber % 2L == 0L));
            this._barCodeManager.ProgressMessage -= eventHandler;
            // Delayed path: the released pages get the keyword snapshot from before this page, and
            // the unique names are emptied only when something was released.
            if (this._isDelayingPages)
            {
                this.ApplyKeywordsAndUniqueBarCodesOnCompletedPages(list, lastKnownKeywordRecords);
                if (list.Count > 0)
                {
                    this._uniqueBarCodeKeyTypeNames = string.Empty;
                }
                // The minimum-occurrence check runs against the document of the newest page. The
                // document occurrence counts are reset only when a document is completed.
                this.CheckMinimumOccurences(this._barCodeManager, this._barCodeProperties, page.Document);
                return list;
            }
            // Non-delayed path: the page gets the current keyword records at once; on the first
            // use they are seeded from the original keyword list if still null.
            if (this._scanMode != ScanMode.IndexOnly)
            {
                if (!this._areLastKnownKeywordRecordsInitializedForBatch)
                {
                    this._lastKnownKeywordRecords = this._lastKnownKeywordRecords ?? this._barCodeProperties.OriginalKeywordList.ToArray();
                    this._areLastKnownKeywordRecordsInitializedForBatch = true;
                }
                page.KeywordRecords = this._lastKnownKeywordRecords;
            }
            this.CheckMinimumOccurences(this._barCodeManager, this._barCodeProperties, page.Document);
            return new IPageInfo[1]
            {
            page
            };
        }

        /// <summary>
        /// A page that is marked for deletion and carried unique bar codes passes their names on to
        /// the next page, so with BarcodeAppendMatches they are not lost with it. For example, page
        /// A with unique codes is deleted and page B has none: B still receives the names. With
        /// BarcodeAppendEntireDocument every page gets them.
        /// </summary>
        private void ApplyKeywordsAndUniqueBarCodesOnCompletedPages(IReadOnlyCollection<IPageInfo> completedPages, IReadOnlyCollection<Element> keywordRecords)
        {
            bool previousDroppedHadUniqueBarCodes = false;
            foreach (IPageInfo completedPage in completedPages)
            {
                completedPage.KeywordRecords = keywordRecords;
                if (this._barCodeProperties.Settings.BarcodeAppendEntireDocument || (this._barCodeProperties.Settings.BarcodeAppendMatches && (completedPage.HasUniqueBarCodes || previousDroppedHadUniqueBarCodes)))
                {
                    completedPage.UniqueBarCodeKeyTypeNames = this._uniqueBarCodeKeyTypeNames;
                }
                previousDroppedHadUniqueBarCodes = (completedPage.HasUniqueBarCodes && completedPage.IsMarkedForDeletion);
            }
        }

        /// <summary>
        /// The back-side check reads the flag left by the previous page, so it runs before this
        /// page updates the flag. With SeparateOnPatchPage the patch page is given a fresh document
        /// and so becomes the first page of the next document.
        /// </summary>
        private void ProcessPatchCodes(IPageInfo page, ISyncMessageTarget<Message> messageTarget)
        {
            Guard.VerifyArgumentNotNull(page, "page");
            Guard.VerifyArgumentNotNull(messageTarget, "messageTarget");
            if (!page.IsMarkedForDeletion && page.IsDuplex && this._barCodeProperties.Settings.DiscardPatchPageBack && this._previousPageHasPatchCode)
            {
                messageTarget.Send(new PatchCodeDeletedBackOfPageMessage());
                page.IsMarkedForDeletion = true;
            }
            if (page.PatchCodes.Any())
            {
                if (!page.IsMarkedForDeletion && this._barCodeProperties.Settings.DiscardPatchPage)
                {
                    messageTarget.Send(new PatchCodeDeletedPageMessage());
                    page.IsMarkedForDeletion = true;
                }
                if (this._barCodeProperties.Settings.SeparateOnPatchPage)
                {
                    CompleteDocument(this._barCodeManager, this._barCodeProperties, page);
                    messageTarget.Send(new PatchCodeStartedNewDocumentMessage());
                }
                this._previousPageHasPatchCode = true;
                BarCodeProcessingFilter.CheckForDocTypeRevertToInitial(this._barCodeProperties, page.Document, messageTarget);
            }
            else
            {
                this._previousPageHasPatchCode = false;
            }
        }

        /// <summary>
        /// A page counts as blank when its image data is shorter than the Threshold setting; for
        /// example, a 1,500-byte stream with a threshold of 2,000 is blank. IsBlank is set only
        /// when blank pages are maintained, and then the page is never discarded.
        /// </summary>
        private void ProcessBlankPage(IPageInfo page, ISyncMessageTarget<Message> messageTarget)
        {
            bool isBlank = false;
            using (Stream stream = page.OpenDataStream())
            {
                if (stream.Length < this._barCodeProperties.Settings.Threshold)
                {
                    isBlank = true;
                }
            }
            if (isBlank)
            {
                page.IsBlank = this._barCodeProperties.Settings.MaintainBlankPages;
                if (this._barCodeProperties.Settings.SeparateOnBlankPage)
                {
                    CompleteDocument(this._barCodeManager, this._barCodeProperties, page);
                    if (!this._barCodeProperties.Settings.KeepCommonPreIndex && !this._barCodeProperties.Settings.KeepCommonKeywords)
                    {
                        // Separating on a blank page drops carried keywords unless pre-index or
                        // common keywords are to be kept.
                        this._lastKnownKeywordRecords = new Element[0];
                    }
                    BarCodeProcessingFilter.CheckForDocTypeRevertToInitial(this._barCodeProperties, page.Document, messageTarget);
                    messageTarget.Send(new DocumentStartedByBlankPageSeparationMessage(page.PageNumber));
                }
                if (this._barCodeProperties.Settings.DiscardBlankPage && !this._barCodeProperties.Settings.MaintainBlankPages && !page.IsMarkedForDeletion)
                {
                    messageTarget.Send(new PageDeletedByBlankPageSeparationMessage(page.PageNumber));
                    page.IsMarkedForDeletion = true;
                }
            }
        }

        /// <summary>
        /// Order matters here. The duplex back-side discards read the previous page's flags before
        /// CheckDocumentType and CheckKeywords overwrite them for this page. Document type and date
        /// from the properties are then written to the page's document, which may already be a
        /// fresh one from a break above.
        /// </summary>
        private void EvaluateBarCodeResults(BarcodeManager barCodeManager, IBarcodeProperties properties, IPageInfo page, ISyncMessageTarget<Message> messageTarget)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(page, "page");
            Guard.VerifyArgumentNotNull(messageTarget, "messageTarget");
            if (barCodeManager.DeletePageByScript)
            {
                page.IsMarkedForDeletion = true;
            }
            if (properties.Duplex)
            {
                if (this._previousPageHasKeywords && properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardKeywordBackOfPage) && !page.IsMarkedForDeletion)
                {
                    messageTarget.Send(new BarCodeDiscardedKeywordBackMessage(page.PageNumber));
                    page.IsMarkedForDeletion = true;
                }
                if (this._previousPageHasDocumentType && properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardDocumentTypeBackOfPage) && !page.IsMarkedForDeletion)
                {
                    messageTarget.Send(new BarCodeDiscardedDocumentTypeBackMessage(page.PageNumber));
                    page.IsMarkedForDeletion = true;
                }
            }
            // A document type bar code that did not set a new type still marks the page, and
            // removes it unless bar codes stay on the new document.
            if (barCodeManager.DocTypeFound && !barCodeManager.DocTypeSet && properties.BarcodeProcess.HasProcessType(BarcodeProcessType.SeparateDocumentsOnDocumentType))
            {
                if (!properties.BarcodeProcess.HasProcessType(BarcodeProcessType.BarCodeOnNewDocument))
                {
                    page.IsMarkedForDeletion = true;
                }
                this._previousPageHasDocumentType = true;
            }
            if (barCodeManager.SplitDocumentBasedOnUnique)
            {
                this.CompleteDocument(barCodeManager, properties, page);
                messageTarget.Send(new DocumentStartedByBarCodeMessage());
            }
            this._previousPageHasDocumentType = this.CheckDocumentType(barCodeManager, properties, page, messageTarget);
            if (barCodeManager.KeywordsUpdatedByScript && properties.CurrentKeywordSet != null)
            {
                this._lastKnownKeywordRecords = properties.CurrentKeywordSet.ToArray();
            }
            this._previousPageHasKeywords = this.CheckKeywords(barCodeManager, properties, page, messageTarget);
            if (properties.CurrentDocumentDate.HasValue)
            {
                page.Document.DocumentDate = properties.CurrentDocumentDate;
            }
            page.Document.DocumentTypeID = properties.CurrentDocTypeID;
            // For example, two unique bar codes named A and B give "A|B"; no unique bar codes give
            // an empty string.
            this._uniqueBarCodeKeyTypeNames = string.Join("|", from ubc in this._barCodeManager.UniqueBarcodeSet
                                                               select ubc["Name"].ToString());
            page.HasUniqueBarCodes = this._barCodeManager.UniqueBarCodesFound;
        }

        /// <summary>
        /// Returns true only when this page set a document type by bar code, not by reversion. The
        /// result becomes the previous-page flag used to discard the back of that sheet. Without
        /// SetNewDocumentTypeOnPage the page starts a new document. Unless BarCodeOnNewDocument is
        /// set, the page is discarded.
        /// </summary>
        private bool CheckDocumentType(BarcodeManager barCodeManager, IBarcodeProperties properties, IPageInfo page, ISyncMessageTarget<Message> messageTarget)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(page, "page");
            Guard.VerifyArgumentNotNull(messageTarget, "messageTarget");
            if (!barCodeManager.DocTypeSet || barCodeManager.DocTypeSetByReversion)
            {
                return false;
            }
            if (!properties.BarcodeProcess.HasProcessType(BarcodeProcessType.SetNewDocumentTypeOnPage))
            {
                this.CompleteBarcodeDocument(barCodeManager, properties, page);
                messageTarget.Send(new DocumentStartedByBarCodeMessage());
            }
            if (!properties.BarcodeProcess.HasProcessType(BarcodeProcessType.BarCodeOnNewDocument) && !page.IsMarkedForDeletion)
            {
                messageTarget.Send(new BarCodeDiscardedDocumentTypeMessage(page.PageNumber));
                page.IsMarkedForDeletion = true;
            }
            return true;
        }

        /// <summary>
        /// Returns true when this page set keywords; that becomes the previous-page flag for
        /// discarding the back of a keyword sheet. Without keywords, a reached page limit still
        /// breaks the document and decides whether keywords carry over.
        /// </summary>
        private bool CheckKeywords(BarcodeManager barCodeManager, IBarcodeProperties properties, IPageInfo page, ISyncMessageTarget<Message> messageTarget)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(page, "page");
            Guard.VerifyArgumentNotNull(messageTarget, "messageTarget");
            if (barCodeManager.KeywordsUpdatedByScript && properties.CurrentKeywordSet != null)
            {
                this._lastKnownKeywordRecords = properties.CurrentKeywordSet.ToArray();
            }
            if (barCodeManager.KeywordsSet)
            {
                if (properties.BarcodeProcess.HasProcessType(BarcodeProcessType.SeparateDocuments))
                {
                    this.CompleteBarcodeDocument(barCodeManager, properties, page);
                    messageTarget.Send(new DocumentStartedByBarCodeMessage());
                    // The null message target makes this reversion silent, unlike the page-limit
                    // branch below.
                    BarCodeProcessingFilter.CheckForDocTypeRevertToInitial(properties, page.Document, null);
                }
                else if (barCodeManager.PageLimitReached && !page.IsMarkedForDeletion)
                {
                    this.CompleteBarcodeDocument(barCodeManager, properties, page);
                    messageTarget.Send(new DocumentStartedByPageLimitMessage(page.PageNumber));
                    BarCodeProcessingFilter.CheckForDocTypeRevertToInitial(properties, page.Document, messageTarget);
                }
                if (this.CheckBarcodeKeywordProperties(barCodeManager, properties) && properties.CurrentKeywordSet != null)
                {
                    this._lastKnownKeywordRecords = properties.CurrentKeywordSet.ToArray();
                }
                if (barCodeManager.KeywordFound && properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardPageWithKeywords) && !page.IsMarkedForDeletion)
                {
                    messageTarget.Send(new BarCodeDiscardedKeywordMessage(page.PageNumber));
                    page.IsMarkedForDeletion = true;
                }
                return true;
            }
            if (barCodeManager.PageLimitReached && !page.IsMarkedForDeletion)
            {
                this.CompleteBarcodeDocument(barCodeManager, properties, page);
                messageTarget.Send(new DocumentStartedByPageLimitMessage(page.PageNumber));
                bool revertedDocumentType = false;
                // Reverts only when no document type was set by bar code and the type has changed
                // since the first page; a reversion stops KeepKeywords, but not
                // KeepCommonKeywords, from carrying keywords over.
                if (!barCodeManager.DocTypeSet && properties.Settings.RevertToInitialDocumentType && properties.OriginalDocTypeID != properties.CurrentDocTypeID)
                {
                    properties.CurrentDocTypeID = properties.OriginalDocTypeID;
                    page.Document.DocumentTypeID = properties.CurrentDocTypeID;
                    messageTarget.Send(new BarCodeRevertedToInitialDocumentTypeMessage());
                    revertedDocumentType = true;
                }
                if (properties.Settings.KeepCommonKeywords || (!revertedDocumentType && properties.Settings.KeepKeywords))
                {
                    barCodeManager.KeywordsSet = true;
                    properties.CurrentKeywordSet = (properties.CurrentKeywordSet ?? properties.OriginalKeywordList);
                    this._lastKnownKeywordRecords = properties.CurrentKeywordSet.ToArray();
                }
                else
                {
                    ((ServiceObjectList<Element>)properties.CurrentKeywordSet)?.Clear();
                    this._lastKnownKeywordRecords = new Element[0];
                    barCodeManager.ClearPreviousKeywordSet();
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only when folder keywords are kept (ClearFolderKeywords off or
        /// KeepCommonKeywords on) and a script updated the keywords; every other combination
        /// returns true.
        /// </summary>
        private bool CheckBarcodeKeywordProperties(BarcodeManager barCodeManager, IBarcodeProperties properties)
        {
            if (!properties.Settings.ClearFolderKeywords || properties.Settings.KeepCommonKeywords)
            {
                if (barCodeManager.DocTypeSet || barCodeManager.KeywordsUpdatedByScript || barCodeManager.SplitDocumentBasedOnUnique)
                {
                    return !barCodeManager.KeywordsUpdatedByScript;
                }
            }
            return true;
        }

        /// <summary>
        /// After the break, keywords carry over when either keep setting is on, starting from the
        /// original list if none is current. A script update is captured instead. Otherwise, unless
        /// folder keywords are cleared, the previous keyword set is cleared. The end-of-document
        /// flag makes ApplyInternal release the held pages.
        /// </summary>
        internal void CompleteBarcodeDocument(BarcodeManager barCodeManager, IBarcodeProperties properties, IPageInfo page)
        {
            this.CompleteDocument(barCodeManager, properties, page);
            if (properties.Settings.KeepCommonKeywords || properties.Settings.KeepKeywords)
            {
                barCodeManager.KeywordsSet = true;
                if (properties.CurrentKeywordSet == null)
                {
                    properties.CurrentKeywordSet = properties.OriginalKeywordList;
                }
            }
            else if (barCodeManager.KeywordsUpdatedByScript)
            {
                this._lastKnownKeywordRecords = properties.CurrentKeywordSet.ToArray();
            }
            else if (!properties.Settings.ClearFolderKeywords && !properties.Settings.KeepCommonKeywords)
            {
                barCodeManager.KeywordsSet = true;
                barCodeManager.ClearPreviousKeywordSet();
            }
            this._isAtEndOfDocument = true;
        }

        /// <summary>
        /// The page becomes the first page of a fresh document; the finished document's MIKG
        /// records are folded in first and its occurrence counts restart from empty.
        /// </summary>
        internal void CompleteDocument(BarcodeManager barCodeManager, IBarcodeProperties properties, IPageInfo page)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(page, "page");
            this.ProcessMIKGs(barCodeManager, page);
            barCodeManager.CurrentDocumentOccurrences = new Dictionary<long, int>();
            page.Document = DocumentInfo.CreateNew(page);
        }

        private void ProcessMIKGs(BarcodeManager barCodeManager, IPageInfo page)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(page, "page");
            this.AddDocumentMIKGsToKnownKWRecords(barCodeManager);
            barCodeManager.CurrentDocumentMIKGs = new ElementList();
        }

        /// <summary>
        /// Builds a new list from a copy, so collections already assigned to earlier pages are not
        /// changed. Records keep accumulating across documents until another assignment replaces
        /// the field.
        /// </summary>
        private void AddDocumentMIKGsToKnownKWRecords(BarcodeManager barCodeManager)
        {
            List<Element> list = this._lastKnownKeywordRecords?.ToList() ?? new List<Element>();
            foreach (Element currentDocumentMIKG in barCodeManager.CurrentDocumentMIKGs ?? new ElementList())
            {
                list.Add(currentDocumentMIKG);
            }
            this._lastKnownKeywordRecords = list;
        }

        /// <summary>
        /// Only documents with a positive type ID are checked; others keep their flag unchanged. A
        /// field fails when it has no count for this document. A field without a key type fails
        /// when its count is below the minimum; for example, a minimum of 2 with a count of 1
        /// fails. A key-typed field instead compares the number of matching keyword records with
        /// the minimum.
        /// </summary>
        private void CheckMinimumOccurences(BarcodeManager barCodeManager, IBarcodeProperties properties, DocumentInfo document)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(document, "document");
            if (document.DocumentTypeID > 0L)
            {
                // Materialized once because the lazy iterator would otherwise be walked again for
                // every key-typed field inside Any.
                IReadOnlyCollection<long> keyTypeIDs = BarCodeProcessingFilter.ExtractKeyTypeIDs(this._lastKnownKeywordRecords).ToArray();
                document.FailedMinimumBarCodeOccurrence = properties.BarcodeFields.Where((IBarCodeField field) => field.DocumentTypeID == document.DocumentTypeID).Where((IBarCodeField field) => field.MinOccurrences > 0).Any(delegate (IBarCodeField field)
                {
                    int value;
                    bool hasOccurrences = barCodeManager.CurrentDocumentOccurrences.TryGetValue(field.ID, out value);
                    if (hasOccurrences)
                    {
                        if (field.KeyTypeID <= 0)
                        {
                            return value < field.MinOccurrences;
                        }
                    }
                    return !hasOccurrences || (field.KeyTypeID > 0 && keyTypeIDs.Count((long id) => id == (long)field.KeyTypeID) < field.MinOccurrences);
                });
            }
        }

        /// <summary>
        /// Lazily walks keyword records, recursing into nested "keywords" groups. It yields the ID
        /// of each leaf record that has a non-empty Value, so a key type appears once per filled
        /// value. A null input yields nothing.
        /// </summary>
        private static IEnumerable<long> ExtractKeyTypeIDs(IEnumerable<Element> keywordRecords)
        {
            foreach (Element keywordRecord in keywordRecords ?? Enumerable.Empty<Element>())
            {
                if (keywordRecord.ContainsProperty("keywords"))
                {
                    foreach (long item in ExtractKeyTypeIDs(((IDictionary)keywordRecord.Properties)["keywords"] as IEnumerable<Element>))
                    {
                        yield return item;
                    }
                }
                else if (keywordRecord.GetProperty("Value") != null && !string.IsNullOrEmpty(keywordRecord.GetProperty("Value").ToString()) && keywordRecord.ContainsProperty("ID"))
                {
                    yield return Convert.ToInt64(keywordRecord.GetProperty("ID").ToString());
                }
            }
        }

        /// <summary>
        /// Message target may be null for a silent revert; nothing changes when reversion is off or
        /// the document already has the original type.
        /// </summary>
        internal static void CheckForDocTypeRevertToInitial(IBarcodeProperties properties, DocumentInfo document, ISyncMessageTarget<Message> messageTarget)
        {
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(document, "document");
            if (properties.Settings.RevertToInitialDocumentType && document.DocumentTypeID != properties.OriginalDocTypeID)
            {
                document.DocumentTypeID = properties.OriginalDocTypeID;
                ISyncMessageTarget<Message> syncMessageTarget = messageTarget;
                if (syncMessageTarget != null)
                {
                    syncMessageTarget.Send(new BarCodeRevertedToInitialDocumentTypeMessage());
                }
            }
        }

        /// <summary>
        /// Adds per-page counts into document counts, then empties the page counts. For example,
        /// document {5:1} and page {5:2, 8:1} give document {5:3, 8:1}. Page MIKG values are moved
        /// to the document list the same way.
        /// </summary>
        private static void TransferCurrentPageDataToCurrentDocument(BarcodeManager barCodeManager)
        {
            Guard.VerifyArgumentNotNull(barCodeManager, "barCodeManager");
            foreach (KeyValuePair<long, int> currentPageOccurrence in barCodeManager.CurrentPageOccurrences)
            {
                if (barCodeManager.CurrentDocumentOccurrences.ContainsKey(currentPageOccurrence.Key))
                {
                    barCodeManager.CurrentDocumentOccurrences[currentPageOccurrence.Key] += currentPageOccurrence.Value;
                }
                else
                {
                    barCodeManager.CurrentDocumentOccurrences.Add(currentPageOccurrence.Key, currentPageOccurrence.Value);
                }
            }
            barCodeManager.CurrentPageOccurrences = new Dictionary<long, int>();
            foreach (Element currentPageMIKGValue in barCodeManager.CurrentPageMIKGValues)
            {
                barCodeManager.CurrentDocumentMIKGs.AddFast(currentPageMIKGValue);
            }
            barCodeManager.CurrentPageMIKGValues = new ElementList();
        }

        /// <summary>
        /// A positive step ID takes settings from that step, and yields null if the step is not
        /// found or has none. Without a step, settings come from the queue only when it is not a
        /// bar code queue. A null result makes the constructor throw.
        /// </summary>
        public static IBarcodeProperties GetScanTimeBarCodeProperties(Session session, ScanQueue scanQueue, ScanStart scanStart)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(scanQueue, "scanQueue");
            Guard.VerifyArgumentNotNull(scanStart, "scanStart");
            if (scanStart.StepID > 0)
            {
                BatchDocumentStep batchDocumentStep = Meldanix.Core.Batch.Routing.BatchDocumentStep.FromID(session, scanStart.StepID, true);
                Meldanix.Common.Core.Scanning.IBarcodeProcessorSettings barCodeSettingsIfApplicable = batchDocumentStep?.GetBarCodeSettingsIfApplicable(session);
                if (barCodeSettingsIfApplicable != null)
                {
                    return BarcodeProcessor.PrepareBarcodeProperties(session, barCodeSettingsIfApplicable);
                }
            }
            else if (!scanQueue.BarcodeQueue)
            {
                return BarcodeProcessor.PrepareBarcodeProperties(session, scanQueue);
            }
            return null;
        }
    }
}
