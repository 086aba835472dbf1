/*
 * Rule task that compares a work item's priority within a life cycle against a configured priority
 * using a configured operator. Execute picks the life cycle, then checks either the item itself or
 * its related items, stopping at the first related item whose check is True.
 * CheckPriorityOnDocument loads the life cycle through the provider, asks it for the item's
 * priority and applies the operator. An item with no priority in that life cycle, or a life cycle
 * the provider does not return, yields False.
 */
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPriorityOnItem;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckPriorityOnItem
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly ILifeCycleProvider _lifeCycleProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, ILifeCycleProvider lifeCycleProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(lifeCycleProvider, "lifeCycleProvider");
            _taskExecutionUtils = taskExecutionUtils;
            _lifeCycleProvider = lifeCycleProvider;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            ExecutionResult result = ExecutionResult.False;

            long lifeCycleID = 0;
            // A configured ID of zero or below falls back to the life cycle the task is running
            // in, taken from args.
            if (configuration.CheckedLifeCycleID <= 0)
            {
                lifeCycleID = args.LifeCycleID;
            }
            else
            {
                lifeCycleID = configuration.CheckedLifeCycleID;
            }

            // With a related configuration the item itself is not checked, only its related items
            // are, and if none come back the result stays False.
            if (configuration.RelatedConfiguration != null)
            {
                // The using block disposes the iterator even when the loop breaks early.
                using (var itr = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                {
                    while (itr.MoveNext())
                    {
                        result = CheckPriorityOnDocument(session, itr.Current, lifeCycleID, configuration.Priority, configuration.Operator);
                        // One passing related item is enough; for example, with three related
                        // items where the second matches, the third is never read.
                        if (result == ExecutionResult.True)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                result = CheckPriorityOnDocument(session, item, lifeCycleID, configuration.Priority, configuration.Operator);
            }

            return result;
        }

        private ExecutionResult CheckPriorityOnDocument(ISession session, IWorkItem item, long lifeCycleID, long priority, OperatorType operatorType)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            // Both the chosen life cycle ID and the configured priority must be above zero, so a
            // zero priority or a missing life cycle ID throws here instead of returning False.
            Guard.VerifyArgumentGreaterThanZero(lifeCycleID, nameof(lifeCycleID));
            Guard.VerifyArgumentGreaterThanZero(priority, nameof(priority));
            ExecutionResult result = ExecutionResult.False;

            long itemPriority = 0;
            var lifeCycle = _lifeCycleProvider.GetLifeCycle(session.DataSourceName, lifeCycleID);
            bool foundPriority = false;
            // The null check stops a missing life cycle from throwing, and a false return from
            // TryGetPriorityForWorkItem also leaves the result False.
            if (lifeCycle != null && lifeCycle.TryGetPriorityForWorkItem(session.DataSourceName, item, out itemPriority))
            {
                foundPriority = true;
            }

            if (foundPriority)
            {
                // Example: itemPriority 3, priority 5 and LessThan give 3 < 5, so True. An
                // operator not listed here leaves foundPriority true, so the result is True
                // whenever a priority was found.
                switch (operatorType)
                {
                    case OperatorType.Equals:
                        foundPriority = itemPriority == priority;
                        break;
                    case OperatorType.NotEquals:
                        foundPriority = itemPriority != priority;
                        break;
                    case OperatorType.GreaterThan:
                        foundPriority = itemPriority > priority;
                        break;
                    case OperatorType.GreaterThanOrEqual:
                        foundPriority = itemPriority >= priority;
                        break;
                    case OperatorType.LessThan:
                        foundPriority = itemPriority < priority;
                        break;
                    case OperatorType.LessThanOrEqual:
                        foundPriority = itemPriority <= priority;
                        break;
                }

                if (foundPriority)
                {
                    result = ExecutionResult.True;
                }
            }

            return result;
        }

    }
}
