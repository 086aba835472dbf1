using Meldanix.ChangeControl.Shared;
using Meldanix;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RemoveOwnership;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.RemoveOwnership
{
    /// <summary>
    /// Class to handle the Task Execution functionality for
    /// Remove Ownership Action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly IQueueProvider _queueProv;
        private readonly ILifeCycleProvider _lifecycleProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="queueProv">IQueueProvider Instance</param>
        /// <param name="lcProvider">ILifeCycleProvider Instance</param>
        /// <param name="taskExecutionUtils">TaskExecutionUtils Instance</param>
        public Execution(IQueueProvider queueProv, ILifeCycleProvider lcProvider,
            ITaskExecutionUtils taskExecutionUtils) {

            Guard.VerifyArgumentNotNull(queueProv, nameof(queueProv));
            Guard.VerifyArgumentNotNull(lcProvider, nameof(lcProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _queueProv = queueProv;
            _lifecycleProvider = lcProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Perform the task
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="queue">queue (will be null if the lifecycle is not currently owned)</param>
        /// <param name="configuration">Task Configuration</param>
        /// <param name="args">Execution Arguments</param>
        /// <returns>The task execution result</returns>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue,
            TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;

            // Mark it as incomplete. We don't want anybody updating the history to completed
            // Only this module has right to update last execution result.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            // Queue & Life Cylce both of them can't be zero. By this point validation should have taken place.
            // Validation takes place by Delegate Service. It is our job to simply inter the configuration and take action (s)
            if (configuration.QueueID == 0)
            {
                throw new TaskTypeConfigurationException("Assign Ownership: Queue was not configured");
            }

            ILifeCycle lifeCycle = null;
            long queueID = configuration.QueueID;

            // if queueid < 0 we know the task is supposed to use the life cycle configuration
            if (configuration.QueueID < 0)
            {
                // Validate against invalid configuration
                // a. Valid value
                // b. Valid life cylce ID
                if (configuration.LifeCycleID <= 0)
                {
                    throw new TaskTypeConfigurationException("Life cycle was not configured");
                }

                lifeCycle = _lifecycleProvider.GetLifeCycle(session.DataSourceName, configuration.LifeCycleID);
                if (lifeCycle == null)
                {
                    throw new TaskTypeConfigurationException("Invalid Life cycle");
                }

                // use the current queue if it belongs to the configured life cycle, otherwise
                // the first queue containing the item is chosen.
                if (args.Queue != null &&
                    args.Queue.LifeCycleID == configuration.LifeCycleID)
                {
                    queueID = args.Queue.ID;
                }
            }

            if (configuration.RelatedConfiguration == null)
            {
                result = InternalExecute(session, item, queueID, lifeCycle, args);
            }
            else
            {
                // Related items are fetched with false here, while the assignment action passes
                // true.
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session,
                        item, false, args, configuration.RelatedConfiguration))
                {
                    while (relatedItems.MoveNext())
                    {
                        // Each related item's own result is ignored. The overall result becomes
                        // True once any related item is visited, even if its release failed.
                        InternalExecute(session, relatedItems.Current, queueID, lifeCycle, args);
                        result = ExecutionResult.True;
                    }
                }
            }

            // Completed is set only for True. For a single item that means the release reported
            // Success.
            if (result == ExecutionResult.True)
            {
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }

            return result;
        }

        /// <summary>
        /// Internal Execute function that takes IWorkItem not as parameter
        /// </summary>
        /// <param name="session">Current logged in session</param>
        /// <param name="item">The work item for the lifecycle</param>
        /// <param name="queueID">Queue ID</param>
        /// <param name="lifeCycle">Life cycle</param>
        /// <param name="args">Execution Arguments</param>
        /// <returns>The task execution result</returns>
        private ExecutionResult InternalExecute(ISession session, IWorkItem item, long queueID, 
            ILifeCycle lifeCycle, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queueID);
            Guard.DoNotVerify(lifeCycle);
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;
            IWorkItemInLifeCycle itemInLifeCycle = null;

            // Even if the queue has been verified we need to get the queue object.
            // If no queue is configured get the first queue this item is in
            // (per the configured life cycle)
            IQueue queue = null;
            // A positive ID names a concrete queue. Otherwise lifeCycle is non-null, because
            // Execute only leaves queueID non-positive after loading a valid life cycle.
            if (queueID > 0)
            {
                queue = _queueProv.GetQueue(session.DataSourceName, queueID);

                if (queue == null)
                {
                    throw new TaskTypeConfigurationException("Invalid Queue");
                }
            }
            else
            {
                // find the first work item and release ownership on it.
                queue = lifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
            }

            if (queue != null)
            {
                itemInLifeCycle = queue.GetWorkItemInLifeCycle(session, item);
            }

            // Release ownership if the item was found.
            if (itemInLifeCycle != null)
            {
                // A release that is attempted but does not return Success leaves the result None
                // without writing a trace message.
                if (itemInLifeCycle.ReleaseOwnership(true) == OwnershipOperationResult.Success)
                {
                    result = ExecutionResult.True;
                }
            }
            else
            {
                // Not able to release ownership
                args.WorkflowTrace.Write("The item was not owned in the specified life cycle");
            }

            return result;
        }
    }
}
