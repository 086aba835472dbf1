/*
 * Runs one scheduled pass of the orphaned-document processor while holding a medical-records lease
 * lock; a run that cannot get the lock logs a message and returns zero. Once it holds the lock,
 * Execute creates an attachment session and a shared processing queue. It then starts a
 * thread-pool crawler that loads orphaned document IDs into that queue, a one-shot lock-processing
 * timer, and a one-minute interval timer. The calling thread loops on a manual-reset event, and
 * each wake runs OrphanedDocumentsProcessor.Process with a fresh trusted session and adds its
 * count to the total. OnCancel sets the cancel flag and wakes the loop so it exits, after which
 * the timers, lease lock and service provider are disposed.
 */
using System.Linq;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;

using BRARENEX.Interop.LeaseLocks;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.OnBaseLeaseLocks.Extensions;
using BRARENEX.Interop.Utilities;

using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Logging;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using LoggerFilterOptions = Microsoft.Extensions.Logging.LoggerFilterOptions;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.OrphanedDocumentsProcessor
{
    class OrphanedDocumentsProcessorSchedulable : ISchedulable, ICancelTask, ICancelStatus
    {
        /// <summary>
        /// Every run asks for the lease with this same value and lock type, so concurrent runs
        /// contend for a single lease.
        /// </summary>
        private const int orphanDocsLockValue = 1;

        private readonly ManualResetEvent _waitHandle = new ManualResetEvent(false);
        private IProgress<ExecuteTaskProgressInfo> _progressInfo;
        private ProcessingQueueManager _queueManager;
        private System.Timers.Timer _processorIntervalTimer;
        private System.Threading.Timer _lockTimer;

        /// <summary>
        /// Sixty seconds in milliseconds, used both as the interval timer period and as the due
        /// time of the one-shot lock timer.
        /// </summary>
        private readonly long PROCESSOR_TIMER_INTERVAL = 60000;

        public OrphanedDocumentsProcessorSchedulable(long taskId)
        {
            TaskID = taskId;
        }

        #region Properties

        private long TaskID { get; }
        private IAttachmentSession AttachmentSession { get; set; }

        public bool WasCancelled { get; private set; }

        #endregion

        #region ISchedulable Implementation

        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            WasCancelled = false;
            _progressInfo = progress;

            // Running sum of each Process pass, and also the value returned on the early exit,
            // where it is still zero.
            long Total_Processed = 0;
            // Get the lease lock for the mode type.
            ServiceProvider serviceCollection = getServiceProvider(session);
            // The provider built above owns the lease-lock and logging services, so it is disposed
            // on every exit path, including the early return when no lock is granted.
            ILeaseLockProvider leaseLockProvider = serviceCollection.GetRequiredService<ILeaseLockProvider>();
            ILeaseLock processLock = leaseLockProvider.AcquireLock(global::LeaseLock.LockType.MedicalRecords, orphanDocsLockValue, new Actor(new InternalID<BRARENEX.Interop.LeaseLocks.LeaseLock.IActor>(session.User.ID)));

            // A null lock means another run already holds the lease; nothing else is started.
            if (processLock == null) // processing is already running
            {
                ErrorViewerWriter.WriteMessage($"Unable to acquire Lease Lock for User: {session.User}");
                serviceCollection.Dispose();
                return Total_Processed;
            }

            try
            {
                AttachmentSession = new AttachmentSession(session);
                // The queue manager is disposed when the loop ends, but the crawler thread keeps
                // its reference to it. Both timers are disposed when Execute returns.
                using (_queueManager = new ProcessingQueueManager(new LargeProcessQueueRunner(32), AttachmentSession))
                {
                    // The crawler and the lock timer read AttachmentSession and _queueManager from
                    // fields, so both fields are assigned before these calls.
                    launchOrphanedDocumentCrawler();
                    launchLockProcessor();
                    _processorIntervalTimer = new System.Timers.Timer(PROCESSOR_TIMER_INTERVAL);
                    _processorIntervalTimer.Elapsed += OnTimerIntervalKick;
                    _processorIntervalTimer.Start();

                    // Signalling once here lets the first WaitOne return at once, so the first
                    // Process pass does not wait a full minute.
                    _waitHandle.Set();

                    bool processingFinished = false;
                    while (!WasCancelled && !processingFinished)
                    {
                        // Blocks until the interval timer, OnCancel or the initial Set signals;
                        // WasCancelled is checked again after waking because OnCancel also signals
                        // the handle.
                        _waitHandle.WaitOne();
                        if (!WasCancelled)
                        {
                            using (Session newSession = AttachmentSession.GetNewTrustedSession())
                            {
                                Total_Processed += OrphanedDocumentsProcessor.Process(newSession, TaskID, progress, this, _queueManager);
                            }
                            // A timer tick that arrives while Process is running is cleared by
                            // this Reset, so it does not trigger an extra pass; the loop then
                            // waits for the next signal.
                            _waitHandle.Reset();
                        }
                    }
                }
            }
            catch (Exception ex) { ErrorViewerWriter.Write(ex); }
            finally
            {
                // Null-conditional because an exception thrown before the timers were created
                // leaves these fields null.
                _processorIntervalTimer?.Dispose();
                _lockTimer?.Dispose();
                processLock.Dispose();
                serviceCollection.Dispose();
            }

            return Total_Processed;
        }

        /// <summary>
        /// Only flips the flag and wakes the loop; Process and the crawler receive this object as
        /// their cancel status rather than being stopped from here.
        /// </summary>
        public void OnCancel()
        {
            WasCancelled = true;
            _waitHandle.Set();
        }

        private ServiceProvider getServiceProvider(Session session)
        {
            IServiceCollection serviceCollection = new ServiceCollection();

            serviceCollection = addMeldanixLogging(serviceCollection);
            serviceCollection.AddOnBaseLeaseLocks(session.DataSourceName);

            // Passing true turns on scope validation, so resolving a scoped service from the root
            // provider throws.
            return serviceCollection.BuildServiceProvider(true);
        }

        private IServiceCollection addMeldanixLogging(IServiceCollection serviceCollection)
        {
            serviceCollection.AddLogging();
            serviceCollection.AddSingleton<Meldanix.Logging.Audit.IAuditLogger, Meldanix.Logging.Audit.AuditLogger>();

            ClientConfigurationSettings configSettings = ClientConfigurationSettings.Settings;

            //Add logging routes from web.config
            RoutedLoggerProvider loggerProvider = new RoutedLoggerProvider("Orphaned Docs Processor");
            IEnumerable<IRoute> routes = RouteParsingUtils.CreateRoutesFromConfig(configSettings.Routes);
            loggerProvider.SetRoutes(routes);
            serviceCollection.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider>(loggerProvider));

            //This allows the provider above to be filtered
            LogLevel logLevel = LogLevel.Trace;
            // A null category with Trace level lets messages of every level from Trace up reach
            // the routed provider.
            serviceCollection.Configure<LoggerFilterOptions>(o => o.AddFilter<RoutedLoggerProvider>(null, logLevel));

            return serviceCollection;
        }

        #endregion

        /// <summary>
        /// Raised on a thread-pool thread every interval; setting the handle wakes Execute's loop
        /// for another Process pass.
        /// </summary>
        private void OnTimerIntervalKick(object source, ElapsedEventArgs e)
        {
            // wake up the process thread
            _waitHandle.Set();
        }

        private void launchOrphanedDocumentCrawler()
        {
            ThreadPool.QueueUserWorkItem(orphanWorkerThreadProc);
        }

        /// <summary>
        /// Runs on a thread-pool thread; exceptions from the bulk attachment run are logged and do
        /// not escape the thread.
        /// </summary>
        private void orphanWorkerThreadProc(object obj)
        {
            Guard.VerifyArgumentNotNull(AttachmentSession, nameof(AttachmentSession));

            try
            {
                IDocumentIDLoadProperties properties = new DocumentIDLoadProperies()
                {
                    LoadIDsForOrphanedDocuments = true,
                };

                BulkDocumentAttachmentRoot processor = new BulkDocumentAttachmentRoot(TaskID, AttachmentSession);
                processor.ExecuteBulkDocumentAttachment(properties, this, _queueManager);
            }
            catch (Exception ex) { ErrorViewerWriter.Write(ex); }
        }

        /// <summary>
        /// The timer fires once (period Infinite) and each callback re-arms it at its end, so a
        /// slow ProcessLocks run never overlaps the next one.
        /// </summary>
        private void launchLockProcessor()
        {
            //update timer
            _lockTimer = new System.Threading.Timer(lockProcessorTimerKick, null, PROCESSOR_TIMER_INTERVAL, Timeout.Infinite);
        }

        private void lockProcessorTimerKick(object state)
        {
            try
            {
                using (Session newSession = AttachmentSession.GetNewTrustedSession())
                {
                    AttachmentLocks.AttachmentLockProcessor.ProcessLocks(newSession, this);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }

            //restart timer
            if (!WasCancelled)
            {
                // Execute's finally block may already have disposed the timer, in which case
                // Change throws ObjectDisposedException and the callback simply stops re-arming.
                try { _lockTimer.Change(PROCESSOR_TIMER_INTERVAL, Timeout.Infinite); }
                catch (ObjectDisposedException) { }
            }
        }
    }
}
