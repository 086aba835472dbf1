/*
 * Runs the assigning authority initializer as a scheduled task in three phases: medical tables,
 * autofill keyword sets, then documents. Execute builds metadata for the patient ID, medical
 * record number and encounter number fields and returns early when none of them is enabled. It
 * builds a service provider that supplies logging and the lease lock provider used by all phases.
 * A group ID is passed by reference into the table phase and then handed to the later phases. One
 * cancellation source per run is checked before each later phase and passed into each phase as a
 * token.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using BRARENEX.Interop.OnBaseLeaseLocks.Extensions;
using BRARENEX.Interop.Utilities;
using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Core.Scheduler;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Logging.Configuration;
using Meldanix.Logging.LoggerProviders;
using Meldanix.Logging.Routing;
using FenteLor;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using LoggerFilterOptions = Microsoft.Extensions.Logging.LoggerFilterOptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer.Interfaces;

namespace Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer
{
    internal class AssigningAuthorityInitializerSchedulable : ISchedulable
    {
        private CancellationTokenSource _cancelRequested;
        /// <summary>
        /// Set at the end of Execute when cancellation was requested during that run, and reset at
        /// the start of each Execute.
        /// </summary>
        private bool _cancelCompleted;
        private IProgress<ExecuteTaskProgressInfo> _progressInfo;
        /// <summary>
        /// Starts as "Task {id}" and becomes "Name(ID)" once the scheduler task record is found;
        /// used in log and progress text.
        /// </summary>
        private string _taskDisplayName = string.Empty;

        public AssigningAuthorityInitializerSchedulable(long taskId)
        {
            TaskID = taskId;
        }

        private long TaskID { get; }

        private Session Session { get; set; }

        public bool WasCancelled
        {
            get { return _cancelCompleted; }
        }

        /// <summary>
        /// Returns the sum of the counts from the phases that finished. Any exception is logged and
        /// swallowed, so a phase that throws adds nothing and the count from the earlier phases is
        /// still returned.
        /// </summary>
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            // A new source per call keeps a cancel from an earlier run from carrying over.
            _cancelRequested = new CancellationTokenSource();
            _cancelCompleted = false;
            _progressInfo = progress;
            Session = session;

            var totalUpdateCount = 0L;
            try
            {
                _taskDisplayName = $"Task {TaskID}";
                var task = SchedulerTask.FromID(session.DataSourceName, TaskID);
                if (task != null)
                {
                    _taskDisplayName = $"{task.Name}({task.ID})";
                }

                var metaDataForUpdating = getAssigningAuthorityMetaData();
                // Returns 0 without building services when no field has EnableAutoMapping set.
                if (!metaDataForUpdating.Any(cmd => cmd.ProcessFieldInitialization))
                {
                    Meldanix.Logging.WarningLogWriter.Write("Assigning Authority Initialization Processor '" + _taskDisplayName + " does not have any fields configured for processing.");
                    return 0;
                }

                // Starts at 0 and goes by reference into the table phase. The document phase
                // requires a value above zero, so the later phases depend on the table phase
                // having set it.
                var groupIDForMetaDataInstance = 0L;

                // The provider, and the lease lock provider resolved from it, are disposed after
                // the last phase.
                using (ServiceProvider serviceProvider = this.getServiceProvider(Session))
                {
                    ILeaseLockProvider leaseLockProvider = serviceProvider.GetRequiredService<ILeaseLockProvider>();

                    totalUpdateCount += processMedicalTables(progress, metaDataForUpdating, ref groupIDForMetaDataInstance, leaseLockProvider);

                    // Each later phase runs only if no cancellation has been requested so far.
                    if (!_cancelRequested.IsCancellationRequested)
                    {
                        totalUpdateCount += processAutofillKeywordSets(progress, metaDataForUpdating, groupIDForMetaDataInstance, leaseLockProvider);
                    }
                    if (!_cancelRequested.IsCancellationRequested)
                    {
                        totalUpdateCount += processDocuments(progress, metaDataForUpdating, groupIDForMetaDataInstance, leaseLockProvider);
                    }
                }                
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }

            // Checked outside the try, so WasCancelled is set even when a phase threw after
            // cancellation was requested.
            if (_cancelRequested.IsCancellationRequested)
            {
                _cancelCompleted = true;
            }

            return totalUpdateCount;
        }

        /// <summary>
        /// Can only be used after Execute has created the token source. The token is checked
        /// between phases and inside them.
        /// </summary>
        public void OnCancel()
        {
            _cancelRequested.Cancel();
        }

        /// <summary>
        /// Always returns three entries, one each for patient ID, medical record number and
        /// encounter number. processMedicalTables relies on every type being present for its First
        /// calls.
        /// </summary>
        private IEnumerable<IAssigningAuthorityMetaData> getAssigningAuthorityMetaData()
        {
            var metaDataList = new List<IAssigningAuthorityMetaData>();

            var chartMetaDataDAO = new ChartMetaDataDataAccess(Session);
            var cmdList = chartMetaDataDAO.GetChartMetaData();
            var cmdExtList = chartMetaDataDAO.GetChartMetaDataExtensions();

            metaDataList.Add(loadAssigningAuthorityMetaData(ChartMetaDataType.PatientIdValue, cmdList, cmdExtList));
            metaDataList.Add(loadAssigningAuthorityMetaData(ChartMetaDataType.MedRecNumberValue, cmdList, cmdExtList));
            metaDataList.Add(loadAssigningAuthorityMetaData(ChartMetaDataType.EncounterNumberValue, cmdList, cmdExtList));

            return metaDataList;
        }

        private IAssigningAuthorityMetaData loadAssigningAuthorityMetaData(ChartMetaDataType type, ChartMetaDataList cmdList, DataObjectList<chartmetadataext> cmdExtList)
        {
            var cmd = cmdList[type];
            var cmdExt = cmdExtList.Find(ext => ext.fieldnum == (long)type); // Ext may not exist for any/all value types in the base tables.
            if (cmdExt == null)
            {
                cmdExt = new chartmetadataext();
            }

            // ProcessFieldInitialization comes from the EnableAutoMapping flag, and
            // DefaultValueLocked from the locked-default flag on the extension.
            return new AssigningAuthorityMetaData(Session.DataSourceName, type)
            {
                PrimaryKeywordTypeID = cmd.KeywordTypeID,
                AssigningAuthorityKeywordTypeID = cmdExt.aakeytypenum,
                PrimaryIDColumn = cmd.QueryColumn,
                DefaultAssigningAuthorityValue = cmdExt.defaulthl7root,
                ProcessFieldInitialization = FlagUtility.IsFlagSet(cmdExt.flags, ChartMetaDataExtensionFlagTypes.EnableAutoMapping),
                DefaultValueLocked = FlagUtility.IsFlagSet(cmdExt.flags, ChartMetaDataExtensionFlagTypes.DefaultHL7AssigningAuthorityValueLocked)
            };
        }

        /// <summary>
        /// Processes the patient index, medical record and chart tables in that fixed order, each
        /// only when its field is enabled and no cancellation has arrived. groupID flows by
        /// reference through every call, so the value one step leaves is seen by the next step and
        /// by Execute.
        /// </summary>
        private long processMedicalTables(IProgress<ExecuteTaskProgressInfo> progress, IEnumerable<IAssigningAuthorityMetaData> metaDataList, ref long groupID, ILeaseLockProvider leaseLockProvider)
        {
            var tableManager = new AssigningAuthorityInitializerTableProcessor(Session, TaskID, _taskDisplayName, progress, leaseLockProvider);
            var totalCount = 0L;
            var pidMeta = metaDataList.First(md => md.Type == ChartMetaDataType.PatientIdValue);
            if (pidMeta.ProcessFieldInitialization)
            {
                totalCount = tableManager.UpdateMedicalTable<mstrptindex>(pidMeta, AssigningAuthorityInitializerStepType.PatientIDValue, ref groupID, _cancelRequested.Token);
            }
            var mrnMeta = metaDataList.First(md => md.Type == ChartMetaDataType.MedRecNumberValue);
            if (!_cancelRequested.IsCancellationRequested && mrnMeta.ProcessFieldInitialization)
            {
                totalCount += tableManager.UpdateMedicalTable<medrec>(mrnMeta, AssigningAuthorityInitializerStepType.MedicalRecordValue, ref groupID, _cancelRequested.Token);
            }
            var encMeta = metaDataList.First(md => md.Type == ChartMetaDataType.EncounterNumberValue);
            if (!_cancelRequested.IsCancellationRequested && encMeta.ProcessFieldInitialization)
            {
                totalCount += tableManager.UpdateMedicalTable<chart>(encMeta, AssigningAuthorityInitializerStepType.EncounterNumberValue, ref groupID, _cancelRequested.Token);
            }
            return totalCount;
        }

        private long processAutofillKeywordSets(IProgress<ExecuteTaskProgressInfo> progress, IEnumerable<IAssigningAuthorityMetaData> metaDataList, long groupID, ILeaseLockProvider leaseLockProvider)
        {
            var tableManager = new AssigningAuthorityInitializerTableProcessor(Session, TaskID, _taskDisplayName, progress, leaseLockProvider);
            // Uses the same group ID as the table phase and returns the number of keyword sets
            // updated.
            return tableManager.UpdateAutofillKeywordSets(metaDataList, groupID, _cancelRequested.Token);
        }

        private long processDocuments(IProgress<ExecuteTaskProgressInfo> progress, IEnumerable<IAssigningAuthorityMetaData> metaDataList, long groupID, ILeaseLockProvider leaseLockProvider)
        {
            var docManager = new AssigningAuthorityInitializerDocumentProcessor(Session, TaskID, _taskDisplayName, progress, leaseLockProvider);
            // A new document processor is created for this run and given the shared cancellation
            // token.
            return docManager.UpdateDocuments(metaDataList, groupID, _cancelRequested.Token);
        }

        /// <summary>
        /// Passing true turns on scope validation, so scoped services cannot be resolved from the
        /// root provider.
        /// </summary>
        private ServiceProvider getServiceProvider(Session session)
        {
            IServiceCollection services = new ServiceCollection();
            services = this.addMeldanixLogging(services);
            services.AddOnBaseLeaseLocks(session.DataSourceName);
            return services.BuildServiceProvider(true);
        }

        private IServiceCollection addMeldanixLogging(IServiceCollection serviceCollection)
        {
            serviceCollection.AddLogging();
            serviceCollection.AddSingleton<IAuditLogger, AuditLogger>();

            // Log routes are read from client configuration, and the routed provider is built with
            // the "HL7" argument.
            IEnumerable<IRoute> routes = RouteParsingUtils.CreateRoutesFromConfig(ClientConfigurationSettings.Settings.Routes);
            RoutedLoggerProvider loggerProvider = RoutedLoggerProvider.WithRoutes(routes, "HL7");
            // TryAddEnumerable skips the registration if a RoutedLoggerProvider is already
            // registered as a logger provider.
            serviceCollection.TryAddEnumerable(ServiceDescriptor.Singleton<ILoggerProvider>(loggerProvider));

            LogLevel minimumLevel = LogLevel.Trace;
            // A null category with Trace lets every category through at every level to the routed
            // provider.
            serviceCollection.Configure<LoggerFilterOptions>(o => o.AddFilter<RoutedLoggerProvider>(null, minimumLevel));

            return serviceCollection;
        }
    }
}
