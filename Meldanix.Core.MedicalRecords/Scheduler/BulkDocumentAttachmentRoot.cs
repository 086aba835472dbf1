/*
 * Builds and runs the full set of objects for one bulk document-attachment task.
 * ExecuteBulkDocumentAttachment opens a trusted session and builds a small dependency-injection
 * container that supplies logging and the lease-lock provider. It wires the data access, job
 * status, document-ID loading, item insertion and batch and process cores around one
 * BulkDocumentAttachment instance. A second trusted session backs the chart metadata and the
 * patient-record cache. The run itself is the single ProcessJobs call, and the returned count is
 * read from the AttachmentTaskCreator afterwards. The data access root, the cancel status and the
 * lease-lock provider are each shared by many of these components.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.JobItemInsert;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Logging;
using Meldanix.PDF;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using System.Diagnostics.CodeAnalysis;
using THC = Meldanix.Core.Healthcare;
using BaseDataAccess = Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data.AttachmentDataAccessRoot;
using LoaderProvier = Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.DocumentIDLoad.DocumentIDLoaderProvider;
using StatusContainProvider = Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Job.JobStatusContainerProvider;
using BRARENEX.Interop.OnBaseLeaseLocks.Extensions;

namespace Meldanix.Core.MedicalRecords.Scheduler
{
    /// <summary>
    /// (Root of dependency tree) Class for the bulk attachment task.
    /// </summary>
    internal sealed class BulkDocumentAttachmentRoot
    {
        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="taskID">The ID of the task to be executed.</param>
        /// <param name="attachmentSession"> The session interface for creating a new trusted session</param>
        public BulkDocumentAttachmentRoot(long taskID, IAttachmentSession attachmentSession) :
            this(taskID, attachmentSession, null)
        {
        }

        /// <summary>
        /// Base constructor.
        /// </summary>
        /// <param name="taskID">The ID of the task to be executed.</param>
        /// <param name="attachmentSession"> The session interface for creating a new trusted session</param>
        /// <param name="progress"> Allows for progress reports to be communicated between thread boundaries </param>
        public BulkDocumentAttachmentRoot(long taskID, IAttachmentSession attachmentSession, IProgress<ExecuteTaskProgressInfo> progress)
        {
            // The two-argument constructor passes null here, and the value is handed unchanged to
            // BulkDocumentAttachment, so a null progress reporter has to be acceptable downstream.
            _progress = progress;

            _taskID = taskID;
            _attachmentSession = attachmentSession;
        }

        /// <summary>
        /// Executes the bulk document attachment Task
        /// </summary>
        /// <param name="loadProperties">The load properties for the task</param>
        /// <param name="cancel">For checking if the task has been cancelled</param>
        /// <param name="queueManager">For queueing up job processing tasks</param>
        /// <returns>The amount of documents that were attached.</returns>
        public long ExecuteBulkDocumentAttachment(IDocumentIDLoadProperties loadProperties, ICancelStatus cancel,
            ProcessingQueueManager queueManager)
        {
            // This session backs dataAccessRoot, which nearly every component below is built on,
            // so it must stay open until ProcessJobs returns; the using block disposes it only
            // after the count has been read.
            using (var session = _attachmentSession.GetNewTrustedSession())
            {
                // A fresh container is built for every run and disposed just before the method
                // returns, so no logger or lease-lock registration outlives a single execution.
                var serviceProvider = getServiceProvider(session);
                var leaseLockProvider = serviceProvider.GetRequiredService<ILeaseLockProvider>();
                var dataAccessRoot = new BaseDataAccess(session);
                var threadDelayer = new AttachmentThreadDelay();
                var statusProvider = new JobStatusProvider(dataAccessRoot);
                var documentIDLoaderProvider = new LoaderProvier(dataAccessRoot);
                var statusContainerFactory = new StatusContainProvider(statusProvider, dataAccessRoot);
                var itemInserterProvider = new JobItemInserterFactory(dataAccessRoot, statusContainerFactory);
                // The same attachmentRoot instance is held by schedulableState and ProcessJobCore
                // and is also the object that ProcessJobs is called on, so they all act on one
                // task's state.
                var attachmentRoot = new BulkDocumentAttachment(_taskID, dataAccessRoot, _progress, leaseLockProvider);
                var statusTask = new AttachmentTaskStatus(PriorityLevel.Normal);
                var loadJobComponentsProvider = new LoadJobComponentsProvider(documentIDLoaderProvider, dataAccessRoot,
                    itemInserterProvider, statusProvider);
                // The one cancel status is handed to the schedulable state, the load, batch and
                // process cores and the batch properties, so a single cancellation reaches every
                // stage.
                var schedulableState = new SchedulableState(cancel, new JobStopWatch(), attachmentRoot);
                var loadInsertJobCore = new LoadInsertJobCore(cancel);
                var loadItemsProperties =
                    new LoadItemsProperties(loadProperties, loadJobComponentsProvider, loadInsertJobCore);
                // An additional session is used to isolate dependencies.
                using (var anotherSession = _attachmentSession.GetNewTrustedSession())
                {
                    //Get Medical Identifiers and a read-only caching provider
                    var chartCache = ChartMetaData.GetChartMetaData(anotherSession.DataSourceName);
                    // The three metadata providers all come from one per-data-source lookup and
                    // are passed together into the patient-record cache.
                    var accessionIdProvider = chartCache[ChartMetaDataType.AccessionId];
                    var mrLinkProvider = chartCache[ChartMetaDataType.MedicalRecordsLink];
                    var aliasIdProvider = chartCache[ChartMetaDataType.Alias];

                    // The cache is bound to the second session and limited to 1000 entries, each
                    // kept for one minute, so repeated identifier lookups within a run do not
                    // reach the database every time.
                    var patientRecordProvider =
                        new MedicalIdentifiers.Cache.PatientRecordsCache(new PatientRecordProvider(anotherSession),
                        maxCacheSize: MAX_CACHE_ENTRIES,
                        maxCacheLifetime: TimeSpan.FromMinutes(CACHE_TIMEOUT_MINUTES),
                        accessionIdProvider, mrLinkProvider, aliasIdProvider);

                    // This creator is what queues work on queueManager, and it also holds the
                    // finished count returned at the end.
                    var attachmentTaskCreator = new AttachmentTaskCreator(statusTask, dataAccessRoot,
                        patientRecordProvider,
                        queueManager);

                    var jobQueuer = new JobQueuer(attachmentTaskCreator);
                    var processJobCore =
                        new ProcessJobCore(attachmentRoot, jobQueuer, cancel, threadDelayer);
                    var batchJobCore =
                        new BatchJobCore(dataAccessRoot, loadInsertJobCore, processJobCore, cancel);

                    var batchJobProperties =
                        new BatchJobProperties(loadJobComponentsProvider, statusContainerFactory, cancel);

                    var batchJobExecutor = new BatchItemsJobExecutor(threadDelayer, batchJobCore,
                        batchJobProperties, dataAccessRoot, leaseLockProvider);

                    var processItemsProperties = new ProcessItemsProperties(DocumentAttachmentJobAttachmentMode.Default,
                        statusContainerFactory, processJobCore);

                    var jobCreationProperties = new JobCreationProperties(schedulableState, loadItemsProperties,
                        processItemsProperties,
                        statusProvider, batchJobExecutor);

                    // ProcessJobs runs to completion on this thread; everything above is only
                    // wiring for this call.
                    attachmentRoot.ProcessJobs(jobCreationProperties, schedulableState);

                    // The container is released here rather than in a using block, and both
                    // sessions remain open until after this line.
                    serviceProvider.Dispose();
                    // The finished-processing total is read only after ProcessJobs has returned,
                    // so it covers the whole run.
                    return attachmentTaskCreator.TotalFinsihedProcessing;
                }
            }
        }

        /// <summary>
        /// Logging is registered first and the lease locks second, keyed by the session's data
        /// source name. Passing true to BuildServiceProvider turns on scope validation, so
        /// resolving a scoped service from this root provider throws.
        /// </summary>
        private ServiceProvider getServiceProvider(Meldanix.Core.Session session)
        {

            IServiceCollection serviceCollection = new ServiceCollection();
            // The helper adds to the same collection and returns it, so reassigning the variable
            // keeps the same instance.
            serviceCollection = addMeldanixLogging(serviceCollection);
            serviceCollection.AddOnBaseLeaseLocks(session.DataSourceName);
            return serviceCollection.BuildServiceProvider(true);
        }

        /// <summary>
        /// Registers the standard logging services, a singleton audit logger, and one routed logger
        /// provider whose routes are parsed from the client configuration settings.
        /// </summary>
        private IServiceCollection addMeldanixLogging(IServiceCollection serviceCollection)
        {
            serviceCollection.AddLogging();

            serviceCollection.AddSingleton<Logging.Audit.IAuditLogger, Logging.Audit.AuditLogger>();

            var routedLoggerProvider = Logging.LoggerProviders.RoutedLoggerProvider.WithRoutes(Logging.Routing.RouteParsingUtils.CreateRoutesFromConfig(Logging.Configuration.ClientConfigurationSettings.Settings.Routes), "HL7");

            // TryAddEnumerable skips the add if a provider of the same implementation type is
            // already registered, so the routed provider appears only once.
            serviceCollection.TryAddEnumerable(ServiceDescriptor.Singleton<Microsoft.Extensions.Logging.ILoggerProvider>(routedLoggerProvider));

            var filterLevel = Microsoft.Extensions.Logging.LogLevel.Trace;
            // A null category with Trace level lets every category through to the routed provider
            // at Trace and above.
            serviceCollection.Configure<Microsoft.Extensions.Logging.LoggerFilterOptions>(o => o.AddFilter<Logging.LoggerProviders.RoutedLoggerProvider>(null, filterLevel));

            return serviceCollection;
        }

        /// <summary>
        /// Used twice per run, to open two separate trusted sessions.
        /// </summary>
        private IAttachmentSession _attachmentSession { get; }

        /// <summary>
        /// Caches  for each distinct active medical identifier (MRN or Accession)
        /// </summary>
        private const int  MAX_CACHE_ENTRIES = 1000;

        /// <summary>
        /// The task id
        /// </summary>
        private long _taskID;

        /// <summary>
        /// Converted with TimeSpan.FromMinutes, so 1.0 gives a 60-second cache lifetime.
        /// </summary>
        private const double CACHE_TIMEOUT_MINUTES = 1.0;
        private readonly IProgress<ExecuteTaskProgressInfo> _progress;
    }
}
