/*
 * Polls the full-text repository on timers, chooses active indexes that have pending work, and
 * runs each index's work on a shared queued scheduler whose concurrency comes from
 * ParallelIndexProcessing. An index is worked only while the worker holds both its SyncObject
 * monitor and a repository lock. checkForWork gathers the rows, processRow sorts them in parallel
 * into the job's buckets, the engine processes the job, and finishJob writes statuses back through
 * the data access provider. A maintenance timer logs throughput and removes unassociated documents
 * and catalogs. A shutdown timer watches a server flag and exits the process. Each timer callback
 * disables its own timer first and re-arms it in finally unless the shared cancellation source is
 * cancelled.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.FullText;
using Meldanix.Common.Core.Services;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging.Legacy;
using Meldanix.FullText.Models;
using Meldanix.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Schedulers;
using Index = Meldanix.FullText.Models.Index;

namespace Meldanix.FullText.Indexing
{
    using Server = Meldanix.FullText.Models.Server;

    internal class IndexingManager
    {
        /// <summary>
        /// Read once for the type. It sets the concurrency of the shared scheduler and is also the
        /// cap that _currentCatalogs is compared against.
        /// </summary>
        private static readonly short _parallelIndexProcessing = Configuration.ParallelIndexProcessing;
        /// <summary>
        /// Every instance gets its own queue on the one static scheduler. Static initializers run
        /// before instance initializers, so _scheduler is already built here even though it is
        /// declared below.
        /// </summary>
        private readonly TaskScheduler _workScheduler = _scheduler.ActivateNewQueue();
        /// <summary>
        /// Shared by all instances. It runs at most _parallelIndexProcessing queued tasks at once
        /// across every queue.
        /// </summary>
        private static readonly QueuedTaskScheduler _scheduler = new QueuedTaskScheduler(IndexingManager._parallelIndexProcessing);

        /// <summary>
        /// Static and set when the type loads. Each maintenance run that logs performance resets
        /// it, so the logged minutes cover only the time since the previous log.
        /// </summary>
        private static DateTime _lastPerformanceTime = DateTime.Now;

        /// <summary>
        /// Pool that supplies the long-lived indexing session and a separate session for each
        /// performIndexWork call.
        /// </summary>
        private readonly IPool<Session> _pool;

        private readonly IFullTextRepository _indexRepository;
        private readonly IFullTextEngine _engine;
        private readonly IFullTextDataAccessProvider _dataAccessProvider;
        /// <summary>
        /// Holds coordinate files for TIFF and paginated renditions; processRow deletes and moves
        /// them.
        /// </summary>
        private readonly ICoordinateStore _coordinateStore;

        /// <summary>
        /// All three timers start disabled and are armed by Start. Each callback switches its own
        /// timer off while it runs, so runs of the same timer do not overlap.
        /// </summary>
        private readonly Timer _workTimer;
        private readonly Timer _maintenanceTimer;
        private readonly Timer _shutdownTimer;

        /// <summary>
        /// Stays null until Start resolves it; shutdownTimer reads its ID on every tick.
        /// </summary>
        private Server _thisFullTextServer;

        /// <summary>
        /// Counts catalogs whose work task is queued or running, summed over all instances. It is
        /// incremented before a task is scheduled and decremented in that task's finally.
        /// </summary>
        private static int _currentCatalogs = 0;
        /// <summary>
        /// Session taken once in the constructor. It is used to acquire and release repository
        /// locks and to query pending work.
        /// </summary>
        private Session _indexingSession;

        /// <summary>
        /// Per-job tallies that finishJob fills from the counts returned by the data access calls.
        /// performIndexWork sums them for logging.
        /// </summary>
        internal class JobResults
        {
            internal long Indexed { get; set; }
            internal long Removed { get; set; }
            internal long ReIndexed { get; set; }
            internal long Failed { get; set; }
        }

        //for performance testing
        private long _processed;
        /// <summary>
        /// _processed is the per-interval count that performIndexWork adds to and maintenance swaps
        /// back to zero. _totalProcessed accumulates those counts since the process started.
        /// </summary>
        private long _totalProcessed;

        internal IndexingManager(IPool<Session> pool, IFullTextRepository indexRepository, IFullTextEngine engine,
            IFullTextDataAccessProvider dataAccessProvider)
        {
            Guard.VerifyArgumentNotNull(pool, nameof(pool));
            Guard.VerifyArgumentNotNull(indexRepository, nameof(indexRepository));
            Guard.VerifyArgumentNotNull(engine, nameof(engine));
            Guard.VerifyArgumentNotNull(dataAccessProvider, nameof(dataAccessProvider));

            _pool = pool;
            _indexRepository = indexRepository;
            _engine = engine;
            _coordinateStore = new CoordinateDiskStore();
            _dataAccessProvider = dataAccessProvider;

            //Setup Timers
            _workTimer = new Timer(workPoller, null, -1, -1);
            _maintenanceTimer = new Timer(maintenanceTimer, null, -1, -1);
            _shutdownTimer = new Timer(shutdownTimer, null, -1, -1);

            _indexingSession = _pool.Acquire();
        }


        public void Start()
        {
            // Finds the server record whose workstation ID matches this machine's workstation for
            // the data source. If none matches, the field is null, and each shutdown check throws
            // and only logs the error.
            _thisFullTextServer = _indexRepository.GetServers().Find(s => s.WorkstationID == Workstation.GetWorkstation(_dataAccessProvider.DataSourceName).ID);

            // Work polling first fires after one second, then every PollingInterval. Maintenance
            // waits a full interval before its first run.
            _workTimer.Change(TimeSpan.FromSeconds(1), Configuration.PollingInterval);
            _maintenanceTimer.Change(Configuration.PollingInterval, Configuration.PollingInterval);
            _shutdownTimer.Change(Configuration.ShutdownTimerInterval, Configuration.ShutdownTimerInterval);
        }

        /// <summary>
        /// Disposes the timers and then the static scheduler, which every instance's queue shares,
        /// before stopping the IndexingUtils workers.
        /// </summary>
        public void Stop()
        {
            _workTimer?.Dispose();
            _maintenanceTimer?.Dispose();
            _shutdownTimer?.Dispose();
            _scheduler?.Dispose();
            IndexingUtils.StopWorkers();
        }

        private void workPoller(object state)
        {
            // Hands this instance's scheduler queue to the shared alarm logic, which places the
            // per-index tasks on it.
            workAlarm(_workTimer, _workScheduler);
        }

        private void shutdownTimer(object state)
        {
            bool stopped = false;
            try
            {
                // Stopped first so a slow server lookup cannot overlap the next tick.
                _shutdownTimer.Change(-1, -1);

                var server = _dataAccessProvider.Get().GetServer(_thisFullTextServer.ID);

                if (server.Flags.IsFlagSet(ServerFlags.ShutdownRequested))
                {
                    Log.WriteInfo($"Shutdown requested. Stopping server {server.Name}");

                    // The flag is cleared and saved before stopping, so the request is not acted
                    // on again when the service next starts.
                    server.Flags = server.Flags.SetFlag(ServerFlags.ShutdownRequested, false);
                    _dataAccessProvider.Get().UpdateServer(server);

                    // Stops the server manager with a five-minute time span, then terminates the
                    // process with exit code 0.
                    ServerManager.Stop(TimeSpan.FromMinutes(5));

                    Environment.Exit(0);
                    stopped = true;
                }

            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
            finally
            {
                // Re-armed only if no stop took place and global cancellation has not been
                // requested. A failed check still re-arms.
                if (!stopped && !Configuration.Source.IsCancellationRequested)
                {
                    _shutdownTimer.Change(Configuration.ShutdownTimerInterval, Configuration.ShutdownTimerInterval);
                }
            }
        }

        private void maintenanceTimer(object state)
        {
            try
            {
                // Stopped while running, so long cleanup cannot stack up behind the next tick.
                _maintenanceTimer.Change(-1, -1); // Turn off maintenance

                //Performance tracking
                if (Configuration.LogPerformance)
                {
                    DateTime start = Process.GetCurrentProcess().StartTime;
                    DateTime now = DateTime.Now;

                    // Hours since the process started, used as the divisor of the hourly average.
                    double timeSinceStart = (now - start).TotalHours; //time this process has been running
                    double timeSinceLast = Math.Round((now - _lastPerformanceTime).TotalMinutes, 2);
                    _lastPerformanceTime = now; //reset

                    //grab all the processed since last call, resetting to 0
                    long processed = Interlocked.Exchange(ref _processed, 0);
                    Interlocked.Add(ref _totalProcessed, processed);
                    double average = _totalProcessed / timeSinceStart;

                    Log.WritePerformance(string.Format("Processed {0} items in {1} minutes. Processed {2} since service started at {3}. Averaging {4} an hour.",
                        processed, timeSinceLast, _totalProcessed, start, average));
                }
                // Document cleanup runs on every maintenance tick; catalog removal runs only when
                // the configuration enables it.
                removeUnassociatedCatalogDocs();

                if (Configuration.RemoveUnassociatedCatalogs)
                {
                    removeUnassociatedCatalogs();
                }
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
            finally
            {
                if (!Configuration.Source.IsCancellationRequested)
                {
                    _maintenanceTimer.Change(Configuration.PollingInterval, Configuration.PollingInterval); // Turn back maintenance back on
                }
            }
        }

        /// <summary>
        /// Nothing awaits this async void method, so its own catch is where failures from either
        /// pass end up.
        /// </summary>
        private async void workAlarm(Timer timer, TaskScheduler scheduler)
        {
            try
            {
                timer.Change(-1, -1); // Turn off timers

                // Read once so the two passes cover both kinds of work, preferred kind first. For
                // example, PreferBackfile true gives a back-file pass, then a day-forward pass.
                bool backfilePriority = Configuration.PreferBackfile;

                // Each pass runs as a LongRunning task on the default scheduler, and the second
                // starts only after the first ends. A pass only selects indexes and queues their
                // work; it returns without waiting for that work to finish.
                await Task.Factory.StartNew(() => workAlarmTask(backfilePriority, scheduler),
                    Configuration.Source.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);

                await Task.Factory.StartNew(() => workAlarmTask(!backfilePriority, scheduler),
                    Configuration.Source.Token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);
            }
            finally
            {
                if (!Configuration.Source.IsCancellationRequested)
                {
                    // Polling resumes only after both passes have scheduled their work.
                    timer.Change(Configuration.PollingInterval, Configuration.PollingInterval); // Turn back timers
                }
            }

        }

        private void workAlarmTask(bool isBackfile, TaskScheduler scheduler)
        {
            string workType = isBackfile ? "'back-file'" : "'day forward'";
            Log.WriteDebug($"Timer for {workType} work starting.");
            // Cache invalidated so the active list and each index's flags come fresh from the
            // repository on every pass.
            _indexRepository.InvalidateIndexCache();

            IEnumerable<Index> activeIndexes = _indexRepository.GetActiveIndexes();
            var allowed = Configuration.AllowedCatalogIDs;
            var forbidden = Configuration.DisallowedCatalogIDs;

            // A non-empty allow list wins outright and the deny list is then ignored; with an
            // empty allow list, every active index not denied stays.
            if (allowed.Any())
            {
                activeIndexes = activeIndexes.Where(c => allowed.Contains(c.ID));
            }
            else
            {
                activeIndexes = activeIndexes.Where(c => !forbidden.Contains(c.ID));
            }

            using (new Log.Performance("Finding Catalogs with work"))
            {
                // IDs of indexes that have pending rows of this kind.
                var indexesWithWork = _indexRepository.GetIndexIDsWithWork(isBackfile);

                if (isBackfile)
                {
                    // On the back-file pass, indexes with RunCompression are kept even without
                    // rows. That lets them reach engine cleaning, and checkForWork returns an
                    // empty queue rather than null for them.
                    indexesWithWork.AddRange(activeIndexes.Where(c => c.RunCompression).Select(c => c.ID));
                }

                // The query stays deferred; the filters are applied when the foreach enumerates
                // it.
                activeIndexes = activeIndexes.Where(c => indexesWithWork.Contains(c.ID));
            }

            foreach (Index index in activeIndexes)
            {
                if (Configuration.Source.Token.IsCancellationRequested)
                {
                    break;
                }

                // An index is skipped unless the global count is below the cap and its SyncObject
                // can be taken without blocking. TryEnter fails while another thread holds the
                // monitor, including a worker still processing this index.
                if (_currentCatalogs < _parallelIndexProcessing && Monitor.TryEnter(index.SyncObject))
                {
                    try
                    {
                        // Second, repository-level lock taken with the manager's session. Without
                        // it the index is skipped and only the monitor is released.
                        if (_indexRepository.AcquireIndexLock(_indexingSession, index))
                        {
                            //Performance tracking
                            using (Log.Performance perf = new Log.Performance($"Index {index.ID} processor."))
                            {
                                // A null queue means there is nothing to do, or the lookup failed.
                                ConcurrentQueue<FtIndexDocument> work = checkForWork(index, isBackfile);

                                if (work != null)
                                {
                                    // Incremented before scheduling, so queued tasks count against
                                    // the cap as well as running ones.
                                    Interlocked.Increment(ref _currentCatalogs);

                                    // The outer task runs on this instance's queue, so the shared
                                    // scheduler bounds concurrency. It waits on an inner
                                    // thread-pool task with the cancellation token. If that wait
                                    // is cancelled, finally still releases the repository lock and
                                    // lowers the count.
                                    Task.Factory.StartNew(() =>
                                    {
                                        try
                                        {
                                            Task.Run(() =>
                                            {
                                                // The worker takes the index monitor on its own
                                                // thread, so later polls fail TryEnter for this
                                                // index until the work ends.
                                                lock (index.SyncObject)
                                                {
                                                    long processed = performIndexWork(index, isBackfile, work);
                                                    string message = string.Empty;
                                                    if (processed > 0)
                                                    {
                                                        message = $"Completed indexing {processed} {workType} items for catalog {index.ID}.";
                                                        perf.AddInfo(message);
                                                        Log.WriteExtra(Microsoft.Extensions.Logging.LogLevel.Information, message, index.ID);
                                                    }
                                                }
                                            }).Wait(Configuration.Source.Token);
                                        }
                                        finally
                                        {
                                            // Ownership is released here and not in the enclosing
                                            // finally, because that finally runs as soon as the
                                            // task is scheduled.
                                            _indexRepository.ReleaseIndexLock(_indexingSession, index);
                                            Interlocked.Decrement(ref _currentCatalogs);
                                        }
                                    }, Configuration.Source.Token, TaskCreationOptions.None, scheduler);
                                }
                                else
                                {
                                    // No work: the repository lock is given back at once.
                                    _indexRepository.ReleaseIndexLock(_indexingSession, index);
                                }
                            }

                        }
                    }
                    catch
                    {
                        // On any failure before scheduling, the lock is released and the exception
                        // rethrown to workAlarm's catch, which ends this pass.
                        _indexRepository.ReleaseIndexLock(_indexingSession, index);
                        throw;
                    }
                    finally
                    {
                        // The polling thread leaves the monitor once scheduling is done; the
                        // worker takes it again on its own thread.
                        Monitor.Exit(index.SyncObject);
                    }
                }
            }
            Log.WriteDebug($"Timer for {workType} work ended.");
        }

        /// <summary>
        /// Checks the database for pending work. Must be executed only after receiving an exclusive lock to a catalog
        /// </summary>
        /// <param name="catalog">The catalog to receive work for</param>
        /// <param name="isBackFile">
        /// True to gather back-file work, false to gather day-forward work.
        /// </param>
        /// <returns>Returns a queue of items to index or null if nothing to do</returns>
        private ConcurrentQueue<FtIndexDocument> checkForWork(Index catalog, bool isBackFile)
        {
            ConcurrentQueue<FtIndexDocument> returnValue = null;

            try
            {
                // Both queries use the manager's session, and isBackFile selects which kind of
                // pending rows are read.
                FtIndexDocumentList workResults = _dataAccessProvider.Get().GetPendingWork(_indexingSession, catalog, isBackFile);

                // A pending delete is added only when no pending row has the same ID, rendition
                // and revision. For example, with a pending row (7, 1, 2), a delete for (7, 1, 2)
                // is dropped and one for (7, 1, 3) is kept.
                workResults.AddRange(
                    _dataAccessProvider.Get().GetPendingDeletes(_indexingSession, catalog, isBackFile).Where(
                        doc =>
                            workResults.Find(d2 => d2.ID == doc.ID && d2.RenditionID == doc.RenditionID && d2.RevisionID == doc.RevisionID)
                            == null));

                returnValue = new ConcurrentQueue<FtIndexDocument>(workResults);

                workResults = null;

                // An empty queue is kept only for back-file work on a compression index, so
                // cleaning can still run. Every other empty result becomes null.
                if (returnValue.Count == 0)
                {
                    if (!isBackFile || false == catalog.RunCompression)
                    {
                        returnValue = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed lookup is logged and null is returned, which callers treat as no work.
                Log.WriteError(ex);
            }

            return returnValue;
        }

        private long performIndexWork(Index catalog, bool isBackFile, ConcurrentQueue<FtIndexDocument> work)
        {
            // A null queue does nothing and counts zero.
            if (work == null)
            {
                return 0;
            }

            Session session = null;
            long processedItems = 0;

            try
            {
                long catalogID = catalog.ID;
                long catalogDocumentTypeID = catalog.DocumentTypeID;
                // Separate pooled session for reading content during this call, returned in
                // finally.
                session = _pool.Acquire();
                string workType = isBackFile ? "'back-file'" : "'day forward'";
                Stopwatch catalogWorkTimer = Stopwatch.StartNew();

                // The watcher spans every round, and WaitForOCRWork runs only after the last
                // round.
                using (IndexWorkWatcher watcher = new IndexWorkWatcher(catalog))
                {
                    do
                    {
                        using (FullTextIndexJob indexJob = new FullTextIndexJob(catalog))
                        {
                            Log.WriteExtra(Microsoft.Extensions.Logging.LogLevel.Debug,
                                $"Catalog {catalog.ID} processing {work.Count} {workType} work items.", catalog.ID);

                            // Counts items handed to the job, not outcomes. Rounds of 50 and 20
                            // items give 70 whether or not any failed.
                            long items = work.Count;
                            processedItems += items;

                            // Rows are sorted into the job's buckets concurrently, with up to
                            // WorkProcessorConcurrency at once. Cancellation raises
                            // OperationCanceledException, which the empty catch below absorbs.
                            Parallel.ForEach(work, new ParallelOptions
                            {
                                CancellationToken = Configuration.Source.Token,
                                MaxDegreeOfParallelism = (int)Configuration.WorkProcessorConcurrency
                            }, ftDoc => processRow(session, ftDoc, indexJob, watcher));
                            // Cancellation is also checked after the rows are sorted, and the
                            // engine step is skipped once it is set.
                            if (Configuration.Source.IsCancellationRequested)
                            {
                                break;
                            }

                            // Engine processing runs when the job has processing work. Otherwise,
                            // utility work on a back-file compression index cleans the catalog.
                            if (indexJob.HasProcessingWork)
                            {
                                ProcessWorkResultStatus status =
                                    _engine.ProcessWork(indexJob, Configuration.Source.Token);

                                Log.WriteExtra(Microsoft.Extensions.Logging.LogLevel.Debug, $"Catalog {catalog.ID}: Engine completed with status '{status}' (WorkType: {workType}).", catalog.ID);

                                var results = finishJob(session, catalog, status, indexJob);

                                // Sum of the outcomes; for example, 40 indexed, 5 removed, 3
                                // failed and 2 reindexed give 50.
                                long processed = (results.Indexed + results.Failed + results.ReIndexed + results.Removed);
                                var resultsString =
                                    $"Catalog {catalog.ID} processed {processed} {workType} items: " +
                                    $"{results.Indexed} indexed, {results.Removed} removed, {results.Failed} failed, {results.ReIndexed} reindexed";

                                Log.WriteExtra(Microsoft.Extensions.Logging.LogLevel.Information, resultsString, catalog.ID, Tuple.Create<string, object>("FullTextProcessInfo", new
                                {
                                    processed,
                                    results.Indexed,
                                    results.Removed,
                                    results.Failed,
                                    results.ReIndexed,
                                    workType
                                }));

                                // Asks the runtime to compact the large object heap at the next
                                // blocking full collection; the setting resets after that
                                // compaction.
                                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                                Interlocked.Add(ref _processed, items);
                            }
                            else if (indexJob.HasUtilityWork && isBackFile && indexJob.Index.RunCompression)
                            {
                                ProcessWorkResultStatus cleanStatus = _engine.CleanCatalog(indexJob,
                                    Configuration.Source.Token);

                                Log.WriteDebug($"Catalog {catalog.ID}: Catalog cleaning completed with status '{cleanStatus}'.");
                            }
                        }

                        // Reloaded without the cache by document type, so the next round uses
                        // current flags. A null result means the catalog is no longer active.
                        catalog = _indexRepository.GetIndexingIndex_SkipCache(_indexingSession, catalogDocumentTypeID);

                        if (catalog == null)
                        {
                            Log.WriteError("Full-Text Catalog '{0}' is no longer Active. Stopping work.", catalogID);
                            break;
                        }

                        // Time box for the whole call: once BackfileTimeout hours have passed
                        // since the first round, no more work is fetched, even for day-forward
                        // work. With a value of 2, a call that has run 2 hours ends after its
                        // current round.
                        if (catalogWorkTimer.Elapsed < TimeSpan.FromHours(Configuration.BackfileTimeout))
                        {
                            work = checkForWork(catalog, isBackFile);
                        }
                        else
                        {
                            work = null;
                        }

                    } while (false == Configuration.Source.IsCancellationRequested && work != null);
                    watcher.WaitForOCRWork(Configuration.Source.Token);
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Items in the round that failed are marked in error; work always holds that
                // round's queue.
                if (work != null)
                {
                    _dataAccessProvider.Get().MarkInProgressItemsWithError(catalog, work);
                }

                Log.WriteError(ex);
            }
            finally
            {
                if (session != null)
                {
                    _pool.Release(session);
                }
            }
            return processedItems;
        }

        private void processRow(Session session, FtIndexDocument ftDoc, FullTextIndexJob indexJob, IndexWorkWatcher indexWorkWatcher)
        {
            WorkItem workItem = null;

            try
            {
                var index = indexWorkWatcher.Index;
                // The rendition ID doubles as a FileTypes value.
                FileTypes renditionID = (FileTypes) ftDoc.RenditionID;
                //Check to see if the rendition is a TIFF or paginated file type. If so we need to use the CoordinateStore
                bool isPossiblePaginatedType = Utilities.PossiblePaginatedTypes.Contains(renditionID);
                // TIFF always uses the coordinate store. Other paginated-capable types use it only
                // when the index is paginated.
                bool isTiffOrPaginatedType = renditionID == FileTypes.TIFF || (index.IsPaginated && isPossiblePaginatedType);

                var rendition = ftDoc.Rendition;
                if (rendition != null)
                {
                    // Stays empty for renditions that are neither TIFF nor paginated.
                    string sha256Hash = string.Empty;
                    //If the document isTiff we will need to hash the document and store the hash in our work queue
                    if (isTiffOrPaginatedType)
                    {
                        using (var t = new Log.Performance("SHA256 Hash"))
                        {
                            sha256Hash = IndexingUtils.GenerateSHA256Hash(rendition);
                            t.AddInfo(sha256Hash);
                        }
                    }
                    workItem = new WorkItem(ftDoc, Utilities.CreateIdentifier(rendition,
                        isTiffOrPaginatedType), sha256Hash);
                }
                //Make sure this is a delete or attribute change record
                else if (ftDoc.Status.IsAnyFlagSet(Status.Delete, Status.AttributeChange))
                {
                    workItem = new WorkItem(ftDoc,
                        new ContentIndexIdentifier(isTiffOrPaginatedType
                            ? ContentIndexIdentifier.ContentIndexIdentifierType.Tiff
                            : ContentIndexIdentifier.ContentIndexIdentifierType.Transient,
                            ftDoc.ID, index.DocumentTypeID)
                        {
                            RevisionID = ftDoc.RevisionID,
                            FileTypeID = ftDoc.RenditionID
                        }, string.Empty);
                }
                else
                {
                    // Thrown before workItem is set, so the catch logs it but the row lands in no
                    // bucket.
                    throw new InvalidOperationException($"Rendition not found for {ftDoc.ID} in index #{index.ID}.");
                }

                if (ftDoc.Status.IsFlagSet(Status.Delete))
                {
                    // For paginated-capable types, a delete counts as failed if the coordinate
                    // file cannot be removed. Other types are always counted as deleted.
                    if (isPossiblePaginatedType && false == _coordinateStore.DeleteCoordinateFile(workItem.Identifier, index.Location))
                    {
                        indexJob.FailedItems.Add(workItem);
                    }
                    else
                    {
                        indexJob.DeletedItems.Add(workItem);
                    }
                }
                else if (ftDoc.Status.IsFlagSet(Status.AttributeChange))
                {
                    // The row's type may now belong to another index. The indexing index is
                    // preferred, otherwise the first index of that type.
                    Index reindexedIndex = _indexRepository.GetIndexingIndex(session, workItem.Identifier.TypeID);
                    if (reindexedIndex == null)
                    {
                        reindexedIndex = _indexRepository.GetIndexesByTypeID(session, workItem.Identifier.TypeID).FirstOrDefault();
                    }

                    _coordinateStore.MoveCoordinateFile(workItem.Identifier, index, reindexedIndex);

                    // With no index for the type, the row is switched to a delete and counted as
                    // removed.
                    if (reindexedIndex == null)
                    {
                        _dataAccessProvider.Get().UpdateRow(ftDoc.ID, ftDoc.RevisionID, ftDoc.RenditionID,
                            Status.Delete);

                        indexJob.DeletedItems.Add(workItem);
                    }
                    else
                    {
                        indexJob.ReIndexedItems.Add(workItem);
                    }
                }
                else if (ftDoc.Status.IsAnyFlagSet(Status.AddUpdateOnWorkType, Status.AddUpdateOnDateFilter))
                {
                    IndexingUtils.GetContentStatus contentStatus = IndexingUtils.GetContent(session,
                        workItem,
                        _coordinateStore, indexWorkWatcher, Configuration.Source.Token);

                    // Success queues the item for the engine, Error fails it, and None throws into
                    // the catch, which fails it. Any other status adds it to no bucket.
                    if (contentStatus == IndexingUtils.GetContentStatus.Success)
                    {
                        indexJob.PendingItems.Enqueue(workItem);
                    }
                    else if (contentStatus == IndexingUtils.GetContentStatus.Error)
                    {
                        indexJob.FailedItems.Add(workItem);
                    }
                    else if (contentStatus == IndexingUtils.GetContentStatus.None)
                    {
                        throw new InvalidOperationException("Invalid GetContentStatus");
                    }
                }
                else
                {
                    // Rows without delete, attribute-change or add-update flags go straight to the
                    // engine.
                    indexJob.PendingItems.Enqueue(workItem);
                }

                // Reached only without an exception; finishJob's Failed branch marks every item
                // collected here.
                indexJob.AllWorkItems.Add(workItem);
            }
            catch (Exception ex)
            {
                Log.WriteError(ex);

                // Items that failed after their work item was built are recorded as failed.
                if (workItem != null)
                {
                    indexJob.FailedItems.Add(workItem);
                }
            }
        }



        private JobResults finishJob(Session session, Index index, ProcessWorkResultStatus status, FullTextIndexJob indexJob)
        {
            JobResults catalogResults = new JobResults();

            // On success each bucket is written back separately, failures first; the counts the
            // data access calls return become the results.
            if (status == ProcessWorkResultStatus.Success)
            {
                IFullTextDataAccess dataAccess = _dataAccessProvider.Get();
                //Handle failed items first
                if (indexJob.FailedItems?.Count > 0)
                {
                    dataAccess.MarkInProgressItemsWithError(index, indexJob.FailedItems.Select(wi => wi.CatalogItem));
                    catalogResults.Failed = indexJob.FailedItems.Count;
                }

                // New entries get their full-text object IDs through a direct database call on the
                // data source.
                if (indexJob.NewEntries?.Rows.Count > 0)
                {
                    Meldanix.Core.CustomDatabaseCalls.UpdateFtObjectIDForFullText(_dataAccessProvider.DataSourceName,
                        indexJob.NewEntries);
                }

                if (indexJob.ModifiedEntries?.Rows.Count > 0)
                {
                    catalogResults.Indexed = dataAccess.MarkCompleted(index, indexJob.ModifiedEntries);
                }

                if (indexJob.DeletedItems?.Count > 0)
                {
                    catalogResults.Removed =
                        dataAccess.RemoveRows(index, indexJob.DeletedItems.Select(wi => wi.CatalogItem));
                }

                // The target index is looked up again. A fallback to a non-indexing index is
                // treated as a failed update, but the row's CatalogID is moved either way.
                if (indexJob.ReIndexedItems?.Count > 0)
                {
                    List<FtIndexDocument> upgradedDocuments = new List<FtIndexDocument>();
                    List<FtIndexDocument> notUpdatedDocuments = new List<FtIndexDocument>();

                    foreach (WorkItem workItem in indexJob.ReIndexedItems)
                    {
                        bool isFailedUpdate = false;

                        Index reindexedIndex = _indexRepository.GetIndexingIndex(session, workItem.Identifier.TypeID);

                        if (reindexedIndex == null)
                        {
                            isFailedUpdate = true;
                            reindexedIndex = _indexRepository.GetIndexesByTypeID(session, workItem.Identifier.TypeID).FirstOrDefault();
                        }

                        FtIndexDocument workItemCatalogDocument = workItem.CatalogItem;

                        workItemCatalogDocument.CatalogID = reindexedIndex.ID;

                        if (isFailedUpdate)
                        {
                            notUpdatedDocuments.Add(workItemCatalogDocument);
                        }
                        else
                        {
                            upgradedDocuments.Add(workItemCatalogDocument);
                        }
                    }

                    if (upgradedDocuments.Count > 0)
                    {
                        // Rows that reached an indexing index are marked committed and updated,
                        // and their count becomes ReIndexed.
                        catalogResults.ReIndexed = dataAccess.UpdateReindexedWorkItems(upgradedDocuments,
                            Status.Commit | Status.Update);
                    }

                    if (notUpdatedDocuments.Count > 0)
                    {
                        // The rest keep their attribute-change status and are added to Failed.
                        catalogResults.Failed += dataAccess.UpdateReindexedWorkItems(notUpdatedDocuments,
                            Status.AttributeChange | Status.Commit);
                    }
                }
            }
            else if (status == ProcessWorkResultStatus.Exception)
            {
                //Mark all -processing- documents back to the non-processing state
                _dataAccessProvider.Get()
                    .MarkNotInProgress(index, indexJob.PendingItems.Select(wi => wi.CatalogItem));
            }
            else if (status == ProcessWorkResultStatus.Failed)
            {
                // On engine failure, every collected item is marked in error and that count
                // becomes Failed. Any other status returns all zeros.
                Log.WriteWarning($"Setting all {indexJob.AllWorkItems.Count} items of indexJob on index {index.ID} to failed.");

                //Mark all processing documents as errored
                catalogResults.Failed = _dataAccessProvider.Get()
                    .MarkInProgressItemsWithError(index, indexJob.AllWorkItems.Select(wi => wi.CatalogItem));
            }

            return catalogResults;
        }

        private void removeUnassociatedCatalogDocs()
        {
            var dataAccess = _dataAccessProvider.Get();
            // Two passes: rows with no associated catalog are deleted, then rows for purged
            // documents are updated.
            using (var p = new Log.Performance("Unassociated Document Removal"))
            {
                long rowsRemoved = dataAccess.RemoveUnassociatedDocuments();
                Log.WriteDebug($"Removed {rowsRemoved} unassociated rows from hscatalogdocs.");
            }
            using (var p = new Log.Performance("Purged Document Updating"))
            {
                long rowsUpdated = dataAccess.CleanMissingDocuments();
                Log.WriteDebug($"Updated {rowsUpdated} purged documents in hscatalogdocs.");
            }
        }

        private void removeUnassociatedCatalogs()
        {
            var dataAccess = _dataAccessProvider.Get();
            using (new Log.Performance("Unassociated Catalog Removal"))
            {
                // Each tuple holds a catalog ID and a path; the parent directory of that path is
                // what gets removed.
                List<Tuple<long, string>> unassociatedCatalogs = dataAccess.GetUnassociatedCatalogs();
                Log.WriteDebug($"Removing {unassociatedCatalogs.Count} unassociated catalogs from hscatalogdocs.");

                foreach (var unassociatedCatalog in unassociatedCatalogs)
                {
                    // Appending "\..\" and resolving gives the parent folder; for example,
                    // D:\ft\2-15\cat becomes D:\ft\2-15\.
                    string path = Path.GetFullPath(unassociatedCatalog.Item2 + @"\..\");
                    long catalogID = unassociatedCatalog.Item1;

                    Log.WriteInfo($"Removing catalog with id '{catalogID}' from '{path}'");

                    // Database records are deleted before the folder check, so they go even when
                    // the folder is kept.
                    dataAccess.DeleteIndex(catalogID);
                    dataAccess.DeleteAllDocuments(catalogID);

                    // The folder is deleted recursively only if it exists and its last segment
                    // starts with "2-"; D:\ft\2-15\ qualifies, D:\ft\data\ does not.
                    string lastDir = path.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).Last();
                    if (System.IO.Directory.Exists(path) && lastDir.StartsWith("2-"))
                    {
                        System.IO.Directory.Delete(path, recursive: true);
                    }
                }
            }
        }
    }
}
