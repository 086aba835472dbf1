/*
 * Wraps the dtSearch engine to build, update, compress and search full-text indexes, and to map
 * search hits back to page numbers and word rectangles for highlighting. The constructor does
 * one-time, process-wide setup under a lock: engine path, a shared index cache, optional engine
 * logging, thesaurus settings loaded from a blob, and global engine options. Indexing methods
 * drive IndexJob objects against an index directory and report Success, UnableToProcess (index
 * busy, retry later) or Failed. Search builds either one SearchJob per index run in parallel or
 * one combined job, sorts and windows the merged results, builds summaries, and passes each window
 * through a security filter. Page and rectangle lookups run a one-document search to get hit word
 * offsets, scan that document's XML coordinate stream, and store what they find in
 * Utilities.HitHighlightDocumentCache, keyed by search string and then by identifier.
 */
namespace Meldanix.FullText
{
    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.Core.IDOL;
    using Meldanix.Core;
    using Meldanix.Drawing;
    using Meldanix.FullText.Indexing.Sources;
    using Meldanix.FullText.Models;
    using Meldanix.Impersonation;
    using dtSearch.Engine;
    using ConvertFlags = dtSearch.Engine.ConvertFlags;
    using DebugLogFlags = dtSearch.Engine.DebugLogFlags;
    using FieldFlags = dtSearch.Engine.FieldFlags;
    using IndexingFlags = dtSearch.Engine.IndexingFlags;
    using ReportFlags = dtSearch.Engine.ReportFlags;
    using SearchJob = dtSearch.Engine.SearchJob;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using Index = Meldanix.FullText.Models.Index;
    using Guard = Meldanix.Common.Guard;
    using Schema = FenteLor;

    /// <summary>
    /// Instances keep their own data access factory and temp folder, but the engine setup, index
    /// cache and thesaurus settings are static and shared by every instance in the process.
    /// </summary>
    public class dtSearchEngine : IFullTextEngine
    {
        /// <summary>
        /// Created once, with 512 entries, during the first construction. Every search job and the
        /// highlight converter attach to it so that open index handles are reused across calls.
        /// </summary>
        internal static IndexCache IndexCache { get; private set; }
        /// <summary>
        /// Used by tryIndex, CleanCatalog and ProcessWork, so create, add and compress jobs all run
        /// with the same indexing behavior.
        /// </summary>
        internal const IndexingFlags IndexFlags = IndexingFlags.dtsIndexMultithreaded | IndexingFlags.dtsIndexAutoCommit | IndexingFlags.dtsIndexNoOverwrite | IndexingFlags.dtsIndexXMLUseHandlers;
        /// <summary>
        /// Applied to the global options at startup and saved again before each highlight
        /// conversion, so field handling matches between indexing and conversion.
        /// </summary>
        internal const FieldFlags OptionFieldFlags = FieldFlags.dtsFieldsTopLevelElementsOnly | FieldFlags.dtsFieldsAllowInvalidXmlNameCharacters | FieldFlags.dtsFieldsDoNotSwallowInvtalidXmlFilesInIndexing | FieldFlags.dtsFieldsDoNotStoreValuesLongerThan16KB;
        /// <summary>
        /// Names of the stored fields kept with each document. Search reads Flags back from
        /// UserFields and joins it with the start of the filename to form the result identifier.
        /// </summary>
        internal static class KnownFields
        {
            internal const string ID = "ID";
            internal const string Flags = "Flags";
        }
        /// <summary>
        /// Stored field list passed to the index job in tryIndex. It is also the lock object that
        /// serializes the one-time engine setup in the constructor.
        /// </summary>
        private static readonly StringCollection Fields = new StringCollection()
        {
            KnownFields.ID,
            KnownFields.Flags
        };
        /// <summary>
        /// Set only at the end of setup and checked under the lock on Fields, so concurrent
        /// constructors run setup once. If setup throws first, for example on a missing engine
        /// path, the flag stays false and the next construction tries again.
        /// </summary>
        private static bool _engineInitialized = false;
        /// <summary>
        /// Copied from the thesaurus settings during setup. When true, every search job adds the
        /// standard thesaurus flag.
        /// </summary>
        private static bool _useThesaurus = false;
        /// <summary>
        /// When true, setup writes the custom thesaurus to an XML file and registers it in the
        /// options, and every search job adds the custom thesaurus flag.
        /// </summary>
        private static bool _useCustomThesaurus = false;
        /// <summary>
        /// Replaced during setup, either by an object read from the stored blob or by a default one
        /// when the blob is empty.
        /// </summary>
        private static ThesaurusServiceObject _thesaurusObject = new ThesaurusServiceObject();
        /// <summary>
        /// Becomes true after the thesaurus blob has been read once and never goes back to false,
        /// so later constructions skip the blob read.
        /// </summary>
        private static volatile bool _thesaurusInitialized = false;
        /// <summary>
        /// Source of data sessions and of the data source name used both for the thesaurus blob
        /// read and for the document data source during indexing.
        /// </summary>
        private IFullTextDataAccessProvider _daFactory;
        /// <summary>
        /// Folder that holds the custom thesaurus file, the per-index deletion lists, and the
        /// highlighted HTML files that HighlightStandard returns.
        /// </summary>
        private string _tempFileLocation;
        /// <summary>
        /// Shared store that returns one document's coordinate XML. It maps word offsets to page
        /// IDs and word bounding boxes.
        /// </summary>
        private static ICoordinateStore _coordinateStore = new CoordinateDiskStore();
        private TimeSpan _cacheTimeOutTimeSpan;
        /// <summary>
        /// Shared by every coordinate XML reader this instance creates. The constructor sets it to
        /// ignore DTDs.
        /// </summary>
        private XmlReaderSettings _xmlReaderSettings = new XmlReaderSettings();

        /// <summary>
        /// HTML the converter puts before each hit: a back link to the previous hit, an anchor
        /// named for this hit, and an opening yellow, bold span. The engine fills in the %%...%%
        /// tokens with hit numbers.
        /// </summary>
        const string BeforeHitFormatting = "<a href=\"#hit%%PrevHit%%\"> << </a><a NAME=\"hit%%ThisHit%%\"></a><font style=\"BACKGROUND-COLOR:yellow;COLOR:black;\" id=\"hit%%ThisHit%%\"><b>";
        /// <summary>
        /// Closes the highlight span and adds a forward link to the next hit, so the hits in the
        /// output are chained both ways.
        /// </summary>
        const string AfterHitFormatting = "</b></font><a href=\"#hit%%NextHit%%\"> >> </a>";
        /// <summary>
        /// Goes into the page head and jumps to the first hit's anchor when the page loads.
        /// </summary>
        const string HtmlHeadFormatting = " <script> window.onload = function(){location.replace('#hit1');};</script>";
        /// <summary>
        /// Used when the caller passes no maxResults. It sets both the engine's retrieval floor in
        /// setUpSearchJob and the result window size in Search.
        /// </summary>
        private const int DefaultResultsCount = 250;

        /// <summary>
        /// Checks its arguments before touching shared state, so a null factory or a blank temp
        /// path fails without starting engine setup.
        /// </summary>
        public dtSearchEngine(IFullTextDataAccessProvider dataAccessFactory, string tempFileLocation)
        {
            Guard.VerifyArgumentNotNull(dataAccessFactory, "dataAccessFactory");
            Guard.StringIsNotNullOrWhitespace(tempFileLocation, "tempFileLocation");

            _cacheTimeOutTimeSpan = new TimeSpan(0, 10, 0);
            _daFactory = dataAccessFactory;
            _tempFileLocation = tempFileLocation;

            // With DTD processing set to Ignore, a DOCTYPE in a coordinate stream is skipped
            // instead of making the reader throw.
            _xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;

            // The lock on the static Fields collection makes sure only one thread runs the global
            // setup below, even when several engines are constructed at once.
            lock (Fields)
            {
                if (!_engineInitialized)
                {
                    // The engine path is required. A blank value throws ApplicationException and
                    // leaves the engine uninitialized.
                    string enginePath = Configuration.EnginePath;

                    if (!string.IsNullOrWhiteSpace(enginePath))
                    {
                        dtSearch.Engine.Server.SetEnginePath(enginePath);
                    }
                    else
                    {
                        throw new ApplicationException("Cannot initialize without a proper Full-Text engine path.");
                    }

                    // AutoReopenTime is set right after creation, before any job can attach the
                    // cache.
                    IndexCache = new IndexCache(512);
                    IndexCache.AutoReopenTime = -1;

                    // Engine logging is optional. If the engine rejects the path, the error is
                    // logged and setup goes on without logging.
                    string engineLogPath = Configuration.EngineLogging;
                    if (!string.IsNullOrWhiteSpace(engineLogPath))
                    {
                        Log.WriteDebug("Engine logging is active");
                        try
                        {
                            dtSearch.Engine.Server.SetDebugLogging(Path.Combine(engineLogPath, "dt_debug.log"), DebugLogFlags.dtsLogTime);
                            dtSearch.Engine.Server.SetCrashLogging(Path.Combine(engineLogPath, "dt_crash.log"));
                        }
                        catch (Exception e)
                        {
                            Log.WriteError(e, "Unable to set Full-Text Search engine logging path.");
                        }
                    }

                    // Path of the custom thesaurus file. It is written and referenced in the
                    // options only when the custom thesaurus is enabled.
                    string thesaurusFile = Path.Combine(tempFileLocation, "thesaur.xml");

                    // Set up the singleton configuration
                    if (!_thesaurusInitialized)
                    {

                        // initialize the thesaurus object on first use
                        using (Stream ftThesaurusBlobStream = BlobAccess<Schema.ftthesaurusblob>.ReadBlob(_daFactory.DataSourceName, 1))
                        {
                            // Reads blob ID 1. An empty stream means nothing has been saved yet,
                            // so default settings are used.
                            if (ftThesaurusBlobStream.Length == 0)
                            {
                                _thesaurusObject = new ThesaurusServiceObject();
                            }
                            else
                            {
                                _thesaurusObject = ThesaurusServiceObject.FromStream(ftThesaurusBlobStream);
                            }
                        }

                        // These two flags are the only thesaurus settings the search paths read
                        // afterwards.
                        _useThesaurus = _thesaurusObject.EnableWordsNet;
                        _useCustomThesaurus = _thesaurusObject.EnableCustom;

                        if (_useCustomThesaurus)
                        {
                            // The file is written before the options below point at it, so the
                            // path is valid when the options are saved.
                            XmlWriter writer = XmlWriter.Create(thesaurusFile);
                            _thesaurusObject.Thesaurus.WriteXml(writer);
                            writer.Flush();
                            writer.Close();
                        }
                        _thesaurusInitialized = true;
                    }
                    // setup the options globally for this engine instance
                    try
                    {
                        // Options are saved globally. A failure here is only logged, and the
                        // engine is still marked initialized.
                        using (Options options = new Options())
                        {
                            // Stores links while importing HTML, and uses the shared field flags
                            // so indexing and highlighting treat fields the same way.
                            options.TextFlags = TextFlags.dtsFilterImportHTMLStoreLinks;
                            options.FieldFlags = OptionFieldFlags;
                            if (_useCustomThesaurus)
                            {
                                options.UserThesaurusFile = thesaurusFile;
                            }

                            // Home directory is the same engine path that was checked earlier.
                            options.HomeDir = Configuration.EnginePath;

                            options.Save();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteError(ex);
                    }

                    // Set last, so any exception thrown above leaves the flag false for a later
                    // retry.
                    _engineInitialized = true;
                }
            }
        }

        /// <summary>
        /// Runs one IndexJob that adds no documents. It either creates an empty index at
        /// index.Location (newIndex true) or opens the existing one for adding (false). It returns
        /// false and gives the first error message when Execute fails or reports any error.
        /// </summary>
        private bool tryIndex(Index index, out string errorMessage, bool newIndex)
        {
            errorMessage = string.Empty;

            using (IndexJob indexJob = new IndexJob())
            {
                indexJob.StoredFields = Fields;
                indexJob.ActionCreate = newIndex;
                indexJob.ActionAdd = !newIndex;
                indexJob.IndexPath = index.Location;
                indexJob.IndexingFlags = IndexFlags;

                // A run that reports errors counts as a failure even if Execute returned true.
                if (!indexJob.Execute() || indexJob.Errors.Count > 0)
                {
                    errorMessage = indexJob.Errors.Message(0);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds one job per index constraint, each searching a single index, so SearchParallel
        /// can run them independently. An empty index list throws before any job is built.
        /// </summary>
        private List<SearchJob> getSearchJobs(FullTextSearchJob fullTextSearchJob, int? maxResults)
        {
            Guard.VerifyArgumentNotNull(fullTextSearchJob, "fullTextSearchJob");

            List<SearchJob> searchJobs = new List<SearchJob>();

            if (fullTextSearchJob.Indexes.Count == 0)
            {
                throw new InvalidOperationException("Cannot perform Full-Text search without being supplied indexes to search.");
            }

            foreach (IndexConstraint indexConstraint in fullTextSearchJob.Indexes)
            {
                // Passing the single constraint keeps its unique-ID filter, if it has one, on that
                // index's job.
                SearchJob job = setUpSearchJob(fullTextSearchJob, new[] { indexConstraint }, maxResults);

                searchJobs.Add(job);
            }

            return searchJobs;
        }

        /// <summary>
        /// Builds one job covering every requested index, for the serial search path. Like
        /// getSearchJobs, it throws on an empty index list.
        /// </summary>
        private SearchJob getSingleSearchJob(FullTextSearchJob fullTextSearchJob, int? maxResults)
        {
            Guard.VerifyArgumentNotNull(fullTextSearchJob, "fullTextSearchJob");

            if (fullTextSearchJob.Indexes.Count == 0)
            {
                throw new InvalidOperationException("Cannot perform Full-Text search without being supplied indexes to search.");
            }

            return setUpSearchJob(fullTextSearchJob, fullTextSearchJob.Indexes, maxResults);
        }

        /// <summary>
        /// Every constraint's index is added to IndexesToSearch. Only constraints that carry unique
        /// identifiers add an entry to a search filter, which is created only when first needed.
        /// Then the shared cache, search flags, retrieval limits and query text are set, and the
        /// filter is attached if one was built.
        /// </summary>
        private SearchJob setUpSearchJob(FullTextSearchJob fullTextSearchJob, IEnumerable<IndexConstraint> indexes, int? maxResults)
        {
            SearchJob job = new SearchJob();
            SearchFilter filter = null;

            // add all indexes to be searched, and set up filters
            foreach (IndexConstraint indexConstraint in indexes)
            {
                if (indexConstraint.UniqueIdentifiers != null && indexConstraint.UniqueIdentifiers.Count > 0)
                {
                    if (filter == null)
                    {
                        filter = new SearchFilter();
                    }
                    // AddIndex returns the filter's number for this index. SelectItems uses that
                    // number to mark the listed document IDs, cast to int, as selected for that
                    // index.
                    int indexNum = filter.AddIndex(indexConstraint.Index.Location);
                    filter.SelectItems(indexNum, indexConstraint.UniqueIdentifiers.Select(uid => (int)uid).ToArray(), true);
                }
                job.IndexesToSearch.Add(indexConstraint.Index.Location);
            }
            // Attaching the shared cache lets repeated searches reuse open index handles.
            job.SetIndexCache(IndexCache);

            // UseXFilterInRequest lets the xfilter(date ...) clause from getSearchRequestString
            // take effect. ReturnPageIDs and IncludeMetadata are set for every search in this
            // class.
            job.SearchFlags = SearchFlags.dtsSearchUseCachedHitTable | SearchFlags.dtsSearchReturnPageIDs | SearchFlags.dtsSearchIncludeMetadata | SearchFlags.dtsSearchUseXFilterInRequest;
            if (_useThesaurus)
            {
                job.SearchFlags |= SearchFlags.dtsSearchUseThesaurus;
            }
            if (_useCustomThesaurus)
            {
                job.SearchFlags = job.SearchFlags | SearchFlags.dtsSearchUseCustomThesaurus;
            }
            int autoStopLimit = Configuration.AutoStopLimit;
            // Worked example: with UnFilteredResultMax 1000 and maxResults null, max(1000, 250)
            // gives 1000. With AutoStopLimit 500 it is capped to 500. With AutoStopLimit 0 the cap
            // is skipped and 1000 stays.
            int maxResultsToGet = Math.Max(Configuration.UnFilteredResultMax, maxResults ?? DefaultResultsCount);
            if (Configuration.AutoStopLimit > 0)
            {
                // make sure max results doesn't run over the auto-stop limit
                maxResultsToGet = Math.Min(maxResultsToGet, autoStopLimit);
            }

            job.MaxFilesToRetrieve = maxResultsToGet;
            // Dates are appended to the query text itself instead of being set on the job.
            job.Request = getSearchRequestString(fullTextSearchJob.SearchString, fullTextSearchJob.StartDate, fullTextSearchJob.EndDate);
            job.AutoStopLimit = autoStopLimit;

            // The info log records only the index count. The query text goes only to the trace
            // log.
            Log.WriteInfo($"Full-Text Search against {indexes.Count()} catalog(s)");
            Log.WriteTrace($"Full-Text Search against {indexes.Count()} catalog(s) is for string: {job.Request}");

            if (filter != null)
            {
                job.SetFilter(filter);
            }

            return job;
        }

        /// <summary>
        /// Turns the raw user query into dtSearch syntax through QueryTextFactory. When either date
        /// bound is present, it appends an xfilter date range. A missing bound becomes
        /// DateTime.MinValue or MaxValue, so giving only a start date means "from start onward".
        /// </summary>
        private string getSearchRequestString(string fullTextSearchString, DateTime? startDate, DateTime? endDate)
        {
            // This is only the builder's starting size. Longer queries grow it as needed.
            const int SearchStringCapacity = 64;
            StringBuilder searchString = new StringBuilder(SearchStringCapacity);

            QueryText queryText = QueryTextFactory.ParseRawQueryText(fullTextSearchString);
            searchString.Append(queryText.GetdtSearchQuerySyntax());

            // if either side of this is specified, we'll tack it onto the search
            if (startDate.HasValue || endDate.HasValue)
            {
                DateTime startDateValue = startDate.HasValue ? startDate.Value : DateTime.MinValue;
                DateTime endDateValue = endDate.HasValue ? endDate.Value : DateTime.MaxValue;

                // Example result for a start date only: "<query> and xfilter(date
                // \"<start>~~<MaxValue>\") ". Both dates are formatted with
                // ToNormalizedDTDateFormat.
                searchString.AppendFormat(" and xfilter(date \"{0}~~{1}\") ", startDateValue.ToNormalizedDTDateFormat(), endDateValue.ToNormalizedDTDateFormat());
            }

            return searchString.ToString();
        }

        /// <summary>
        /// Compresses one index. It returns Success after compressing and clearing the index's
        /// RunCompression flag in the database. It returns UnableToProcess when the engine reports
        /// the index in use, so the caller can retry, and Failed for any other engine error or
        /// exception.
        /// </summary>
        public ProcessWorkResultStatus CleanCatalog(FullTextIndexJob indexJob, CancellationToken cancellationToken)
        {
            ProcessWorkResultStatus jobStatus = ProcessWorkResultStatus.UnableToProcess;

            try
            {
                using (IndexJob job = new IndexJob())
                {
                    IFullTextDataAccess session = _daFactory.Get();

                    // A compress-only job. No documents are added or removed.
                    job.ActionCompress = true;
                    job.IndexPath = indexJob.Index.Location;
                    // Same commit interval and memory cap as ProcessWork.
                    job.AutoCommitIntervalMB = 4096;
                    job.MaxMemToUseMB = 512;
                    job.IndexingFlags = IndexFlags;

                    if (!job.Execute())
                    {
                        // Only the first error code is checked to tell a busy index apart from a
                        // real failure.
                        if (job.Errors.Code(0) == (int)ErrorCodes.dtsErrorIndexInUse)
                        {
                            Log.WriteWarning("Index '{0}' is currently in use, will try to access again later.", indexJob.Index.ID);
                            jobStatus = ProcessWorkResultStatus.UnableToProcess;
                        }
                        else
                        {
                            Log.WriteError($"Code: {job.Errors.Code(0)} Message: {job.Errors.Message(0)}");
                            jobStatus = ProcessWorkResultStatus.Failed;
                        }
                    }
                    else
                    {
                        jobStatus = ProcessWorkResultStatus.Success;

                        // The flag is cleared and saved only after a successful run, so a busy or
                        // failed compression leaves it set for a later pass.
                        indexJob.Index.RunCompression = false;

                        // filesystem is ready for next run, update the DB
                        _daFactory.Get().UpdateIndex(indexJob.Index);
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e);
                jobStatus = ProcessWorkResultStatus.Failed;
            }

            return jobStatus;
        }

        /// <summary>
        /// Tries to create the index first. If that fails, it tries opening it for adding. If both
        /// fail, the message from the second attempt is logged and thrown.
        /// </summary>
        public void CreateIndex(Index index)
        {
            string errorMessage;
            // The add attempt runs only when the create attempt fails, because of short-circuit
            // evaluation.
            if (!tryIndex(index, out errorMessage, true) && !tryIndex(index, out errorMessage, false))
            {
                Log.WriteError("Could not create index with ID {0}. Error: {1}", index.ID, errorMessage);
                throw new ApplicationException(errorMessage);
            }
        }

        /// <summary>
        /// Applies one batch of index changes in a single IndexJob. Deleted and reindexed items are
        /// written to a removal list file. New and reindexed content comes from a
        /// DocumentIndexDataSource. On success, the data source's new and processed document tables
        /// are copied back onto indexJob. Cancellation aborts the engine thread, and the temp list
        /// file is deleted in every outcome.
        /// </summary>
        public ProcessWorkResultStatus ProcessWork(FullTextIndexJob indexJob, CancellationToken cancellationToken)
        {
            ProcessWorkResultStatus jobStatus = ProcessWorkResultStatus.UnableToProcess;
            string tempDeletionFile = string.Empty;

            try
            {
                using (IndexJob job = new IndexJob())
                {
                    IFullTextDataAccess session = _daFactory.Get();
                    // The callback stops the engine's work immediately when cancellation is
                    // requested. A failure during abort is logged instead of thrown, because it
                    // runs in the canceller's context.
                    cancellationToken.Register(() =>
                    {
                        if (job != null)
                        {
                            try
                            {
                                job.AbortThreadImmediate();
                            }
                            catch (Exception e)
                            {
                                Log.WriteError(e, "Error while aborting job");
                            }
                        }
                    });

                    // Reindexed items go into the removal list together with deleted ones, so
                    // their old entries are removed before the data source adds them again.
                    if ((indexJob.DeletedItems?.Count ?? 0) > 0 || (indexJob.ReIndexedItems?.Count ?? 0) > 0)
                    {
                        job.ActionRemoveListed = true;
                        // Path.Combine runs first and string.Format then puts the index ID into
                        // the file name. For example, ID 7 gives deletions_7.txt in the temp
                        // folder.
                        tempDeletionFile = string.Format(Path.Combine(_tempFileLocation, "deletions_{0}.txt"), indexJob.Index.ID);

                        List<WorkItem> itemsToDelete = new List<WorkItem>();
                        if ((indexJob.DeletedItems?.Count ?? 0) > 0)
                        {
                            itemsToDelete.AddRange(indexJob.DeletedItems);
                        }
                        if ((indexJob.ReIndexedItems?.Count ?? 0) > 0)
                        {
                            itemsToDelete.AddRange(indexJob.ReIndexedItems);
                        }

                        using (StreamWriter sw = new StreamWriter(tempDeletionFile))
                        {
                            foreach (WorkItem item in itemsToDelete)
                            {
                                long ftObjectID = item.CatalogItem.FtObjectID;

                                // Each line holds one entry: ">" followed by the item's
                                // FtObjectID.
                                sw.WriteLine(string.Concat(">", ftObjectID));
                            }
                        }

                        // The list file is handed to the engine by name, which is why it stays on
                        // disk until the finally block below.
                        job.ToRemoveListName = tempDeletionFile;
                    }

                    job.ActionAdd = true;
                    job.IndexingFlags = IndexFlags;
                    job.IndexPath = indexJob.Index.Location;
                    job.AutoCommitIntervalMB = 4096;
                    job.MaxMemToUseMB = 512;
                    // Stores the same two fields as the static Fields list, in a new collection
                    // for this job.
                    job.StoredFields = new StringCollection()
                    {
                        KnownFields.ID,
                        KnownFields.Flags
                    };

                    // The data source supplies documents while the job runs. It also fills the new
                    // and processed document tables that are read back on success.
                    DocumentIndexDataSource datasource = new DocumentIndexDataSource(_daFactory.DataSourceName, indexJob);
                    job.DataSourceToIndex = datasource;

                    if (!job.Execute())
                    {
                        // An index in use gives UnableToProcess rather than Failed, so the work
                        // can be retried later.
                        if (job.Errors.Code(0) == (int)ErrorCodes.dtsErrorIndexInUse)
                        {
                            Log.WriteWarning("Index '{0}' is currently in use, will try to access again later.", indexJob.Index.ID);
                            jobStatus = ProcessWorkResultStatus.UnableToProcess;
                        }
                        else
                        {
                            Log.WriteError($"Code: {job.Errors.Code(0)} Message: {job.Errors.Message(0)}");
                            jobStatus = ProcessWorkResultStatus.Failed;
                        }
                    }
                    else
                    {
                        // These tables are copied only on success. After a failure, indexJob's
                        // NewEntries and ModifiedEntries are left as they were.
                        indexJob.NewEntries = datasource.NewDocumentsTable;
                        indexJob.ModifiedEntries = datasource.ProcessedDocumentsTable;

                        jobStatus = ProcessWorkResultStatus.Success;
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e);
                jobStatus = ProcessWorkResultStatus.Failed;
            }
            finally
            {
                // The deletion list is removed on success, failure and exception alike. It exists
                // only when there were removals.
                if (!string.IsNullOrWhiteSpace(tempDeletionFile))
                {
                    Utilities.CleanupTempFile(tempDeletionFile);
                }
            }

            return jobStatus;
        }

        /// <summary>
        /// Runs the search as the impersonated Windows identity, using the parallel or single path
        /// as configured, and sorts the merged results. It then walks them in windows of at most
        /// maxResults (default 250). Each window gets summaries (unless omitted), identifiers,
        /// in-window de-duplication and a pass through the security filter, until enough results
        /// survive or the hits run out. It optionally fills each result's pages with hits, marks
        /// HitOverflow when results were truncated, and always disposes the engine results.
        /// </summary>
        public SearchResultList Search(FullTextSearchJob fullTextSearchJob, int? maxResults, ISecurityFilter filter)
        {
            Guard.VerifyArgumentNotNull(fullTextSearchJob, "fullTextSearchJob");
            Guard.VerifyArgumentNotNull(filter, "filter");

            // The same helper is used again inside the parallel page lookup, so each worker thread
            // impersonates on its own.
            WindowsIdentityImpersonationHelper impersonator = WindowsIdentityImpersonationHelper.Create();
            using (impersonator.Impersonate())
            {
                SearchResultList results = new SearchResultList();
                bool hitLimit = false;

                using (new Log.Performance("Complete Full-Text Search"))
                {
                    long countReturned = 0;
                    SearchResults searchResults = null;

                    try
                    {
                        if (Configuration.ParallelSearching)
                        {
                            // Both paths return whether an engine limit truncated the hits, and
                            // hand back the merged results through searchResults.
                            hitLimit = SearchParallel(fullTextSearchJob, maxResults, out searchResults);
                        }
                        else
                        {
                            hitLimit = SearchSingle(fullTextSearchJob, maxResults, out searchResults);
                        }

                        // searchResults can be null when the single path found nothing or failed.
                        // The early return still goes through the finally block, which disposes
                        // whatever was returned.
                        countReturned = searchResults?.Count ?? 0;
                        if (countReturned == 0)
                        {
                            return new SearchResultList();
                        }

                        // Sorting comes before windowing, so each window takes consecutive items
                        // in the sorted order.
                        using (new Log.Performance("SearchResults.Sort"))
                        {
                            // sort by id, score (combined rank) field
							searchResults.Sort(SortFlags.dtsSortByOwner, string.Empty);
                        }

                        Log.WriteDebug("FullTextSearchJob - {0}\nFound: {1} results.", fullTextSearchJob.ID, countReturned);

                        using (new Log.Performance("SearchJob.ResultBuilding"))
                        {
                            int indexInResults = 0;
                            // Example: 1000 hits with maxResults 50 give windows of 50. The loop
                            // keeps taking 50-item windows until 50 results survive security
                            // filtering or all 1000 hits have been examined.
                            int windowLength = Math.Min(searchResults.Count, maxResults ?? DefaultResultsCount);
                            // Starts at the total hit count and drops by the number of items the
                            // security filter removes. At the end it estimates how many hits the
                            // caller could see.
                            int runningHitCount = searchResults.Count;

                            while (results.Count < windowLength && indexInResults < countReturned)
                            {
                                // The window end can go past the hit count. For example, start 980
                                // with window 50 gives 1030, and GetNthDoc then fails at 1000 and
                                // ends the inner loop.
                                int windowEndIndex = indexInResults + windowLength;

                                if (!fullTextSearchJob.OmitSummary)
                                {
                                    using (new Log.Performance($"SearchResults.SearchReport Range: {indexInResults} to {windowEndIndex}"))
                                    {
                                        // generate summary items
                                        SearchReportJob summaryJob = searchResults.NewSearchReportJob();

                                        // Asks for the owner and the top synonym, with ten words
                                        // of exact context in a single block. This becomes each
                                        // item's Synopsis.
                                        summaryJob.Flags = ReportFlags.dtsReportServerGetOwner | ReportFlags.dtsReportServerTopSynonym;
                                        summaryJob.WordsOfContextExact = 10;
                                        summaryJob.MaxContextBlocks = 1;

                                        // Summaries are built only for the current window, so
                                        // items the loop never reaches are not summarized.
                                        summaryJob.SelectItems(indexInResults, windowEndIndex);

                                        summaryJob.Execute();
                                    }
                                }

                                SearchResultList preFilterResults = new SearchResultList();

                                using (new Log.Performance("SearchResults iteration."))
                                {
                                    for (; indexInResults < windowEndIndex; indexInResults++)
                                    {
                                        if (!searchResults.GetNthDoc(indexInResults))
                                        {
                                            break;
                                        }

                                        SearchResultsItem doc = searchResults.CurrentItem;

                                        // The identifier is the Flags field, a dash, and the
                                        // filename text before the first '>'. For example, Flags
                                        // "2" and filename "21>5" give "2-21".
                                        string[] nameParts = doc.Filename.Split('>');
                                        string identifier = string.Concat(doc.UserFields[KnownFields.Flags], "-", nameParts[0]);

                                        // This is our dupe protection, so we can send back twice the IDs we need in order to 
                                        // check for access, and not worry about sending duplicate entries back
                                        // NOTE: could end up with duplicates when returning IDs, but it means better ID summaries for ViewONE and WebAccess....
                                        try
                                        {
                                            //This issue shows in case when p.Filename returns strings in format: "21>"
                                            if (nameParts.Length == 1 || !preFilterResults.Results.Exists(r => string.Equals(identifier, r.Identifier.ToString(), StringComparison.Ordinal)))
                                            {
                                                // An item is added when its filename has no '>' or
                                                // when no earlier item in this window has the same
                                                // identifier. The duplicate check covers only this
                                                // window's list, so an identifier can come back in a
                                                // later window.
                                                SearchResult result = new SearchResult(identifier)
                                                {
                                                    Score = doc.ScorePercent,
                                                    Summary = doc.Synopsis.StripOutHTML(),
                                                    IndexPath = doc.IndexRetrievedFrom,
                                                    DocumentIndexID = doc.DocId,
                                                    HitCount = doc.HitCount
                                                };

                                                preFilterResults.Results.Add(result);
                                            }
                                        }
                                        catch (Exception e)
                                        {
                                            // An item that fails to build is logged and skipped,
                                            // so the rest of the window still goes through.
                                            Log.WriteError(e, "Failed to create search result for identifier '{0}'", identifier);
                                        }
                                    }
                                }

                                using (new Log.Performance("Securing results."))
                                {
                                    // A null result from SecureResults makes the subtraction null,
                                    // and the ?? then counts every item as filtered. For example,
                                    // 50 in and 42 out counts 8 filtered.
                                    SearchResultList filteredResults = filter.SecureResults(preFilterResults, fullTextSearchJob.OmitSummary);
                                    long filteredCount = (preFilterResults.Count - filteredResults?.Count) ?? preFilterResults.Count;
                                    runningHitCount -= (int)filteredCount;
                                    Log.WriteDebug("FullTextSearchJob {0}\nFiltered {1} of {2} results.", fullTextSearchJob.ID, filteredCount, preFilterResults.Count);

                                    if (filteredResults != null && filteredResults.Count > 0)
                                    {
                                        results.Results.AddRange(filteredResults.Results);
                                        // DisplayItems is replaced, not merged, so the value from
                                        // the last window that kept any results is the one
                                        // returned.
                                        results.DisplayItems = filteredResults.DisplayItems;
                                    }
                                }
                            }

                            // set hit limit to true if we truncated results
                            if (results.Count < runningHitCount)
                            {
                                // If fewer results were returned than the estimated number of
                                // visible hits, some were left out, so the overflow flag is
                                // raised.
                                hitLimit = true;
                            }
                            Log.WriteDebug($"Found {results.Count} total results.");

                            // PagesWithHits is the maximum number of pages to list per result.
                            // Zero skips the page lookup.
                            if (fullTextSearchJob.PagesWithHits != 0)
                            {
                                using (new Log.Performance("Getting pages with hits."))
                                {
                                    // get page with hits
                                    // default this from id => ids
                                    ConcurrentDictionary<string, HitHighlightDocument> removedValue;
                                    // Clears any cached pages and rectangles for this search
                                    // string, so the lookups below scan the coordinate data again
                                    // and refill the cache.
                                    Utilities.HitHighlightDocumentCache.TryRemove(fullTextSearchJob.SearchString, out removedValue);

                                    // Results are processed with at most SearchConcurrency
                                    // workers. Each worker writes only to its own result's
                                    // PagesWithHits.
                                    Parallel.ForEach(results.Results, new ParallelOptions { MaxDegreeOfParallelism = (int)Configuration.SearchConcurrency }, result =>
                                    {
                                        using (impersonator.Impersonate())
                                        {
                                            // Only UseringIndex identifiers get a page list. Other
                                            // results keep their PagesWithHits unchanged.
                                            if(result.Identifier.IdentifierType == ContentIndexIdentifier.ContentIndexIdentifierType.UseringIndex)
                                            {
                                                // Start page 0 and end page -1 mean the whole
                                                // document. The page count is capped at the job's
                                                // PagesWithHits.
                                                result.PagesWithHits = getPagesInRangeWithHits(
                                                result.IndexPath,
                                                result.DocumentIndexID,
                                                fullTextSearchJob.SearchString,
                                                result.Identifier,
                                                0,
                                                -1,
                                                (int)fullTextSearchJob.PagesWithHits);
                                            }                                            
                                        }
                                    });
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Make sure we always release our underlying search results object
                        searchResults?.Dispose();
                    }
                }

                // Set after the performance and dispose blocks, so it reflects both engine limits
                // and truncation by the security filter.
                results.HitOverflow = hitLimit;

                return results;
            }
        }

        /// <summary>
        /// Returns the word location in a full text stream that a request matches
        /// </summary>
        /// <param name="indexLocation">location of the index to search in</param>
        /// <param name="fullTextObjectID">unique id of the document to search</param>
        /// <param name="searchTerm">search term</param>
        /// <returns>integer that represents the word offset in the stream of a hit</returns>
        public int[] GetSearchHitWordOffsets(string indexLocation, long fullTextObjectID, string searchTerm)
        {
            int indexOfItem;
            int[] hitOffsets = null;
            using (SearchResults results = ExecuteSearchJob(indexLocation, fullTextObjectID, searchTerm, out indexOfItem))
            {
                // ExecuteSearchJob limits the search to this one document and always reports
                // position 0.
                results.GetNthDoc(indexOfItem);
                SearchResultsItem item = results.CurrentItem;
                // Hits holds the word offset of each hit in the document. The coordinate scans
                // compare these offsets against each word's "o" attribute.
                hitOffsets = item.Hits;
                // Bug work-around for words.net. Items in descending order "should not happen" that I know of
                if ((hitOffsets.Length > 1) && (hitOffsets[0] > hitOffsets[1]))
                {
                    // If the first two offsets are in descending order, the whole array is
                    // reversed in place with a three-XOR swap of each element and its mirror. For
                    // example, [9,5,2] becomes [2,5,9]. The forward-only scans in the coordinate
                    // readers need ascending order.
                    for (int i = 0; i < hitOffsets.Length/2; i++)
                    {
                        hitOffsets[i] = hitOffsets[i] ^ hitOffsets[hitOffsets.Length - i - 1];
                        hitOffsets[hitOffsets.Length - i - 1] = hitOffsets[hitOffsets.Length - i - 1] ^ hitOffsets[i];
                        hitOffsets[i] = hitOffsets[i] ^ hitOffsets[hitOffsets.Length - i - 1];
                    }
                }
                return hitOffsets;
            }
        }

        /// <summary>
        /// Runs one job per index, with up to SearchConcurrency jobs at once. Each job's results
        /// are unioned into one of `count` shared buckets chosen by job index modulo count, to
        /// reduce lock contention. All buckets are then unioned into searchResults. Exceptions are
        /// logged and leave whatever was merged so far. Jobs and buckets are disposed here, while
        /// searchResults belongs to the caller.
        /// </summary>
        internal bool SearchParallel(FullTextSearchJob fullTextSearchJob, int? maxResults, out SearchResults searchResults)
        {
            bool hitLimit;
            int totalFound;
            int count;
            List<SearchJob> searchJobs = new List<SearchJob>();
            SearchResults[] resultsArray = null;

            searchResults = new SearchResults();
            hitLimit = false;

            try
            {
                searchJobs = getSearchJobs(fullTextSearchJob, maxResults);

                using (new Log.Performance("SearchJob"))
                {
                    totalFound = 0;
                    // Example: concurrency 8 with 3 indexes gives 3 buckets. With 20 indexes and 8
                    // buckets, job 13 goes to bucket 5.
                    count = Math.Min((int)Configuration.SearchConcurrency, searchJobs.Count);
                    resultsArray = new SearchResults[count];
                    for (int i = 0; i < count; i++)
                    {
                        resultsArray[i] = new SearchResults();
                    }

                    Parallel.For(0, searchJobs.Count, new ParallelOptions { MaxDegreeOfParallelism = (int)Configuration.SearchConcurrency }, jobIndex => {
                        using (SearchJob job = searchJobs[jobIndex])
                        {
                            ExecuteSearchJob(job);

                            if (job.Results.Count > 0)
                            {
                                Interlocked.Add(ref totalFound, (int)job.Results.Count);

                                int i = jobIndex % count;
                                // Locking the bucket makes unions into the same bucket from
                                // different workers run one at a time.
                                lock (resultsArray[i])
                                {
                                    long c = job.Results.Count;

                                    Log.WriteDebug($"Found {c}/{job.FileCount} documents in {job.IndexesToSearch[0]}");

                                    using (new Log.Performance("SearchResults.Union"))
                                    {
                                        resultsArray[i].UnionWith(job.Results);
                                    }
                                }

                                // One index reaching the engine's search limit is enough to mark
                                // the whole search as truncated.
                                if (job.Errors.HasErrorCode(ErrorCodes.dtsErrorSearchReachedLimit))
                                {
                                    hitLimit = true;
                                }
                            }
                        }
                    });

                    // The final merge runs on the calling thread after all parallel jobs have
                    // finished.
                    using (new Log.Performance($"SearchResults.FinalUnion of size {resultsArray.Length}"))
                    {
                        foreach (SearchResults s in resultsArray)
                        {
                            searchResults.UnionWith(s);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e);
            }
            finally
            {
                // Make sure we always release our underlying search results object
                if (searchJobs != null)
                {
                    foreach (SearchJob job in searchJobs)
                    {
                        job?.Dispose();
                    }
                }
                if (resultsArray != null)
                {
                    foreach (SearchResults s in resultsArray)
                    {
                        s?.Dispose();
                    }
                }
            }

            return hitLimit;
        }

        /// <summary>
        /// Runs one job over all the indexes. searchResults stays null when nothing is found or an
        /// exception is logged. The hit limit is raised when the engine reports its limit or
        /// returns fewer documents than the number of matching files.
        /// </summary>
        internal bool SearchSingle(FullTextSearchJob fullTextSearchJob, int? maxResults, out SearchResults searchResults)
        {
            searchResults = null;
            bool hitLimit = false;

            try
            {
                using (SearchJob job = getSingleSearchJob(fullTextSearchJob, maxResults))
                {
                    using (new Log.Performance("SearchJob"))
                    {
                        ExecuteSearchJob(job);

                        if (job.Results.Count > 0)
                        {
                            long c = job.Results.Count;

                            Log.WriteDebug($"Found {c}/{job.FileCount} documents.");

                            searchResults = job.Results;

                            // Example: FileCount 1200 with 500 returned gives 500 < 1200, so the
                            // hit limit is set.
                            if (job.Errors.HasErrorCode(ErrorCodes.dtsErrorSearchReachedLimit) || c < job.FileCount)
                            {
                                hitLimit = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e);
            }

            return hitLimit;
        }

        /// <summary>
        /// Runs the job and returns false on failure. Reaching the search limit and a user exit are
        /// expected outcomes and are not logged. Any other first error code is logged with its
        /// message. Callers then check job.Results and job.Errors themselves.
        /// </summary>
        internal bool ExecuteSearchJob(SearchJob job)
        {
            ErrorCodes c = 0;

            using (new Log.Performance("SearchJob.Execute"))
            {
                if (!job.Execute())
                {
                    c = (ErrorCodes)job.Errors.Code(0);

                    switch (c)
                    {
                    case ErrorCodes.dtsErrorSearchReachedLimit:
                        break;
                    case ErrorCodes.dtsErrorUserExitCalled:
                        break;
                    default:
                        Log.WriteError(job.Errors.Message(0));
                        break;
                    }

                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Lists every page with a hit: start page 0, end -1 (no upper bound) and max pages -1 (no
        /// cap).
        /// </summary>
        public List<int> GetPagesWithHits(string indexLocation, long fullTextObjectID, string searchString, ContentIndexIdentifier identifier)
        {
            return getPagesInRangeWithHits(indexLocation, fullTextObjectID, searchString, identifier, 0, -1, -1);
        }

        /// <summary>
        /// Asks for at most one page, so the scan stops at the first page with a hit. Returns -1
        /// when there are no hits or the coordinate data is missing.
        /// </summary>
        public int GetFirstPageWithHits(string indexLocation, long fullTextObjectID, string searchString, ContentIndexIdentifier identifier)
        {
            List<int> pages = getPagesInRangeWithHits(indexLocation, fullTextObjectID, searchString, identifier, 0, -1, 1);

            if (pages == null || !pages.Any())
                return -1;

            return pages.First();
        }

        /// <summary>
        /// Returns a file that has been highlighted per the user search term.
        /// </summary>
        /// <param name="index">index that contains the document</param>
        /// <param name="fullTextObjectID">unique id of the document to search</param>
        /// <param name="searchTerm">search term for highlighting</param>
        /// <param name="docStream">the stream of the document to highlight</param>
        /// <returns>file path string of the highlighted document</returns>
        public string HighlightStandard(Index index, long fullTextObjectID, string searchTerm, Stream docStream)
        {
            int indexOfItem;
            // A GUID file name keeps concurrent highlights from colliding. The file is not deleted
            // here, and its path is returned to the caller.
            string tempFileName = Path.Combine(_tempFileLocation, Guid.NewGuid().ToString() + "." + ExtensionString.html);
            CompatibilityHighlightResult result = new CompatibilityHighlightResult();

            // Creates default highlight
            using (SearchResults results = ExecuteSearchJob(index.Location, fullTextObjectID, searchTerm, out indexOfItem))
            {
                using (FileConverter converter = new FileConverter())
                {
                    converter.SetIndexCache(IndexCache);
                    // The single-document search result supplies the hit positions the converter
                    // highlights.
                    converter.SetInputItem(results, indexOfItem);

                    converter.InputStream = docStream;
                    int detectedType;
                    using (Options options = new Options())
                    {
                        options.FieldFlags = OptionFieldFlags;
                        // The field flags are saved to the global options again before conversion,
                        // so the converter handles fields the same way indexing did.
                        options.Save();
                    }
                    converter.Flags = ConvertFlags.dtsConvInstantiateCOMObjects;
                    // This first pass only detects the input type. The output file and highlight
                    // markup are set afterwards for the second pass.
                    converter.Execute();
                    detectedType = (int)converter.DetectedTypeId;

                    converter.OutputFile = tempFileName;
                    converter.OutputToString = false;
                    converter.InputTypeId = detectedType;
                    // The second pass uses the detected type and writes HTML without composing
                    // pages, placing an anchor after each hit.
                    converter.Flags = ConvertFlags.dtsConvDoNotComposePages | ConvertFlags.dtsConvReturnHTML
                                      | ConvertFlags.dtsConvAncorAfterHit;
                    converter.BeforeHit = BeforeHitFormatting;
                    converter.AfterHit = AfterHitFormatting;
                    converter.HtmlHead = HtmlHeadFormatting;
                    converter.Execute();

                    // Every converter error message is collected into one ApplicationException.
                    // The temp file path is returned only when there are no errors.
                    if (converter.Errors != null && converter.Errors.Count > 0)
                    {
                        StringBuilder errorMessage = new StringBuilder();
                        for (int i = 0; i < converter.Errors.Count; i++)
                        {
                            errorMessage.AppendLine(converter.Errors.Message(i));
                        }
                        throw new ApplicationException(errorMessage.ToString());
                    }
                }
            }

            return tempFileName;
        }

        /// <summary>
        /// Returns the cached hit rectangles for one page if they exist. Otherwise it scans the
        /// coordinate XML for the 100-page block that holds the requested page, caches rectangles
        /// for every page in that block (an empty list for pages without hits), and then reads the
        /// requested page back from the cache. The result is null when that page never appears in
        /// the coordinate data.
        /// </summary>
        public List<Rectangle> GetMatchingPaginatedCoordinates(Index index, long fullTextObjectID, long page, string searchTerm, ContentIndexIdentifier identifier)
        {
            List<Rectangle> hitCoordinates = getHitHighlightRectanglesFromCache(searchTerm, identifier, page);

            // if they exist already, they were restored and now exist in the dictionary, so just return them.
            if (hitCoordinates != null)
            {
                return hitCoordinates;
            }

            // otherwise, reset them and go retrieve them
            hitCoordinates = new List<Rectangle>();

            string coordinateFile = string.Empty;
            long windowSize = 100;
            // Example: page 237 gives windowStart 237 - 37 = 200 and windowEnd 300, so pages 200
            // to 299 are scanned and cached together.
            long windowStart = page - (page % windowSize);
            long windowEnd = windowStart + windowSize;
            try
            {
                // Offsets come back in ascending order, which the forward-only index_i scan below
                // depends on.
                int[] hitOffsets = GetSearchHitWordOffsets(index.Location, fullTextObjectID, searchTerm);

                using (Stream store = _coordinateStore.RetrieveCoordinates(identifier, index.Location))
                {
                    if (store.Length > 0)
                    {

                        using (var reader = XmlReader.Create(store, _xmlReaderSettings))
                        {
                            int currentPage = -1;
                            int index_i = 0;

                            while (reader.ReadToFollowing("page"))
                            {
                                List<Rectangle> pageCoords;

                                // Pages before the block are skipped. The first page at or past
                                // windowEnd stops the scan, so pages are expected to appear in
                                // ascending pageID order.
                                currentPage = Convert.ToInt32(reader.GetAttribute("pageID"));
                                if(currentPage < windowStart)
                                    continue;
                                else if(currentPage >= windowEnd)
                                    break;

                                pageCoords = new List<Rectangle>();

                                // Each w element carries "o", the word offset, and "b", four
                                // comma-separated numbers that become the Rectangle's x, y, width
                                // and height.
                                if (reader.ReadToFollowing("words") && reader.ReadToDescendant("w"))
                                {
                                    do
                                    {
                                        reader.MoveToFirstAttribute();
                                        int o = Convert.ToInt32(reader.GetAttribute("o"));

                                        reader.MoveToNextAttribute();
                                        string[] b = reader.GetAttribute("b").Split(',');

                                        // The scan starts at index_i, the last matched position,
                                        // so earlier offsets are not checked again. Example: with
                                        // offsets [3,17,40], a word with o=17 matches at i=1, and
                                        // later words start scanning from i=1.
                                        for (int i = index_i; i < hitOffsets.Length; i++)
                                        {
                                            // i = 0 assuming at least one hit, 
                                            if (hitOffsets[i] == o)
                                            {
                                                pageCoords.Add(new Rectangle(
                                                    Convert.ToInt32(b[0]),
                                                    Convert.ToInt32(b[1]),
                                                    Convert.ToInt32(b[2]),
                                                    Convert.ToInt32(b[3])));

                                                // continue forward only on sorted once we've hit the area that we need to hit.
                                                // this may/may not have impact, depending on the length of the array; may do better as linear search.
                                                index_i = i;
                                            }
                                        }
                                    }
                                    while (reader.ReadToNextSibling("w"));
                                }

                                // Each page's list, even an empty one, is stored under search
                                // term, then identifier, then page. An update copies the page
                                // dictionary under a lock on the document and swaps in the copy,
                                // so a reader holding the old dictionary never sees it change.
                                Utilities.HitHighlightDocumentCache.GetOrAdd(searchTerm, s => new ConcurrentDictionary<string, HitHighlightDocument>()).AddOrUpdate(
                                    identifier.ToString(),
                                    s => new HitHighlightDocument { HitRectangles = new Dictionary<long, List<Rectangle>> { { currentPage, pageCoords } } },
                                    (s, l) =>
                                    {
                                        lock (l)
                                        {
                                            Dictionary<long, List<Rectangle>> rectangles = l.HitRectangles == null
                                                ? new Dictionary<long, List<Rectangle>>()
                                                : new Dictionary<long, List<Rectangle>>(l.HitRectangles);
                                            rectangles[currentPage] = pageCoords;
                                            l.HitRectangles = rectangles;
                                        }
                                        return l;
                                    });
                            }
                        }
                    }
                    else
                    {
                        // With no coordinate data nothing is cached, and the final cache read
                        // returns null.
                        Log.WriteError(string.Format("Could not find coordinate file for Identifier: {0} at {1}.", identifier, index.Location));
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged, not thrown. The method still falls through to the cache read,
                // which may return pages cached before the failure.
                Log.WriteError(e, "Identifier: {0}", identifier);
            }
            finally
            {
                // clean-up the files
                Utilities.CleanupTempFile(coordinateFile);
            }

            // A copy is returned, so callers cannot change the cached list.
            hitCoordinates = getHitHighlightRectanglesFromCache(searchTerm, identifier, page);
            return hitCoordinates;
        }

        /// <summary>
        /// Returns the pages with hits from startPage through endPage (-1 means no end), at most
        /// maxPages of them when maxPages is positive. A cache hit is filtered the same way: for
        /// example, cached [2,5,9,14] with start 3, end 10 and max 2 gives [5,9]. On a miss, each
        /// page is recorded once, at its first word whose offset matches a hit. A full scan is
        /// cached, but a scan cut short by maxPages is not.
        /// </summary>
        private List<int> getPagesInRangeWithHits(string indexLocation, long fullTextObjectID, string searchString, ContentIndexIdentifier identifier, int startPage, int endPage, int maxPages)
        {
            Guard.VerifyArgumentNotNull(indexLocation, "indexLocation");
            Guard.VerifyArgumentGreaterThanZero(fullTextObjectID, "fullTextObjectID");
            Guard.StringIsNotNullOrWhitespace(searchString, "searchString");

            // The cached list is copied, so the RemoveAll and Take calls below leave the cache
            // untouched.
            List<int> pagesWithHits = getPagesWithHitsFromCache(searchString, identifier);

            // if they exist already, they were restored and now exist in the dictionary, so just return them.
            if (pagesWithHits != null)
            {
                pagesWithHits.RemoveAll(p => p < startPage);
                if (endPage >= 0)
                {
                    pagesWithHits.RemoveAll(p => p > endPage);
                }
                if (maxPages > 0)
                {
                    pagesWithHits = pagesWithHits.Take(maxPages).ToList();
                }
                return pagesWithHits;
            }

            pagesWithHits = new List<int>();

            // This runs outside the try, so a failure in the one-document search reaches the
            // caller instead of being logged.
            int[] hitOffsets = GetSearchHitWordOffsets(indexLocation, fullTextObjectID, searchString);

            try
            {
                using (Stream store = _coordinateStore.RetrieveCoordinates(identifier, indexLocation))
                {
                    if (store.Length > 0)
                    {
                        using (var reader = XmlReader.Create(store, _xmlReaderSettings))
                        {
                            bool pageAdded = false;
                            int currentPage = -1;
                            int index_i = 0;

                            while (reader.ReadToFollowing("page"))
                            {
                                // Pages before startPage are skipped, and the first page past a
                                // non-negative endPage ends the scan.
                                currentPage = currentPage = Convert.ToInt32(reader.GetAttribute("pageID"));
                                if(currentPage < startPage)
                                    continue;
                                if(endPage >= 0 && currentPage > endPage)
                                    break;

                                if (reader.ReadToFollowing("words") && reader.ReadToDescendant("w"))
                                {
                                    do
                                    {
                                        reader.MoveToFirstAttribute();
                                        int o = Convert.ToInt32(reader.GetAttribute("o"));

                                        // do we really need this? We don't use the coordinates just the existence of a page 
                                        reader.MoveToNextAttribute();
                                        string[] b = reader.GetAttribute("b").Split(',');

                                        for (int i = index_i; i < hitOffsets.Length; i++)
                                        {
                                            // i = 0 assuming at least one hit, 
                                            if (hitOffsets[i] == o)
                                            {
                                                // continue forward only on sorted once we've hit the area that we need to hit.
                                                // this may/may not have impact, depending on the length of the array; may do better as linear search.
                                                index_i = i;

                                                pagesWithHits.Add(currentPage);
                                                // When the page limit is reached, the partial list
                                                // is returned without being cached, so a later call
                                                // with a larger limit scans again.
                                                if (maxPages > 0 && pagesWithHits.Count >= maxPages)
                                                {
                                                    // return pagesWithHits early and don't add it to the cache
                                                    return pagesWithHits;
                                                }
                                                pageAdded = true;

                                                // perform a 'continue' on the while loop
                                                break;
                                            }
                                        }

                                        // Once the page is recorded, the loop over this page's
                                        // words ends and the outer loop moves to the next page
                                        // element.
                                        if (pageAdded)
                                        {
                                            pageAdded = false;
                                            // immediately jump to next page if page already added to hit highlighter
                                            break;
                                        }
                                    }
                                    while (reader.ReadToNextSibling("w"));
                                }
                            }

                            // The list object itself is stored in the cache. Reads through
                            // getPagesWithHitsFromCache always copy it.
                            Utilities.HitHighlightDocumentCache.GetOrAdd(searchString, s => new ConcurrentDictionary<string, HitHighlightDocument>()).AddOrUpdate(
                                identifier.ToString(),
                                s => new HitHighlightDocument { PagesWithHits = pagesWithHits },
                                (s, l) =>
                                {
                                    // An update replaces only the page list and keeps any
                                    // HitRectangles already cached for the document.
                                    l.PagesWithHits = pagesWithHits;
                                    return l;
                                });
                        }
                    }
                    else
                    {
                        Log.WriteError(string.Format("Could not find coordinate file for Identifier: {0} at {1}.", identifier, indexLocation));
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteError(e, "Identifier: {0}", identifier);
            }

            // When the coordinate data is missing or the scan throws, the list found so far is
            // returned and nothing is cached.
            return pagesWithHits;
        }

        /// <summary>
        /// Returns a copy of the cached page list for this search string and identifier. Null means
        /// the list isn't cached, and the caller then scans the coordinate data.
        /// </summary>
        private List<int> getPagesWithHitsFromCache(string searchString, ContentIndexIdentifier identifier)
        {
            ConcurrentDictionary<string, HitHighlightDocument> cachedHitRectangles = null;
            HitHighlightDocument cachedHitHighlightDocument;
            if (Utilities.HitHighlightDocumentCache.TryGetValue(searchString, out cachedHitRectangles) && cachedHitRectangles != null
                && cachedHitRectangles.TryGetValue(identifier.ToString(), out cachedHitHighlightDocument)
                && cachedHitHighlightDocument != null
                && cachedHitHighlightDocument.PagesWithHits != null)
            {
                return new List<int>(cachedHitHighlightDocument.PagesWithHits);
            }

            return null;
        }

        /// <summary>
        /// Returns a copy of one page's cached rectangles. Null at any level means a cache miss,
        /// which sends GetMatchingPaginatedCoordinates back to the coordinate data.
        /// </summary>
        private List<Rectangle> getHitHighlightRectanglesFromCache(string searchString, ContentIndexIdentifier identifier, long page)
        {
            ConcurrentDictionary<string, HitHighlightDocument> cachedHitRectangles = null;
            HitHighlightDocument cachedHitHighlightDocument;
            List<Rectangle> hitRectangles;
            if (Utilities.HitHighlightDocumentCache.TryGetValue(searchString, out cachedHitRectangles) && cachedHitRectangles != null
                && cachedHitRectangles.TryGetValue(identifier.ToString(), out cachedHitHighlightDocument) 
                && cachedHitHighlightDocument != null
                && cachedHitHighlightDocument.HitRectangles != null 
                && cachedHitHighlightDocument.HitRectangles.TryGetValue(page, out hitRectangles))
            {
                return new List<Rectangle>(hitRectangles);
            }

            return null;
        }

        /// <summary>
        /// Runs a search limited to one document in one index. The query text is converted the same
        /// way as in getSearchRequestString, but without any date clause, and the thesaurus flags
        /// are the same as in setUpSearchJob. indexOfItem is always 0 because the filter allows
        /// only one document, and the caller owns the returned results.
        /// </summary>
        private SearchResults ExecuteSearchJob(string indexLocation, long fullTextObjectID, string searchString, out int indexOfItem)
        {
            SearchJob job = new SearchJob();
            job.Request = QueryTextFactory.ParseRawQueryText(searchString).GetdtSearchQuerySyntax();
            job.IndexesToSearch.Add(indexLocation);
            job.SearchFlags = SearchFlags.dtsSearchUseCachedHitTable | SearchFlags.dtsSearchReturnPageIDs | SearchFlags.dtsSearchIncludeMetadata | SearchFlags.dtsSearchUseXFilterInRequest;
            if (_useThesaurus)
            {
                job.SearchFlags |= SearchFlags.dtsSearchUseThesaurus;
            }
            if (_useCustomThesaurus)
            {
                job.SearchFlags = job.SearchFlags | SearchFlags.dtsSearchUseCustomThesaurus;
            }

            using (SearchFilter filter = new SearchFilter())
            {
                filter.AddIndex(indexLocation);
                // Filter index 0 is the only index added just above. The document's ID is cast to
                // int for SelectItems.
                filter.SelectItems(0, new[] { (int)fullTextObjectID }, true);
                job.SetFilter(filter);
                // The job runs while the filter is still alive. The filter is disposed when the
                // using block ends, and the results are read after that.
                job.Execute();
            }

            SearchResults results = job.Results;
            indexOfItem = 0;

            return results;
        }

        /// <summary>
        /// Serializable holder that pairs a UID with lists of page numbers keyed by search term.
        /// </summary>
        [Serializable]
        public class PagesWithHitsCacheItem
        {
            internal string UID;

            /// <summary>
            /// Created empty in the constructor, so it is not null on a newly built item.
            /// </summary>
            internal Dictionary<string, List<int>> CachedPagesWithHitsByTerm;

            public PagesWithHitsCacheItem()
            {
                CachedPagesWithHitsByTerm = new Dictionary<string, List<int>>();
            }
        }
    }
}
