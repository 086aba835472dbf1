/*
 * Removes a work item from one configured approval process, or from every approval process it
 * belongs to when RemoveFromAllProcesses is set. A nonzero ProcessID is required in both modes,
 * but the process is only looked up, and checked to exist, when removing from a single one.
 * LastExecutionStatus becomes UnhandledException once the configuration checks pass, and changes
 * to Success only when the removal call returns true. The task never returns a suspended task.
 */
namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.RemoveItemFromApprovalProcess
{
    using System.Diagnostics.CodeAnalysis;

    using Meldanix.Types;
    using Meldanix.Workflow.Internal;
    using Meldanix.Workflow.Shared;
    using Guard = Meldanix.Workflow.Shared.Guard;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.WAM.Actions.RemoveItemFromApprovalProcess;
    using Meldanix.Workflow.WAM;
    using Meldanix.Workflow.WAM.Providers;
    using Meldanix.Workflow.WAM.Services;

    [ExcludeFromCodeCoverage]
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IApprovalProcessProvider _approvalProcessProvider;
        private readonly ILegacyWorkflow _legacyWorkflow;
        private readonly IWorkflowApprovalService _workflowApprovalService;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IApprovalProcessProvider approvalProcessProvider,
            ILegacyWorkflow legacyWorkflow,
            IWorkflowApprovalService workflowApprovalService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(workflowApprovalService, nameof(workflowApprovalService));

            _taskExecutionUtils = taskExecutionUtils;
            _approvalProcessProvider = approvalProcessProvider;
            _legacyWorkflow = legacyWorkflow;
            _workflowApprovalService = workflowApprovalService;
        }

        /// <seealso cref="ITaskExecutionModule.Execute"/>
        public override ExecutionResult Execute(
             ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The returned value is not kept.
            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // This check also runs in all-processes mode, so that mode still needs a nonzero
            // ProcessID even though the ID is not used.
            if (configuration.ProcessID == 0)
            {
                throw new TaskTypeConfigurationException("Approval Process not configured");
            }

            IApprovalProcess process = null;
            // The lookup is skipped in all-processes mode, so an ID that points to no process only
            // throws when a single process is targeted.
            if (!configuration.RemoveFromAllProcesses)
            {
                process =
                    _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
                if (process == null)
                {
                    throw new TaskTypeConfigurationException("Approval Process not found");
                }
            }

            // Configuration errors above throw before this point. From here on, a false return
            // from either removal path leaves the status as UnhandledException.
            args.LastExecutionStatus = LastExecutionStatus.UnhandledException;

            if (configuration.RemoveFromAllProcesses)
            {
                if (_workflowApprovalService.RemoveWorkItemFromAllApprovalProcesses(session, item))
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }
            else
            {
                // process cannot be null here, because the single-process path above throws when
                // the lookup returns null.
                if (process.RemoveWorkItem(session, item))
                {
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }

            return ExecutionResult.None;
        }
    }
}
