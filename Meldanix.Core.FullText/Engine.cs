/*
 * Runs full-text indexing as a timer-driven poller. The constructors create a disabled timer, and
 * Start arms it. On each tick Process stops the timer, initializes lazily on the first run, then
 * takes this workstation's pending items. For each item it obtains a provider and a handler,
 * fetches the data, indexes it, registers it in its catalog and removes the pending row. Failed
 * items keep the stage they reached. The finally block closes handlers, releases sessions and
 * re-arms the timer: at once if any item succeeded, otherwise after the full interval.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.Common;
using System.Threading;
using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using Meldanix.Common.Core.FullText;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Core.FullText.Data;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.FullText
{
    /// <summary>
    /// Provides the functionality of the Full-Text Engine (FTE).  The Engine uses a
    /// <see cref="System.Threading.Timer"/> to periodically invoke processing of pending items.
    /// </summary>
    public class Engine
    {
        /// <summary>
        /// Stays null until SetupSessionPool assigns it. Process treats a null pool as the signal
        /// to call init, so a failure before that assignment makes the next tick try initialization
        /// again.
        /// </summary>
        private Pool<Session> _sessionpool = null;
        private Workstation _workstation = null;
        private string _datasource = null;
        private string _username = null;
        private string _password = null;
        /// <summary>
        /// Stop disposes this timer and sets it to null. StopTimer and StartTimer copy it to a
        /// local and do nothing when it is null.
        /// </summary>
        private Timer _timer = null;

        /// <summary>
        /// The current interval between successive timer executions.
        /// </summary>
        private static int _interval = 120000; //(Milliseconds)

        /// <summary>
        /// Gets and sets the verbosity level of the "Full Text Log."  Setting the verbosity level of the FTE is the only way
        /// to see diagnostic information about the execution of the Engine.
        /// </summary>
        public static long VerbosityLevel { get; set; }

        /// <summary>
        /// Gets and sets the time of day at which index compression will take place (DT Search only.)
        /// </summary>
        public static TimeSpan IndexCompressionTime { get; set; }
	
        /// <summary>
        /// Initializes the FTE Performance Counters.
        /// </summary>
        private void initPerfCounters()
        {
            // The category is created only when it does not already exist. A creation failure is
            // only logged; the counters are then opened anyway.
            if (!PerformanceCounterCategory.Exists("Meldanix Full-Text Engine"))
            {
                try
                {
                    // Two counters are defined. One is a raw 64-bit total. The other is a rate
                    // counter that reports counts per second from the difference between samples.
                    CounterCreationData[] perfCounterData = new CounterCreationData[]
                    {
                        new CounterCreationData()
                        {
                            CounterName = "Total Items Processed",
                            CounterType = PerformanceCounterType.NumberOfItems64
                        },
                        new CounterCreationData()
                        {
                            CounterName = "Items/sec",
                            CounterType = PerformanceCounterType.RateOfCountsPerSecond64
                        }
                    };

                    PerformanceCounterCategory.Create("Meldanix Full-Text Engine", "", PerformanceCounterCategoryType.Unknown, new CounterCreationDataCollection(perfCounterData));
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(-1, "Full Text Service: Creating new performance counters failed: " + ex.Message);
                }
            }

            try
            {
                // Both counters are opened writable under the instance name "this". If a
                // constructor throws, that field and any not yet assigned stay null, and every
                // later use checks for null first.
                _totalProcessedCounter = new PerformanceCounter("Meldanix Full-Text Engine", "Total Items Processed", "this", false);
                _averageProcessedCounter = new PerformanceCounter("Meldanix Full-Text Engine", "Items/sec", "this", false);
            }
            catch( Exception ex )
            {
                ErrorViewerWriter.Write( -1, "Full Text Service: Updating performance counters failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Constructor which initializes the main Full-Text Engine.
        /// </summary>
        /// <param name="datasource">Core Server datasource to use for Full-Text</param>
        public Engine(string datasource)
        {
            _datasource = datasource;
            // A due time of Infinite leaves the timer disabled until Start. StartTimer always
            // supplies the current _interval, so the period given here is replaced on each
            // restart.
            _timer = new Timer( Process, null, Timeout.Infinite, _interval );
        }

        /// <summary>
        /// Constructor that takes a login name and password for OnBase security.
        /// May be supplied for Core datasources where the default services user is not in the datasource,
        /// or to specify a particular services user to use for indexing. 
        /// </summary>
        /// <param name="datasource">DataSource on which to perform Full-Text indexing</param>
        /// <param name="username">Service user login name</param>
        /// <param name="password">Service user password</param>
        public Engine(string datasource, string username, string password)
        {
            _datasource = datasource;
            _username = username;
            _password = password;
            // The credentials are kept so that the first Process tick can pass them to init and
            // SetupSessionPool.
            _timer = new Timer(Process, null, Timeout.Infinite, _interval);
        }

        /// <summary>
        /// Sets the Engine's polling interval, in seconds.
        /// </summary>
        public static int Interval
        {
            // Converts seconds to milliseconds; for example, 60 becomes 60000. The field is
            // static, so the change affects every engine the next time its timer is restarted.
            set{ _interval = (value * 1000); }
        }

        /// <summary>
        /// Initializes the Full-Text engine
        /// </summary>
        /// <param name="datasource">OnBase datasource to use for Full-Text</param>
        /// <param name="username">Full-Text user login name</param>
        /// <param name="password">Full-Text user password</param>
        private void init(string datasource, string username, string password)
        {
            try
            {
                // Order matters here: the engine path is set first, then the counters, then the
                // workstation that AcquireItems uses. Any failure in this block is logged and
                // rethrown.
                Utility.SetupEnginePath();

                // Initialize Performance Counters
                initPerfCounters();

                _workstation = Meldanix.Core.Workstation.GetWorkstation(datasource);
                try
                {
                    // Taking a sample primes the rate counter, and the total is reset to zero so
                    // it counts only this process's items.
                    if (_averageProcessedCounter != null)
                        _averageProcessedCounter.NextSample();
                    if (_totalProcessedCounter != null)
                        _totalProcessedCounter.RawValue = 0;
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(-1, "Full Text Service: Initializing performance counters failed: " + ex.Message);
                }
            }
            catch (Exception ex )
            {
                Log( ex.Message );
                ErrorViewerWriter.Write(ex);

                // Rethrowing before SetupSessionPool runs leaves _sessionpool null, so Process
                // calls init again on the next tick.
                throw;
            }

            // This runs outside the try because SetupSessionPool does its own logging before it
            // throws.
            SetupSessionPool( username, password );
        }

        /// <summary>
        /// Initializes the Engine's Core SessionPool.
        /// </summary>
        /// <param name="username">Core login name to use for creating sessions for indexing</param>
        /// <param name="password">Core password to use for creating sessions for indexing</param>
        public void SetupSessionPool(string username, string password)
        {
            // Fails fast with a thrown exception unless the user exists in the datasource and is a
            // service account. It then builds the pool and checks it works by acquiring one
            // session and releasing it.
            Log( "Setting up session pool" );

            // Validate that the credentials are a service user
            User user = User.GetUsers(_datasource).Find(username);
            if( user == null )
            {
                string mess = String.Format("Configured user is not valid: {0} is NOT an OnBase user account", username);
                Log(mess);
                ErrorViewerWriter.Write(-1, "Meldanix.Core.FullText", "Engine", "SetupSessionPool", mess);
                throw new Exception(mess);
            }

            if (!user.IsServiceAccount)
            {
                string mess = String.Format("Configured user must be a SERVICES USER: {0} is a normal user account",
                                            username);
                Log(mess);
                ErrorViewerWriter.Write(-1, "Meldanix.Core.FullText", "Engine", "SetupSessionPool", mess);
                throw new Exception(mess);
            }

            // Validate that the credentials have a valid license.
            Session session = null;
            try
            {
                // The feature names are matched case-insensitively. The signed "serviceLogin:true"
                // property is passed to AppServices.GetPool under the trustedAPI key.
                Dictionary<string, string> features = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
                string signedTrustedProp = SignedPropertyUtility.CreateSignedProperty("serviceLogin:true", _datasource);
                features.Add("trustedAPI", signedTrustedProp);
                _sessionpool = AppServices.GetPool(_datasource, username, password, features);
                // This round trip makes bad credentials or a missing license fail during setup
                // rather than while items are being processed.
                session = _sessionpool.Acquire();
                _sessionpool.Release(session);
            }
            catch (Exception ex)
            {
                Log(ex.Message);
                ErrorViewerWriter.Write(ex);
                throw ex;
            }

            Log( "Session pool ready." );
        }

        private void StopTimer()
        {
            // Reading the field once into a local guards against Stop setting it to null between
            // the check and the call. An ObjectDisposedException from a timer Stop has already
            // disposed is ignored.
            Timer timer = _timer;
            if( timer == null )
                return;
            try
            {
                timer.Change( Timeout.Infinite, Timeout.Infinite );
            }
            catch( ObjectDisposedException )
            {
            }
        }

        private void StartTimer( bool immediate )
        {
            Timer timer = _timer;
            if( timer == null )
                return;
            try
            {
                // A due time of 0 fires the callback right away. Otherwise the first tick comes
                // one full interval later; with the default, that is 120000 ms.
                timer.Change( ( immediate == true ) ? 0 : _interval, _interval );
            }
            catch( ObjectDisposedException )
            {
            }
        }

        /// <summary>
        /// Starts the engine.
        /// </summary>
        public void Start()
        {
            StartTimer( false );
        }

        /// <summary>
        /// Stops the engine.
        /// </summary>
        public void Stop()
        {
            // The timer is stopped, disposed and set to null. A Process tick already running then
            // finds null in StartTimer and does not re-arm.
            StopTimer();
            _timer.Dispose();
            _timer = null;
        }

        /// <summary>
        /// These are cumulative across runs. _totalItems grows by one per indexed item, and
        /// _totalSeconds by each run's elapsed time.
        /// </summary>
        long _totalItems = 0;
        double _totalSeconds = 0;

        /// <summary>
        /// Writes a message to the Full-Text log.
        /// </summary>
        /// <param name="mess">The message</param>
        public static void Log(string mess)
        {
            // Uses level 0 and id -1. With VerbosityLevel at 0, the check 0 <= 0 passes, and
            // WriteToLogTab writes id -1 as ID "0" whatever the verbosity.
            LogInfo(mess, 0, -1);
        }

        /// <summary>
        /// Logs an information message
        /// </summary>
        /// <param name="message">The message to log.</param>
        /// <param name="level">The message verbosity level.</param>
        /// <param name="id">The message id, if specified.</param>
        public static void LogInfo(string message, long level, long id )
        {
            // Messages are written only when their level is at or below VerbosityLevel, so a
            // higher level means more detail.
            if (level <= VerbosityLevel)
            {
                WriteToLogTab(message, id);
            }
        }

        #region Profiling

        private void StartPerfLoop()
        {
        }

        private void EndPerfLoop()
        {
        }

        private void StartPerfFilter()
        {
        }

        private void StartPerfHandler()
        {
        }

        private void StartPerfCatalog()
        {
        }

        #endregion


            /// <summary>
            /// Timer callback, run on a thread-pool thread. The timer is stopped at entry and
            /// restarted in finally, so ticks never overlap.
            /// </summary>
            private void Process(object state)
            {
                // Set before init so the finally block has a start time even when init throws. It
                // is set again after init, so the timing excludes setup.
                DateTime startTime = DateTime.Now;

                // Each item adds one before it is processed, and only a fully indexed item takes
                // it back. With 5 items, one with a missing catalog and one that throws, the count
                // ends at 2.
                long errorCount = 0;
                // When at least one item is indexed, the timer restarts immediately to drain the
                // backlog. Otherwise the next poll waits a full interval.
                bool procWasSuccessful = false;	// Assume we need to slow down polling until succesful index is handled
                // These caches last one run, so each provider type and handler type is created
                // once per run and then shared by its items.
                Dictionary<HandlerType, FullTextHandler> handlers = new Dictionary<HandlerType, FullTextHandler>();
                Dictionary<ProviderType, FullTextDataProvider> providers = new Dictionary<ProviderType, FullTextDataProvider>();
                try
                {
                    StopTimer();

                    if (_sessionpool == null)
                    {
                        init(_datasource, _username, _password);

                        // The count of deferred items is reported once, right after a successful
                        // initialization.
                        CheckAndReportErrorItem();
                    }

                    startTime = DateTime.Now;


                    FtCatalogList catalogs = FtCatalog.GetCatalogs(DataSource);

                    FtPendingItemList items = AcquireItems();

                    if (items.Count == 0)
                    {
                        // This is true only when VerbosityLevel is 2 or more, so the idle message
                        // stays quiet at lower levels.
                        if (false == (VerbosityLevel < 2))
                            Log("Acquiring items: nothing to do ... waiting.");
                    }
                    else
                        Log(String.Format("Acquiring items: {0} items found to process.", items.Count));

                    // Holds the last stage entered during this run. The catch block writes it onto
                    // the failing item.
                    IndexStatus status = IndexStatus.Pending;
                    errorCount = 0;
                    foreach (FtPendingItem item in items)
                    {
                        Session session = null;
                        errorCount++;

                        try
                        {
                            StartPerfLoop();
                            // Publishes the item and datasource in thread-static fields so code
                            // further down this call can read them. The finally block clears them.
                            SetupThreadContext(item);

                            FullTextDataProvider provider = null;
                            if (!providers.TryGetValue(item.ProviderType, out provider))
                            {
                                try
                                {
                                    provider = Factory.GetProvider(item.ProviderType);
                                }
                                catch (TypeInitializationException te)
                                {
                                    Log(te.Message);
                                    // A type-initialization failure is logged with its message,
                                    // then goes to the per-item catch like any other error.
                                    throw;
                                }

                                providers.Add(item.ProviderType, provider);

                                // A session is acquired only once, when the provider is first
                                // created in this run. It stays on the provider until the outer
                                // finally releases it.
                                if (provider.RequiresSession)
                                {
                                    session = SessionPool.Acquire();
                                    provider.Session = session;
                                }
                            }

                            FullTextHandler handler = null;
                            if (!handlers.TryGetValue(item.HandlerType, out handler))
                            {
                                handler = Factory.GetHandler(item.HandlerType);
                                handlers.Add(item.HandlerType, handler);
                                handler.DataSourceName = _datasource;
                                // DataSourceName is set before Prepare, which runs once per
                                // handler instance in each run.
                                handler.Prepare();
                            }

                            FtCatalog catalog = catalogs.Find(item.CatalogId);

                            if (catalog == null)
                            {
                                // The item is marked as an error and skipped. It stays counted in
                                // errorCount, and the inner finally still clears the thread
                                // context.
                                ProcessCatalogError(item);
                                continue;
                            }

                            if (item.Status != IndexStatus.Pending)
                            {
                                // A status other than Pending means an earlier run stored a
                                // failure stage here, so the item is deferred instead of retried.
                                ProcessPendingError(item);
                                continue;
                            }

                            StartPerfFilter();
                            status = IndexStatus.RetrievingData;

                            FullTextData indexData = provider.GetData(item);

                            StartPerfHandler();
                            status = IndexStatus.ProcessingData;
                            handler.Process(catalog, indexData);

                            StartPerfCatalog();
                            status = IndexStatus.UpdateCatalog;
                            // The Delete flag from the provider's data makes the catalog remove
                            // the item's registration instead of adding or updating it.
                            catalog.RegisterItem(DataSource, item, indexData.Delete);

                            // The pending row is removed only after the catalog has been updated.
                            DeletePendingItem(item);

                            _totalItems++;
                            errorCount--;
                            try
                            {
                                if (_totalProcessedCounter != null)
                                    _totalProcessedCounter.Increment();
                                if (_averageProcessedCounter != null)
                                    _averageProcessedCounter.Increment();
                            }
                            catch (Exception pc_ex)
                            {
                                ErrorViewerWriter.Write(-1, "Full Text Service: Updating performance counters failed: " + pc_ex.Message);
                            }
                            procWasSuccessful = true;
                            EndPerfLoop();
                        }
                        catch (Exception ex)
                        {
                            // Storing the stage makes the next run see a non-Pending status and
                            // defer the item through ProcessPendingError.
                            item.Status = status;
                            UpdateItemStatus(item);

                            ErrorViewerWriter.Write(ex, true);
                        }
                        finally
                        {
                            TearDownThreadContext();
                        }
                    }

                    // Compression runs once per day. Compressing sets _lastRunDate to that moment,
                    // so no later run on the same day passes this check. With IndexCompressionTime
                    // at 02:00, the first run on a later day at or after 02:00 compresses again.
                    if (DateTime.Now.Date > _lastRunDate)
                    {
                        if (DateTime.Now.TimeOfDay >= IndexCompressionTime)
                        {
                            foreach (FtCatalog catalog in catalogs)
                            {
                                if (catalog.HandlerType == HandlerType.DTSearch)
                                {
                                    // The count is raised around the call so that a compression
                                    // that throws is reported in errorCount.
                                    errorCount++;
                                    // Each DTSearch catalog gets its own handler instance from
                                    // Factory, separate from the per-run handler cache.
                                    Factory.GetHandler(HandlerType.DTSearch).Compress(catalog);
                                    errorCount--;
                                }
                            }

                            _lastRunDate = DateTime.Now;
                        }
                    }
                    return;
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex, true);
                    // The finally block still closes handlers, releases sessions and restarts the
                    // timer, so the next tick retries.
                    return;
                }
                finally
                {
                    // Every handler created in this run is closed, whether the run succeeded or
                    // not.
                    foreach (FullTextHandler handler in handlers.Values)
                    {
                        handler.Close();
                    }

                    if (errorCount > 0)
                        Log(String.Format("{0} items encountered errors.", errorCount));

                    // Only providers that acquired a session hold one, so each session taken in
                    // this run goes back to the pool.
                    foreach (FullTextDataProvider provider in providers.Values)
                        if (provider.Session != null)
                            SessionPool.Release(provider.Session);

                    DateTime endTime = DateTime.Now;

                    TimeSpan time = endTime - startTime;
                    _totalSeconds += time.TotalSeconds;
                    
                    //reset timer... TimeSpan should be from polling interval to poll faster ...otherwise the time taken to process is taken account of.
                    StartTimer(procWasSuccessful);
                }
            }
            #region Instance Properties

            private Workstation Workstation
            {
                get { return _workstation; }
            }

            private string DataSource
            {
                get { return _datasource; }
            }

            private Pool<Session> SessionPool
            {
                get { return _sessionpool; }
            }

            #endregion

            #region Item Management methods

            /// <summary>
            /// Thread-static, so each thread-pool thread running Process has its own copy. Both
            /// fields are set only while an item is being processed.
            /// </summary>
            [ThreadStatic]
            public static FtPendingItem CurrentItem;

            [ThreadStatic]
            public static string CurrentDataSource;

            private FtPendingItemList AcquireItems()
            {
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                // Requires init to have set the workstation, because items are filtered by the
                // workstation ID.
                return access.GetPendingItems(this.Workstation.ID);
            }

            private long CheckAndReportErrorItem()
            {
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                long count = access.GetErrorItemCount();
                if (count > 0)
                    Log(String.Format("NOTE that there are {0} pending items that have been deferred due to errors.", count));

                return count;
            }

            private void ProcessPendingError(FtPendingItem item)
            {
                Log(String.Format("Queued index item with ID {0} previously failed.  Deferring.", item.ObjectId));
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                // Items marked here are what CheckAndReportErrorItem counts after the next
                // initialization.
                access.MarkPendingItemAsError(item);
            }

            private void ProcessCatalogError(FtPendingItem item)
            {
                Log(String.Format("Queued index item with ID {0} references an invalid catalog ID: {1}.  Deferring.", item.ObjectId, item.CatalogId));
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                access.MarkPendingItemAsError(item);
            }

            private void DeletePendingItem(FtPendingItem item)
            {
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                access.DeletePendingItem(item);
            }

            private void UpdateItemStatus(FtPendingItem item)
            {
                FullTextDataAccess access = new FullTextDataAccess(DataSource);
                access.UpdatePendingItem(item);
            }

            private void SetupThreadContext(FtPendingItem item)
            {
                CurrentItem = item;
                CurrentDataSource = DataSource;
            }

            private void TearDownThreadContext()
            {
                CurrentDataSource = null;
                CurrentItem = null;
            }

            #endregion

            #region Logging API

            private static readonly ProfileWriter _writer;
            public static ProfileWriter ProfileWriter
            {
                get { return _writer; }
            }

            // dtSearch Index Compress handling.
            private static DateTime _lastRunDate;

            /// <summary>
            /// _lastRunDate starts at the minimum date, so the first run at or after
            /// IndexCompressionTime compresses.
            /// </summary>
            static Engine()
            {
                _writer = new ProfileWriter("fulltext", LogLevel.Information);
                _lastRunDate = DateTime.MinValue.Date;
            }

            /// <summary>
            /// Writes a start or end message to the Full-Text Log associated with this engine.
            /// </summary>
            /// <param name="msgText">The message text.</param>
            /// <param name="bStart">True to begin a span, false to end it.</param>
            public static void WriteToLogTab(string msgText, bool bStart)
            {
                // Begin and end spans are written only when VerbosityLevel is above 0.
                if (VerbosityLevel > 0)
                {
                    MessageObject msg = new MessageObject(LogLevel.Information, "fulltext", msgText);
                    msg["ServiceType"] = "Full Text Indexing";
                    msg["ID"] = "0";

                    if (bStart)
                        _writer.Begin(msg);
                    else
                        _writer.End(msg);
                }
            }

            /// <summary>
            /// Writes a message with a given id to the Full-Text Log associated with this engine.
            /// </summary>
            /// <param name="msgText">The message text.</param>
            /// <param name="id">The message id, or -1 for none.</param>
            public static void WriteToLogTab(string msgText, long id)
            {
                // Messages with id -1 are always written, recorded as ID "0". Any other id is
                // written only when VerbosityLevel is above 0.
                if (id == -1 || VerbosityLevel > 0)
                {
                    if (id == -1)        // set a default so it can be used for auditing
                        id = 0;
                    MessageObject msg = new MessageObject(LogLevel.Information, "fulltext", msgText);
                    msg["ServiceType"] = "Full Text Indexing";
                    msg["ID"] = id.ToString();

                    _writer.Write(msg);
                }
            }
            #endregion

            #region Performance API

                /// <summary>
                /// Total item processed performance counter.
                /// </summary>
                private PerformanceCounter _totalProcessedCounter;

                /// <summary>
                /// Items per second performance counter.
                /// </summary>
                private PerformanceCounter _averageProcessedCounter;

            #endregion

        }
    }
