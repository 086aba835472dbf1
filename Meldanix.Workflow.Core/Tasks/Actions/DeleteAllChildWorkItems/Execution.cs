/*
 * Deletes every child work item of the current item, along with the associations to it, through
 * the child work item service. Execute marks the status Fail, then changes it to Success only if
 * the service reports that deletion succeeded. It always returns None.
 */
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DeleteAllChildWorkItems;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteAllChildWorkItems
{
    /// <summary>
    /// Each instance keeps its injected services for its lifetime.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Both services are checked by Guard, so a null argument fails construction.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         IChildWorkItemService childWrkItemService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(childWrkItemService, nameof(childWrkItemService));

            _taskExecutionUtils = taskExecutionUtils;
            _childWrkItemService = childWrkItemService;
        }

        public override ExecutionResult Execute(Meldanix.ISession session,
                                                IWorkItem item,
                                                IQueue queue,
                                                TaskConfiguration configuration,
                                                ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Fail is set first so that a false result from the service leaves the failure
            // recorded without any extra branch.
            args.LastExecutionStatus = LastExecutionStatus.Fail;

            // The service's boolean decides the status; any exception it throws propagates from
            // Execute, and the status stays Fail.
            if (_childWrkItemService.DeleteChildrenAndAssociations(session, item))
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return ExecutionResult.None;
        }

        readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Performs the actual deletion of children and their associations.
        /// </summary>
        readonly IChildWorkItemService _childWrkItemService;
    }
}
