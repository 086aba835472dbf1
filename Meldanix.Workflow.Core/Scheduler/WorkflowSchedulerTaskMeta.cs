/*
 * Gives the scheduler the workflow task type: who may use it, and how its per-task configuration
 * is loaded, saved, deleted and described. Each configuration holds a timer ID and a queue ID and
 * is read through the scheduler data access service. FindSchedulableTask loads that configuration,
 * resolves the scheduler timer it names and returns that timer as the schedulable object with the
 * configuration attached. WriteTaskConfigurationToReport describes a task in one of two forms. A
 * queue ID of zero gives the timer and every queue that uses it. Any other queue ID gives that
 * queue, its lifecycle and the matching timer.
 */
using Meldanix.Common.Core;
using Meldanix.Core;
using Meldanix.Core.Scheduler.Exceptions;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.Scheduler
{
    internal class WorkflowSchedulerTaskMeta : ISchedulerTaskMeta2
    {
        private readonly IQueueProvider _queueProvider;

        public WorkflowSchedulerTaskMeta()
        {
            // The queue provider is resolved once here and reused by the report method.
            _queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
        }

        public bool IsAvailableToUser(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            // ReSharper disable once UnusedVariable -- Need to call User to get the ID so its available
            long userId = session.User.ID;

            // An unlicensed data source makes the task type unavailable before any permission
            // check runs.
            if (!WorkflowServerUtils.IsWorkflowLicensed(session.DataSourceName))
            {
                return false;
            }

            var permissionService = ServiceProvider.GetRequiredService<IPermissionService>();
            return permissionService.CanConfigureWorkflow(session);
        }

        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotZero(taskId, nameof(taskId));

            // The cast requires the stored configuration to be a WFSchedulerTaskConfiguration; a
            // null result falls through to the exception below.
            var config = (Meldanix.Common.Core.Scheduler.Workflow.WFSchedulerTaskConfiguration)GetTaskConfiguration(session, taskId);
            if (config == null)
            {
                throw new SchedulableTaskConfigurationException($"Unable to find workflow configuration for scheduler task: {taskId}");
            }

            var timer = SchedulerTimer.FromID(session.DataSourceName, config.TimerID);
            if (timer == null)
            {
                throw new SchedulableTaskConfigurationException(
                    $"Unable to find workflow timer {config.TimerID} for scheduler task {taskId}");
            }

            // The timer is returned with the loaded configuration attached, so the caller gets
            // both the timer and the task's settings from one object.
            timer.Configuration = config;
            return timer;
        }

        public Meldanix.Common.Core.Scheduler.ISchedulerTaskConfiguration GetTaskConfiguration(
            Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotZero(taskId, nameof(taskId));

            return (Meldanix.Common.Core.Scheduler.ISchedulerTaskConfiguration)ServiceProvider
                .GetRequiredService<ISchedulerDataAccess>()
                .GetWFSchedulerTaskConfiguration(session.DataSourceName, taskId);
        }

        public Meldanix.Common.Core.Scheduler.ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(element, nameof(element));
            // Builds the configuration from the element alone, without reading the data store.
            return new Meldanix.Common.Core.Scheduler.Workflow.WFSchedulerTaskConfiguration(element);
        }

        public void SetTaskConfiguration(
            Session session, long taskId, Meldanix.Common.Core.Scheduler.ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotZero(taskId, nameof(taskId));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // The configuration must be an IWFSchedulerTaskConfiguration, or the cast throws.
            ServiceProvider
                .GetRequiredService<ISchedulerDataAccess>()
                .SetWFSchedulerTaskConfiguration(session.DataSourceName, taskId, (IWFSchedulerTaskConfiguration)configuration);
        }

        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotZero(taskId, nameof(taskId));
            ServiceProvider
                .GetRequiredService<ISchedulerDataAccess>()
                .DeleteWFSchedulerTaskConfiguration(session.DataSourceName, taskId);
        }

        public void DeleteTaskConfiguration(Session session, DatabaseContext ctx, long taskId)
        {
            // Deletes through the supplied database context and checks no arguments; the session
            // is not used.
            ServiceProvider
                .GetRequiredService<ISchedulerDataAccess>()
                .DeleteWFSchedulerTaskConfiguration(ctx, taskId);
        }

        public void OnCacheReset(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            var cache = ServiceProvider.GetRequiredService<IDataSourceCache>();
            // The return values are discarded; these calls are made only for their effect on the
            // cache service.
            cache.GetActions(dataSourceName);
            cache.GetRules(dataSourceName);
        }

        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString(StringResourceKeys.STR_RC_WORKFLOW);
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotZero(taskId, nameof(taskId));
            Guard.VerifyArgumentNotNull(report, nameof(report));

            ISchedulerDataAccess dataAccess = ServiceProvider.GetRequiredService<ISchedulerDataAccess>();

            // A missing configuration, or one of another type, fails this pattern and adds nothing
            // to the report.
            if (dataAccess.GetWFSchedulerTaskConfiguration(session.DataSourceName, taskId) is
                Meldanix.Common.Core.Scheduler.Workflow.WFSchedulerTaskConfiguration config)
            {
                // A queue ID of zero marks a task whose timer applies to all queues, so the report
                // lists the timer and then the queues that use it.
                if (config.QueueID == 0)
                {
                    SchedulerTimer timer = SchedulerTimer.FromID(session.DataSourceName, config.TimerID);
                    // A timer that cannot be found is still shown with an empty name, but its
                    // queue list is left out.
                    report.Add(ReportItemNameValue.Create(
                        Strings.GetString(StringResourceKeys.STR_RC_TIMER_ALL_QUEUES),
                        timer?.Name ?? string.Empty));

                    if (timer != null)
                    {
                        ReportItemList list = report.Add(
                            ReportItemList.Create(Strings.GetString(StringResourceKeys.STR_RC_QUEUES)));
                        foreach (long queueId in dataAccess.GetQueueIdsForTimer(
                            session.DataSourceName, config.TimerID))
                        {
                            IQueue queue = _queueProvider.GetQueue(session.DataSourceName, queueId);
                            // Queue IDs that no longer resolve are skipped, so the list may be
                            // shorter than the stored IDs.
                            if (queue != null)
                            {
                                list.Items.Add(queue.Name);
                            }
                        }
                    }
                }
                else
                {
                    // Missing queue, lifecycle or timer values appear as empty strings instead of
                    // stopping the report.
                    IQueue queue = _queueProvider.GetQueue(session.DataSourceName, config.QueueID);
                    ILifeCycle lifeCycle = queue?.LifeCycle;
                    report.Add(ReportItemNameValue.Create(
                        Strings.GetString(StringResourceKeys.STR_RC_LIFECYCLE), lifeCycle?.NameLocalized ?? string.Empty));
                    report.Add(ReportItemNameValue.Create(
                        Strings.GetString(StringResourceKeys.STR_RC_QUEUE), queue?.NameLocalized ?? string.Empty));

                    if (queue != null)
                    {
                        // The timer is looked up among that queue's own scheduler timers, so a
                        // timer not attached to the queue shows as empty.
                        ISchedulerTimer timer = queue.GetSchedulerTimers().Find(config.TimerID);
                        report.Add(ReportItemNameValue.Create(
                            Strings.GetString(StringResourceKeys.STR_RC_TIMER), timer?.Name ?? string.Empty));
                    }
                }
            }
        }

        /// <summary>
        /// Localized label the scheduler shows next to this task type's processed-item count.
        /// </summary>
        public string ProcessedCountLabel => Strings.GetString(StringResourceKeys.STR_RC_ITEMS_PROCESSED);
    }
}
