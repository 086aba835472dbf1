/*
 * Decides whether a work item is in an approval process: either in any process, via the approval
 * service, or in the one process named by the configuration's ProcessID, via the process provider.
 * The configuration is validated first, and the provider lookup happens only for a specific
 * process. Configuration faults throw TaskTypeConfigurationException; otherwise the rule answers
 * ExecutionResult.True or ExecutionResult.False.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Rules.ItemInApprovalProcess;

namespace Meldanix.Workflow.Core.Tasks.WAM.Rules.ItemInApprovalProcess
{
    /// <summary>
    /// Rule to check whether the item is in an approval process.
    /// </summary>
    internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly Meldanix.Workflow.WAM.Services.IWorkflowApprovalService _workflowApprovalService;
        private readonly Meldanix.Workflow.WAM.Providers.IApprovalProcessProvider _approvalProcProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Each dependency is checked with Guard before being stored.
        /// </summary>
        public Execution(
            Meldanix.Workflow.WAM.Services.IWorkflowApprovalService workflowApprovalService,
            Meldanix.Workflow.WAM.Providers.IApprovalProcessProvider approvalProcessProvider,
            ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(workflowApprovalService, nameof(workflowApprovalService));
            Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _workflowApprovalService = workflowApprovalService;
            _approvalProcProvider = approvalProcessProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>Executes the task to check whether the queue item is in an approval process.</summary>
        /// <returns>
        /// <see cref="F:Meldanix.Workflow.Tasks.ExecutionResult.True">ExecutionResult.True</see> if item is in the approval process and
        /// <see cref="F:Meldanix.Workflow.Tasks.ExecutionResult.False">ExecutionResult.False</see> if item is not in the approval process.
        /// </returns>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue is not used by this rule, so a null queue is accepted.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Stays False unless one of the two membership checks below succeeds.
            ExecutionResult result = ExecutionResult.False;
            _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.IDocument>(item);
            
            // ProcessID is checked before InAnyProcess is read, so even an any-process rule must
            // carry a nonzero ProcessID.
            if (configuration.ProcessID == 0)
            {
                throw new TaskTypeConfigurationException("Approval Process not configured");
            }

            // Remains null when InAnyProcess is true; it is only dereferenced in the
            // specific-process branch, which runs only after the lookup below returned a process.
            Meldanix.Workflow.WAM.IApprovalProcess approvalProcess = null;
            if (!configuration.InAnyProcess)
            {
                // in a specific ApprovalProcess
                approvalProcess = _approvalProcProvider
                    .GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
                if (approvalProcess == null)
                {
                    throw new TaskTypeConfigurationException("Approval Process not found");
                }
            }

            // For example, with InAnyProcess true and the service answering false, this branch
            // fails and the next is skipped because its !InAnyProcess test is false, so the result
            // is False.
            if (configuration.InAnyProcess &&
                _workflowApprovalService.IsWorkItemInAnyApprovalProcess(session, item))
            {
                result = ExecutionResult.True;
            }
            else if (!configuration.InAnyProcess &&
                     (approvalProcess.GetWorkItemApproval(item) != null))
            {
                // The chosen process holds an approval for this item.
                result = ExecutionResult.True;
            }
            
            return result;
        }
    }
}
