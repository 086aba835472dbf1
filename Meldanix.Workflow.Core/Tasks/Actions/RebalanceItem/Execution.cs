/*
 * Rebalances one work item within the load-balanced queue that currently holds it. Execute finds
 * that queue either through the configured life cycle (when QueueID is 0) or by confirming that
 * the item sits in the configured queue. It rejects queues with no load balancing or with
 * keyword-to-user-name matching, then calls RebalanceWorkItem. When that call returns a suspended
 * task, Execute wraps it in a SuspendedTaskContainer and returns it. Resume takes such a container
 * back and continues the inner task, wrapping any further suspension the same way.
 * LastExecutionStatus becomes Success only when rebalancing finishes with no pending suspension.
 */
using Meldanix.Workflow.Core.TaskExecution.SuspendedTasks;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using SuspendedTaskContainer = Meldanix.Workflow.SuspendedTasks.SuspendedTaskContainer;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RebalanceItem;

namespace Meldanix.Workflow.Core.Tasks.Actions.RebalanceItem
{
    /// <summary>
    /// Class that will execute the Rebalance Item action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        public Execution(ILifeCycleProvider lifeCycleProvider, IQueueProvider queueProvider)
        {
            // Both providers are required, since the life cycle lookup and the queue lookup in
            // Execute depend on them.
            Guard.VerifyArgumentNotNull(lifeCycleProvider, nameof(lifeCycleProvider));
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            _lifeCycleProvider = lifeCycleProvider;
            _queueProvider = queueProvider;
        }

        #endregion Constructor

        #region Overridden Functions

        /// <summary>
        /// This function will execute the Rebalance Item action when the single work item rule
        /// evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the Rebalance Item action will be executed.</param>
        /// <param name="queue">The queue containing the item provided in the rule.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <returns>Returns execution status (DoNotBreak or BreakAll).</returns>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            bool queueNotFound = false;
            ExecutionResult result = ExecutionResult.None;
            // Failed is the default; every trace-only exit below keeps it, and only a rebalance
            // that finishes without suspension sets Success.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            IQueue queueToRebalance = null;
            // QueueID 0 means no queue was configured, so the configured life cycle is asked which
            // of its queues holds the item; a missing life cycle is handled like an item not
            // found.
            if (configuration.QueueID == 0)
            {
                ILifeCycle queueLifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, configuration.LifeCycleID);
                if (queueLifeCycle != null)
                {
                    queueToRebalance = queueLifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
                }

                if (queueToRebalance == null)
                {
                    args.WorkflowTrace.Write(string.Format("Failed to find item {0} in life cycle {1}", item, configuration.LifeCycleID));
                    queueNotFound = true;
                }
            }
            else
            {
                // A configured queue that no longer exists is a configuration error and throws,
                // whereas an item that is simply not found is only traced.
                IQueue queueFromConfiguration = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
                if (queueFromConfiguration == null)
                {
                    throw new TaskTypeConfigurationException(string.Format("Queue ID {0} no longer exists, it may have been deleted", configuration.QueueID));
                }

                // The item must be in the configured queue itself; finding it in another queue of
                // the same life cycle counts as not found. Example: with queue 15 configured and
                // the item held in queue 16, the method traces and returns None.
                queueToRebalance = queueFromConfiguration.LifeCycle.GetQueueContainingWorkItem(session.DataSourceName, item);
                if (queueToRebalance == null || queueToRebalance.ID != queueFromConfiguration.ID)
                {
                    args.WorkflowTrace.Write(string.Format("Item {0} is not in queue {1}", item.IdentificationStringShort, queue));
                    queueNotFound = true;
                }
            }

            if (!queueNotFound)
            {
                // Queues without load balancing and 'Match Keyword to User Name' queues are not
                // rebalanced; both cases trace and return None with a Failed status.
                if (queueToRebalance.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
                {
                    args.WorkflowTrace.Write(string.Format(
                        "Cannot Rebalance Item {0} in Queue {1} (not a load balanced queue)",
                        item.IdentificationStringShort, queueToRebalance));
                }
                else if (queueToRebalance.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
                {
                    args.WorkflowTrace.Write(string.Format(
                       "Cannot Rebalance Item {0} in Queue {1} (Rebalance not valid for 'Match Keyword to User Name')",
                       item.IdentificationStringShort, queueToRebalance));
                }
                else
                {
                    // The suspended task types that args allows are handed to the rebalance, which
                    // may return a task still waiting to finish.
                    TaskExecutionResult taskExecutionResult = queueToRebalance.RebalanceWorkItem(session, item, false, args.AllowedSuspendedTaskTypes);
                    if (taskExecutionResult.SuspendedTask != null)
                    {
                        // A pending suspended task is returned wrapped in a container and leaves
                        // the status Failed until Resume completes it.
                        result = new ExecutionResult(new SuspendedTaskContainer(taskExecutionResult.SuspendedTask));
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Continues a rebalance that Execute suspended, with the same status rule: Failed until
        /// the inner task finishes without another suspension.
        /// </summary>
        public override ExecutionResult Resume(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // resumedTask must be the SuspendedTaskContainer produced by Execute or a previous
            // Resume; any other type fails this cast.
            ISuspendedTask suspendedTask = ((SuspendedTaskContainer)resumedTask).SuspendedTask;

            if (suspendedTask != null)
            {
                // The inner task must be the concrete SuspendedTask type; a further suspension is
                // wrapped again and returned, so the cycle can repeat.
                ISuspendedTask newSuspendedTask = ((SuspendedTask)suspendedTask).Resume();
                if (newSuspendedTask != null)
                {
                    return new ExecutionResult(new SuspendedTaskContainer(newSuspendedTask));
                }
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            // A null inner task leaves the status Failed and returns None.
            return ExecutionResult.None;
        }

        #endregion Overridden Functions

        #region Private Members

        /// <summary>
        /// The life cycle function instance.
        /// </summary>
        private readonly ILifeCycleProvider _lifeCycleProvider;

        /// <summary>
        /// The queue function instance.
        /// </summary>
        private readonly IQueueProvider _queueProvider;

        #endregion Private Members
    }
}
