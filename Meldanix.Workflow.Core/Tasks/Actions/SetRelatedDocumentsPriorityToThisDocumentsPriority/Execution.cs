/*
 * Copies a work item's priority from one life cycle onto its related items in another life cycle.
 * Execute takes the source life cycle from the configuration or, failing that, from the queue, and
 * reads the item's priority there. It then loads the configured related life cycle and sets that
 * priority on each related item returned by the work item utilities.
 */
using System;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority;

namespace Meldanix.Workflow.Core.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ILifeCycleProvider _lifeCycleProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ILifeCycleProvider lifeCycleProvider, ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _lifeCycleProvider = lifeCycleProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            var result = ExecutionResult.None;
            args.LastExecutionStatus = LastExecutionStatus.FailedToExecute;

            // A positive ActiveLifeCycleID wins. Zero or a negative value falls back to the
            // current queue's life cycle, and if the queue is null the action then throws.
            var currentLifeCycleID = 0L;
            if (configuration.ActiveLifeCycleID > 0)
            {
                currentLifeCycleID = configuration.ActiveLifeCycleID;
            }
            
            if (currentLifeCycleID == 0)
            {
                if (queue == null)
                {
                    throw new TaskTypeConfigurationException("Action is configured to use current life cycle, but there is no current life cycle");
                }
                currentLifeCycleID = queue.LifeCycleID;
            }

            var currentLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, currentLifeCycleID);
            var workItemPriority = 0L;
            
            // The else branch covers both a life cycle that could not be loaded and an item with
            // no priority in it. Both cases are logged and traced rather than thrown.
            if (currentLifeCycle != null && currentLifeCycle.TryGetPriorityForWorkItem(session.DataSourceName, item, out workItemPriority))
            {
                var relatedLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.RelatedLifeCycleID);

                // If the related life cycle cannot be loaded, nothing is written and the status
                // stays FailedToExecute with no trace message.
                if (relatedLifeCycle != null)
                {
                    using (var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                    {
                        while (relatedItems.MoveNext())
                        {
                            relatedLifeCycle.SetPriorityForWorkItem(session.DataSourceName, relatedItems.Current, workItemPriority);
                            // Success needs at least one related item; with none, the task stays
                            // marked as failed.
                            args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                        }
                    }
                }
            }
            else
            {
                string msg = string.Format("Work Item {0} is not present in life cycle {1}", item.IdentificationStringShort, currentLifeCycleID);
                Meldanix.Logging.ErrorViewerWriter.Write(0, msg, Microsoft.Extensions.Logging.LogLevel.Error);
                args.WorkflowTrace.Write(msg);
            }

            return result;
        }
    }
}
