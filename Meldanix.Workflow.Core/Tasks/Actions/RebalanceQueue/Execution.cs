using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RebalanceQueue;

namespace Meldanix.Workflow.Core.Tasks.Actions.RebalanceQueue
{
    /// <summary>
    /// Class that will execute the Rebalance Queue action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        public Execution(IQueueProvider queueProvider)
        {
            Guard.VerifyArgumentNotNull(queueProvider, nameof(queueProvider));
            _queueProvider = queueProvider;
        }

        #endregion Constructor

        #region Overridden Functions

        /// <summary>
        /// This function will execute the Rebalance Queue action when the single work item rule
        /// evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the Rebalance Queue action will be executed.</param>
        /// <param name="queue">The queue containing the item provided in the rule.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <returns>Returns execution status (DoNotBreak or BreakAll).</returns>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // A null queue is allowed here and matters only when QueueID is zero, where it is the
            // queue to rebalance.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;
            // The status starts as Failed so that every early return below reports failure; only a
            // completed rebalance sets Success.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            IQueue queueToRebalance = null;
            bool queueNotFound = false;

            // A QueueID of zero means the configuration names no queue, so the queue that holds
            // the item is used instead.
            if (configuration.QueueID == 0)
            {
                queueToRebalance = queue;
                if (queueToRebalance == null)
                {
                    args.WorkflowTrace.Write("Failed to find queue containing content " + item.ToString());
                    // A missing containing queue is only traced, not thrown, because the item may
                    // simply be in no queue when the rule runs.
                    queueNotFound = true;
                }
            }
            else
            {
                queueToRebalance = _queueProvider.GetQueue(session.DataSourceName, configuration.QueueID);
                if (queueToRebalance == null)
                {
                    // A non-zero ID that resolves to nothing is a configuration error, so it
                    // throws instead of failing quietly like the zero-ID case.
                    throw new TaskTypeConfigurationException(string.Format(
                        "Queue ID {0} no longer exists, it may have been deleted", configuration.QueueID));
                }
            }

            if (!queueNotFound)
            {
                if (queueToRebalance.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.None)
                {
                    args.WorkflowTrace.Write("Queue " + queueToRebalance.NameLocalized +
                                            " is not a load balanced queue");
                    return result;
                }
                // Queues that assign by matching a keyword to a user name have no rebalance, so
                // they are rejected the same way as unbalanced queues.
                if (queueToRebalance.LoadBalanceType == Meldanix.Workflow.LoadBalancer.LoadBalanceType.MatchKeywordToUserName)
                {
                    args.WorkflowTrace.Write("Queue " + queueToRebalance.NameLocalized +
                                            " is Match Keyword to User Name Load Balanced and cannot rebalance items");
                    return result;
                }

                // The false argument is passed unchanged to RebalanceAll; a non-null return value
                // is read below as a request for user interaction.
                var taskExecutionResult = queueToRebalance.RebalanceAll(session, args.AllowedSuspendedTaskTypes, false);

                // This action cannot suspend, so any returned task result is treated as failure
                // and the status stays Failed.
                if (taskExecutionResult != null)
                {
                    args.WorkflowTrace.Write("Rebalancing Queue " + queueToRebalance.NameLocalized +
                        " with the Rebalance Queue action and user interactions is not supported");
                    return result;
                }
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            return result;
        }

        #endregion Overridden Functions

        #region Private Members

        /// <summary>
        /// The queue function instance
        /// </summary>
        private readonly IQueueProvider _queueProvider;

        #endregion Private Members
    }
}
