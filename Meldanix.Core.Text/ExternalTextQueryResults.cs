using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.PlatterManagement;
using Meldanix.Impersonation;
using Meldanix.Core.Compression;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Results from an external text search
    /// </summary>
    public class ExternalTextQueryResults : ITextSearchResults, IEnumerator<ITextSearchItem>
    {
        #region members

        private DocumentResults _results;
        private TextSearchProperties _properties;
        private Meldanix.Core.PlatterManagement.IRetrieval _retrieve;
        private Session _session;
        private IEnumerator<ITextSearchItem> _currentEnumerator;   
        private ITextSearchItem _current;
        private SortedQueue<ITextSearchItem> _queue;
        private long _docsSearched;
        private long _docsWithHits;
        private long _skippedDocCount;
        private long _reportID;
        private bool _isDisposed;

        #endregion

        #region constructors

        internal ExternalTextQueryResults(Session session, DocumentResults results,
            TextSearchProperties properties)
            : this(session, results, properties, 0) { }
        
        private static readonly HashSet<DisplayType> searchableDisplayTypes =
            new HashSet<DisplayType>
            {
                DisplayType.AnnotatedImage,
                DisplayType.Email,
                DisplayType.EmailAttachment,
                DisplayType.EmailNoDisplay,
                DisplayType.ExternalHTML,
                DisplayType.ExternalTextDisplay,
                DisplayType.ExternalTextDisplayAnnotated,
                DisplayType.HTML,
                DisplayType.Html5Document,
                DisplayType.Native,
                DisplayType.NativeMS,
                DisplayType.NativeMso,
                DisplayType.NativePdf,
                DisplayType.TextStreamImageOverlay,
            };
        private Dictionary<Tuple<long, CompressionAgent>, TextSearchProperties> _dictTextSearchProps = new Dictionary<Tuple<long, CompressionAgent>, TextSearchProperties>();

        private static readonly HashSet<DisplayType> providerDisplayTypes =
            new HashSet<DisplayType>
            {
                DisplayType.AnnotatedImage,
                DisplayType.Email,
                DisplayType.EmailAttachment,
                DisplayType.EmailNoDisplay,
                DisplayType.ExternalHTML,
            };

        private Dictionary<long, DocumentTypeProperties> _dictDocTypeProps = new Dictionary<long, DocumentTypeProperties>();
        private Object _synclock = new Object();
        private Object tLock = new Object();
        internal ExternalTextQueryResults(Session session, DocumentResults results,
            TextSearchProperties properties, short maxHits)
        {
            Guard.VerifyArgumentNotNull(results, "results");
            Guard.VerifyArgumentNotNull(properties, "properties");
            _results = results;
            _retrieve = Factory.GetRetrieval(session);
            _session = session;
            _properties = properties;
        }

        #endregion

        #region externaltextqueryresults methods

        /// <summary>
        /// Returns all hits. This object will be completely consumed by this call.
        /// </summary>
        /// <param name="documentsSearched">total documents searched</param>
        /// <param name="documentsWithHits">document with hits</param>
        /// <param name="totalHits">total hits</param>
        /// <returns>hit enumerator</returns>
        public IEnumerator<ITextSearchItem> GetAllHits(out long documentsSearched, out long documentsWithHits, out long totalHits)
        {
            long skippedResults;
            return GetAllHits(out documentsSearched, out documentsWithHits, out totalHits, out skippedResults);
        }

        /// <summary>
        /// Returns all hits. This object will be completely consumed by this call.
        /// A report document will be made, if ReportLocationDocType was set in the
        /// TextSearchProperties used to create this object. Once that has
        /// happened, ReportDocumentID will be the ID of that document.
        /// </summary>
        /// <param name="documentsSearched">total documents searched</param>
        /// <param name="documentsWithHits">document with hits</param>
        /// <param name="totalHits">total hits</param>
        /// <param name="skippedResults">hits without any revisions</param>
        /// <param name="reportID">The report document id</param>
        /// <returns>hit enumerator</returns>
        public IEnumerator<ITextSearchItem> GetAllHits(out long documentsSearched,
            out long documentsWithHits, out long totalHits, 
            out long skippedResults, out long reportID)
        {
            documentsSearched = 0;
            documentsWithHits = 0;
            totalHits = 0;
            skippedResults = 0;
            initResults();
            reportID = _reportID;
            documentsSearched = _docsSearched;
            documentsWithHits = _docsWithHits;
            // totalHits is the number of queued items, so after FindFirst it equals the number of
            // documents with hits.
            totalHits = _queue.Count;
            skippedResults = _skippedDocCount;
            return _queue.GetEnumerator();
        }

        /// <summary>
        /// Returns all hits. This object will be completely consumed by this call.
        /// </summary>
        /// <param name="documentsSearched">total documents searched</param>
        /// <param name="documentsWithHits">document with hits</param>
        /// <param name="totalHits">total hits</param>
        /// <param name="skippedResults">hits without any revisions</param>
        /// <returns>hit enumerator</returns>
        public IEnumerator<ITextSearchItem> GetAllHits(out long documentsSearched, out long documentsWithHits, out long totalHits, out long skippedResults)        {
            documentsSearched = 0;
            documentsWithHits = 0;
            totalHits = 0;
            skippedResults = 0;
            initResults();
            documentsSearched = _docsSearched;
            documentsWithHits = _docsWithHits;
            totalHits = _queue.Count;
            skippedResults = _skippedDocCount;
            return _queue.GetEnumerator();
        }

        /// <summary>
        /// Search string used for search.
        /// </summary>
        public string SearchString
        {
            get { return _properties.SearchString; }
        }
        #endregion

        #region publicmethods

        /// <summary>
        /// Returns the next hit.
        /// </summary>
        /// <returns>ITextSearchItem</returns>
        public ITextSearchItem GetNextHit()
        {
            // The search runs lazily on the first read. Each read dequeues, so a hit is returned
            // only once.
            if (_queue == null)
            {
                initResults();
            }

            _current = _queue.Count == 0 ? 
                null : 
                _queue.Dequeue();
            return _current;
        }

        /// <summary>
        /// Not supported; these results are forward-only.
        /// </summary>
        /// <returns>ITextSearchItem</returns>
        public ITextSearchItem GetPreviousHit()
        {
            throw new NotImplementedException("ExternalTextQueryResults is forward-only.");
        }

        #endregion

        #region IEnumerable<ITextSearchItem> implementation

        public IEnumerator<ITextSearchItem> GetEnumerator()
        {
            // The object is its own enumerator, so it can be walked only once; Reset throws.
            return this;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IEnumerator<ITextSearchItem> implementation

        public ITextSearchItem Current
        {
            get
            {
                return _current;
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!this._isDisposed)
            {
                if (isDisposing)
                {
                    if (_currentEnumerator != null)
                        _currentEnumerator.Dispose();
                    _results.Dispose();
                }

                this._isDisposed = true;
            }
        }

        public bool MoveNext()
        {
            return GetNextHit() != null;
        }

        public void Reset()
        {
            throw new NotImplementedException("ExternalTextQueryResults is forward-only.");
        }

        object IEnumerator.Current
        {
            get
            {
                return _current;
            }
        }

        #endregion

        #region internalmethods

        /// <summary>
        /// Refreshes this result set. This will cost significant
        /// time and memory to recreate all of the hits.
        /// </summary>
        internal void Refresh()
        {
            // _current is null before the first read and again once the queue runs dry, so a fully
            // read result set can be refreshed.
            if (_current != null)
            {
                throw new InvalidOperationException("Can not refresh the external text search result set while iterating through it.");
            }

            // reset the doc counts
            _docsSearched = 0;
            _docsWithHits = 0;

            // dispose of the current results
            if (_currentEnumerator != null)
                _currentEnumerator.Dispose();
            _currentEnumerator = null;
            _queue = null;
            // notify the underlying results that they've been dirtied
            _results.Refresh();

            // refresh hits
            initResults();
        }

        /// <summary>
        /// Gets a cached TextSearchProperties for each DocumentType.
        /// </summary>
        /// <param name="renditionToSearch"></param>
        /// <returns></returns>
        private TextSearchProperties getTextSearchPropertiesForDocumentType(Rendition renditionToSearch)
        {
            // Cache key is the document type together with the compression mode of the first page.
            // For example, type 12 stored uncompressed and type 12 compressed get two separate
            // property clones.
            long documentTypeID = renditionToSearch.Document.DocumentTypeID;
            // Assumes the rendition has at least one page; Pages[0] would throw otherwise.
            CompressionAgent compressionMode = renditionToSearch.Pages[0].CompressionMode;
            Tuple<long, CompressionAgent> key = new Tuple<long, CompressionAgent>(documentTypeID, compressionMode);
            TextSearchProperties textSearchProps;
            // The read outside the lock avoids locking on a cache hit. The second lookup inside
            // the lock stops two threads from building and adding the same key, which would make
            // Add throw.
            if (!_dictTextSearchProps.TryGetValue(key, out textSearchProps))
            {
                lock (_synclock)
                {
                    if (!_dictTextSearchProps.TryGetValue(key, out textSearchProps))
                    {
                        //TextSearchProperties were not found previously; therefore, cache it and use it again next time.
                        textSearchProps = (TextSearchProperties)(_properties.Clone()); //clone of the original TextSearchProperties
                        textSearchProps.GetPageProperties = new GetPageProperties();
                        if (DocumentProperties.GetDocumentProperties(_session, renditionToSearch, DocumentProperties.QueryFlags.Display).DisplayInfo.AutoDisplayOverlay)
                            textSearchProps.GetPageProperties.OverlayProperties.OverlaySettings = OverlaySetting.OverlayOn;
                        DocumentDataProvider.SetOverlayProperties(_session, renditionToSearch, textSearchProps);
                        _dictTextSearchProps.Add(key, textSearchProps);
                    }
                }
            }
            return textSearchProps;
        }

        /// <summary>
        /// Gets a cached DocumentTypeProperties for each DocumentType, if previously
        /// requested.
        /// </summary>
        /// <param name="renditionToSearch"></param>
        /// <returns></returns>
        private DocumentTypeProperties getDocumentTypePropertiesForDocumentType(Rendition renditionToSearch)
        {
            long dtID = renditionToSearch.Document.DocumentTypeID;
            DocumentTypeProperties docTypeProps;
            if (!_dictDocTypeProps.TryGetValue(dtID, out docTypeProps))
            {
                lock (_synclock) // Having a lock just around the _dictDocTypeProps.Add is presenting the repeated call to DocumentTypeProperties.GetDocumentTypeProperties.
                {
                    // The second lookup inside the lock makes sure GetDocumentTypeProperties runs
                    // only once per type and that Add never sees a duplicate key.
                    if (!_dictDocTypeProps.TryGetValue(dtID, out docTypeProps))
                    {
                        docTypeProps = DocumentTypeProperties.GetDocumentTypeProperties(renditionToSearch.Document);
                        _dictDocTypeProps.Add(dtID, docTypeProps);
                    }
                }
            }
            return docTypeProps;
        }

        /// <summary>
        /// Iterates through all of the searchable documents, and
        /// collects their hits into a sorted queue. If needed, the 
        /// report will be finalized and imported. 
        /// </summary>
        private void initResults()
        {
            if (_queue == null)
            {
                //Keep copies of the current state, since we'll be setting things within
                //the threads.
                System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Globalization.CultureInfo currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                // if form this function, the ExternalReportResultsGenerator will be partially consumed
                // It should be disposed here
                // While this is probably preferable from an architectural standpoint, this fixes a problem that we had
                // where we weren't cleaning up the temp files created in the application's temp directory
                // because we didn't know that the IDisposable object was intended to be disposed of.
                ExternalReportGenerator exReport = null;

                // The queue is set before the search runs, so a re-entrant call sees a non-null
                // queue and does not start the search again. Refresh sets it back to null to force
                // a new search.
                _queue = new SortedQueue<ITextSearchItem>();
                WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();
                DocumentList docList = _results.ReadToEnd();
                // Runs on half the processor count, or on one thread on a single-processor
                // machine. Every worker writes to the shared queue, report and counters, so each
                // of those writes goes through tLock or Interlocked.
                Parallel.ForEach<Document>(docList, new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount > 1 ? Environment.ProcessorCount / 2 : 1 }, (currentDoc, loopState) =>
                {
                    // Each worker thread takes on the caller's impersonated identity and cultures,
                    // because pool threads do not carry them over by themselves.
                    using (impersonationHelper.Impersonate())
                    {
                        //Copy parent's state
                        System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                        System.Threading.Thread.CurrentThread.CurrentUICulture = currentUICulture;
                        Document doc = currentDoc;
                        bool hits = false;
                        ExternalReportResultsGenerator reportHits = null;
                        Revision latestRevision;

                        // On custom documents (like Sys Save Messages) the revisions collection is null
                        // due to a null document list id. Previously, the code lazy loaded this, but a change
                        // made it strict. This was recognized as an acceptible risk, and therefore this override
                        // was put in place to bypass the security exception. Internally a hack was being used
                        // to accompish this, and with the change of revisions to being strongly loaded, 
                        // we can't use that hack anymore. This override is equivalent to the old hack
                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.RetrieveDocumentContent))
                        {
                            latestRevision = doc.LatestRevision;
                        }

                        if (latestRevision == null)
                        {
                            System.Threading.Interlocked.Increment(ref _skippedDocCount);
                            return;
                        }

                        // Only the first rendition whose display type is in searchableDisplayTypes
                        // is searched. A document with no such rendition is neither searched,
                        // counted nor skipped.
                        Rendition documentRendition = latestRevision.Renditions.Find((Rendition rend) =>
                        {
                            return searchableDisplayTypes.Contains(rend.FileType.DisplayType);
                        });
                        if (documentRendition != null)
                        {
                            System.Threading.Interlocked.Increment(ref _docsSearched);

                            TextDocumentParser parser = null;
                            TextSearchResults report = null;
                            ITextSearchResults textsearchResults = null;

                            switch (documentRendition.FileType.DisplayType)
                            {

                                case DisplayType.ExternalHTML:
                                case DisplayType.Email:
                                case DisplayType.EmailAttachment:
                                case DisplayType.EmailNoDisplay:
                                case DisplayType.AnnotatedImage:
                                    parser = new TextDocumentParser(_session, documentRendition);
                                    report =
                                        Meldanix.Core.Text.TextSearchResults.CreateExternalTextSearchResults(_session, parser, getTextSearchPropertiesForDocumentType(documentRendition), getDocumentTypePropertiesForDocumentType(documentRendition), doc.ID, out reportHits);
                                    textsearchResults = report; 
                                    break;
                                case DisplayType.ExternalTextDisplayAnnotated:
                                case DisplayType.ExternalTextDisplay:
                                case DisplayType.Html5Document:
                                case DisplayType.HTML:
                                case DisplayType.NativeMS:
                                case DisplayType.Native:
                                case DisplayType.NativeMso:
                                case DisplayType.NativePdf:
                                case DisplayType.TextStreamImageOverlay:
                                    {
                                        //Some document types do not have an associated text provider. Using DocumentDataProvider allows access to the RI4 client's implementation of
                                        //TextSearch, which services those document types otherwise unhandled with the single core TextSearch provider.
                                        DocumentDataProvider ddProv = new DocumentDataProvider(_session);
                                        textsearchResults = ddProv.TextSearch(documentRendition, _properties);
                                        break;
                                    }
                            }

                            //Special case for Boolean and Proximity Search
                            //Filter the list to provide only those hits which contain all terms
                            bool addTextSearchToQueue = false;
                            IEnumerable<ITextSearchItem> textSearchHitsToAdd = null;
                            // For an AND search the hits are buffered first and kept only when the
                            // parser found both terms in the document; otherwise the whole
                            // document adds nothing.
                            if (parser != null && parser.AndSearch) // Additional search type
                            {
                                Queue<ITextSearchItem> orderedTextSearchHits = new Queue<ITextSearchItem>();
                                foreach (ITextSearchItem item in textsearchResults)
                                {
                                    orderedTextSearchHits.Enqueue(item);
                                }
                                //Document contains both items
                                if (parser.FoundFirst && parser.FoundSecond)
                                {
                                    addTextSearchToQueue = true;
                                    textSearchHitsToAdd = orderedTextSearchHits;
                                }
                            }
                            else
                            {
                                addTextSearchToQueue = true;
                                textSearchHitsToAdd = textsearchResults;
                            }

                            if (addTextSearchToQueue)
                            {
                                if (textSearchHitsToAdd != null)
                                {
                                    foreach (ITextSearchItem item in textSearchHitsToAdd)
                                    {
                                        lock (tLock)
                                        {
                                            hits = true;
                                            // Enqueue keeps all hits for one document ID together
                                            // in the order they were added, even when threads
                                            // interleave.
                                            _queue.Enqueue(doc.ID, new ExternalTextQueryItem(documentRendition, item));

                                            // As soon as we have a hit, stop processing the document for more.
                                            if (_properties.FindFirst)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }


                                // reportHits is set only on the provider path through
                                // CreateExternalTextSearchResults; the DocumentDataProvider path
                                // never adds to the report.
                                if (reportHits != null)
                                {
                                    // Double-checked creation: the outer test avoids taking the
                                    // lock once the report exists, and the inner test stops two
                                    // threads from each creating one.
                                    if (exReport == null)
                                    {
                                        lock (tLock)
                                        {
                                            // When reportHits has hits (is not null), potentially create exReport - only once.
                                            if (exReport == null)
                                            {
                                                exReport = new ExternalReportGenerator(_session, _properties.SearchString, _properties.ReportDescription);
                                            }
                                        }
                                    }
                                    // AddHits is kept under the lock because the single report
                                    // generator is shared by every worker.
                                    lock (tLock)
                                    {
                                        CompressionAgent documentCompression;
                                        // On custom documents (like Sys Save Messages) the revisions collection is null
                                        // due to a null document list id. Previously, the code lazy loaded this, but a change
                                        // made it strict. This was recognized as an acceptible risk, and therefore this override
                                        // was put in place to bypass the security exception. Internally a hack was being used
                                        // to accomplish this, and with the change of revisions to being strongly loaded, 
                                        // we can't use that hack anymore. This override is equivalent to the old hack
                                        using (_session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege> { DocumentPrivilege.RetrieveDocumentContent, DocumentPrivilege.CreateDocumentOneDocTypeOneTrans }))
                                        {
                                            documentCompression = doc.DefaultRenditionOfLatestRevision.Pages[0].CompressionMode;
                                        }
                                        exReport.AddHits(doc.ID, reportHits.HitCount, reportHits.ToStream(), documentCompression);
                                    }
                                    
                                    // reportHits is disposed only after its stream has been handed
                                    // to the report, since ToStream reads from it.
                                    reportHits.Dispose(); // Clean up
                                }

                            }
                            if (parser != null)
                                parser.Dispose();
                            if (report != null)
                                report.Dispose();
                            if (hits)
                                System.Threading.Interlocked.Increment(ref _docsWithHits);
                        }
                    }
                });

                // The report is finalized and imported once, after all workers have finished.
                // _reportID stays 0 when no document produced report hits.
                if (exReport != null)
                {
                    exReport.FinalizeReport();
                    Document reportDoc = exReport.ImportReport();
                    exReport.Dispose(); // Clean up the report
                    _reportID = reportDoc.ID;
                }

                // Parallel workers enqueue in whatever order they finish, so the hits are rebuilt
                // in the order of docList.
                if (_queue.Count > 0)
                {
                    organizeTextMatchResultsWithSortOrder(docList);
                }
            }
        }

        /// <summary>
        /// Iterates through the documents with matches 
        /// and organizes the text matches to number-sorted attributes order.
        /// </summary>
        private void organizeTextMatchResultsWithSortOrder(DocumentList docList)
        {
            Dictionary<long, List<ExternalTextQueryItem>> unsortedResults = new Dictionary<long, List<ExternalTextQueryItem>>();
            
            //Put hits into temporary Dictionary for reordering
            foreach (ExternalTextQueryItem item in _queue)
            {
                long docId = item.Document.ID;
                List<ExternalTextQueryItem> itemList;
                if (unsortedResults.TryGetValue(docId, out itemList))
                {
                    itemList.Add(item);
                }
                else
                {
                    unsortedResults.Add(docId, new List<ExternalTextQueryItem>() { item });
                }
            }

            _queue = new SortedQueue<ITextSearchItem>();
            foreach (Document doc in docList)
            {
                long curDocId = doc.ID;
                List<ExternalTextQueryItem> itemList;
                if (unsortedResults.TryGetValue(curDocId, out itemList))
                {
                    foreach (ExternalTextQueryItem item in itemList)
                    {
                        _queue.Enqueue(curDocId, item);
                    }
                    unsortedResults.Remove(curDocId);
                }
            }
        }
        #endregion

        internal class SortedQueue<T>
        {
            private LinkedList<T> _list;
            private Dictionary<long, LinkedListNode<T>> _dict;

            public int Count
            {
                get 
                { 
                    if(_list != null) 
                        return _list.Count; 
                    return 0; 
                }
            }

            public bool IsEmpty
            {
                get 
                {
                    if (_list != null && _list.Count != 0)
                        return false;
                    else
                        return true;
                }
            }

            /// <summary>
            /// Items with the same key are kept next to each other: a new item goes right after the
            /// last node stored for its key, and an unseen key is added at the end. For example,
            /// adding keys A, B, A gives the order A, A, B.
            /// </summary>
            public void Enqueue(long key, T item)
            {
                if (_list == null)
                {
                    _list = new LinkedList<T>();
                    _dict = new Dictionary<long, LinkedListNode<T>>();
                }   
                LinkedListNode<T> node;
                if (_dict.TryGetValue(key, out node))
                {
                    // The dictionary always points at the last node for each key, so the next item
                    // with that key goes in after it.
                    _dict[key] = _list.AddAfter(node, item);
                }
                else
                {
                    _dict.Add(key, _list.AddLast(item));
                }
            }

            public T Dequeue()
            {
                if (_list == null || _list.Count == 0)
                    return default(T);     
            
                LinkedListNode<T> item = _list.First;
                _list.RemoveFirst();

                KeyValuePair<long, LinkedListNode<T>> current;
                // The key entry is removed only when the dequeued node is the one the dictionary's
                // first entry points to.
                if (_dict.TryGetFirstItem(out current) && (object)item == (object)current.Value)
                {
                    _dict.Remove(current.Key);
                }

                return item.Value;
            }
            
            public IEnumerator<T> GetEnumerator()
            {
                if (_list != null)
                    return _list.GetEnumerator();
                else
                    return Enumerable.Empty<T>().GetEnumerator();
            }
        }
        #region ITextSearchResults Members


        /// <summary>
        /// Gets the document ID for the for the report result, which will
        /// be populated when GetAllHits(out long documentsSearched, out long documentsWithHits, out long totalHits, out long skippedResults, out long reportID)
        /// is called, if a report was generated using the results.
        /// </summary>
        public long? ReportDocumentID { get { return _reportID; } }
        #endregion
    }
}
