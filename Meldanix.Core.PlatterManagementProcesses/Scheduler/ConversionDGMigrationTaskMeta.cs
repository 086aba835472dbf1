using System;
using System.Threading;
using Meldanix.Common.Core.Model.PlatterManagement;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.PlatterManagement.ConversionDiskGroups;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.PlatterManagement.Core.F3;
using Meldanix.PlatterManagement.F3;
using Meldanix.Types;

namespace Meldanix.Core.PlatterManagementProcesses.Scheduler
{
    /// <summary>
    /// Represents the meta object for the conversion disk group migration task: it converts the
    /// documents queued for the conversion (F3) disk groups. Its settings (flags, always AutoCommit)
    /// are kept on the task's tpcfschedulertask row, which the first run inserts.
    /// </summary>
    public class ConversionDGMigrationTaskMeta : PlatterManagementTaskMeta, ISchedulerTaskMeta2
    {
        /// <summary>
        /// Offered only where conversion disk groups are licensed, the licence the conversion
        /// framework itself reads (SettingsCache), to users who may configure disk groups.
        /// </summary>
        public override bool IsAvailableToUser(Session session)
        {
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.ConversionFrameworkPlatterless)
                && base.IsAvailableToUser(session);
        }

        /// <summary>
        /// A task that has not run yet has no stored configuration; the default one is inserted here.
        /// </summary>
        public override ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            ConversionFrameworkDataAccess dataAccess = GetDataAccess(session);
            if (dataAccess.GetSchedulerTaskConfiguration(taskId) == null)
            {
                dataAccess.UpdateSchedulerTaskConfiguration(taskId, new ConversionDGMigrationTaskConfiguration(new FenteLor.tpcfschedulertask()));
            }
            return new Schedulable(taskId);
        }

        /// <summary>
        /// A task that has not run yet gets the default configuration, not yet stored.
        /// </summary>
        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return GetDataAccess(session).GetSchedulerTaskConfiguration(taskId)
                ?? new ConversionDGMigrationTaskConfiguration(new FenteLor.tpcfschedulertask { schedtasknum = taskId, flags = (long)ConversionDGMigrationTaskFlags.AutoCommit });
        }

        public override ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return new ConversionDGMigrationTaskConfiguration(element);
        }

        /// <summary>
        /// The cast throws InvalidCastException if a configuration of any other type is passed.
        /// </summary>
        public override void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            GetDataAccess(session).UpdateSchedulerTaskConfiguration(taskId, (ConversionDGMigrationTaskConfiguration)configuration);
        }

        public override void DeleteTaskConfiguration(Session session, long taskId)
        {
            GetDataAccess(session).DeleteSchedulerTaskConfiguration(taskId);
        }

        public void DeleteTaskConfiguration(Session session, DatabaseContext ctx, long taskId)
        {
            new ConversionFrameworkDataAccess(ctx).DeleteSchedulerTaskConfiguration(taskId);
        }

        public override string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_PM_CONVERSION_DG_MIGRATION_TASK_NAME");
        }

        public override void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            var taskConfig = (ConversionDGMigrationTaskConfiguration)GetTaskConfiguration(session, taskId);
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_PM_FLAGS"), taskConfig.Flags.ToString()));
        }

        /// <summary>
        /// A run returns the number of documents converted successfully.
        /// </summary>
        public override string ProcessedCountLabel
        {
            get { return Strings.GetString("STR_RC_DOCUMENTS_PROCESSED"); }
        }

        private static ConversionFrameworkDataAccess GetDataAccess(Session session)
        {
            return new ConversionFrameworkDataAccess(new DatabaseContext(session.DataSourceName));
        }

        /// <summary>
        /// Runs one pass over the conversion queue with the conversion framework's dependencies
        /// for a scheduler context of this task. The conversions go to the conversion server when
        /// one is configured, else they run here (ConversionEnvironmentFinder).
        /// </summary>
        private class Schedulable : ISchedulable
        {
            private readonly long _taskId;
            /// <summary>
            /// Linked with the session's disconnection, so the queue stops on either.
            /// </summary>
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();

            public Schedulable(long taskId)
            {
                _taskId = taskId;
            }

            public bool WasCancelled
            {
                get { return _cts.IsCancellationRequested; }
            }

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                IF3Context conversionContext = new F3ContextFactory()
                    .GetSchedulerContextWithDefaultLoggingInfo(_taskId, CurrentConversionExecutor.DocumentArchiveServer);
                IF3Dependencies f3Dependencies = F3DependenciesBuilder.GetProductionDependencies(session, conversionContext);

                using (var sessionEvents = new SessionEventDelegator(session))
                using (var disconnectHandler = new F3ProcessorSessionDisconnectHandler(sessionEvents, _cts.Token, f3Dependencies.PMLogger))
                using (F3ProcessorImpl processor = f3Dependencies.F3ProcessorImplFactory.GetF3ProcessorImpl(new F3ProcessorConfiguration { TaskId = _taskId }))
                {
                    return disconnectHandler.ExecuteWork(processor.ProcessQueue);
                }
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
