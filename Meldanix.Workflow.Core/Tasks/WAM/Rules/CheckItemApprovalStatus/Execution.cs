/*
 * Decides a rule by comparing an item's overall approval status with a configured status. It finds
 * the configured approval process in the session's data source and asks that process for the
 * item's approval record. The rule is True only when the record exists and its status matches;
 * otherwise it is False. Missing or unknown configuration throws instead. The queue argument may
 * be null and is never read.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalStatus;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;

namespace Meldanix.Workflow.Core.Tasks.WAM.Rules.CheckItemApprovalStatus
{
    /// <summary>
    /// Rule task that is true when the item's overall approval status equals the configured status.
    /// </summary>
    class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly IApprovalProcessProvider _approvalProcessProvider;
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(IApprovalProcessProvider approvalProcessProvider, ITaskExecutionUtils taskExecutionUtils) : base()
        {
            Guard.VerifyArgumentNotNull(approvalProcessProvider, "approvalProcessProvider");
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

            _approvalProcessProvider = approvalProcessProvider;
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // False is the default, so every path that does not find a match returns it unchanged.
            ExecutionResult result = ExecutionResult.False;
            
            // The result is discarded; the call is kept only for its effect on the item before
            // configuration is checked.
            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // The checks run in this order: process ID, then status, then the process lookup, and
            // the first one that fails is reported. A ProcessID left at its default value means no
            // process was chosen.
            if (configuration.ProcessID == default)
            {
                throw new TaskTypeConfigurationException("Approval process is not configured");
            }

            if (configuration.Status == Meldanix.Workflow.Shared.WAM.ApprovalStatusType.NotConfigured)
            {
                throw new TaskTypeConfigurationException("Approval status is not configured");
            }

            // A null result means the configured ID has no process in this data source. That is
            // reported as a configuration error rather than as False.
            IApprovalProcess approvalProcess = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
            if (approvalProcess == null)
            {
                throw new TaskTypeConfigurationException("Approval process not found");
            }

            IWorkItemApproval process = approvalProcess.GetWorkItemApproval(item);
            // Unlike the level check, an item outside the process gives False here instead of
            // throwing.
            if (process != null)
            {
                // Only an exact match counts: a configured Approved against an item that is
                // Pending gives False.
                if (process.ApprovalStatus == configuration.Status)
                {
                    result = ExecutionResult.True;
                }
            }

            return result;
        }
    }
}
