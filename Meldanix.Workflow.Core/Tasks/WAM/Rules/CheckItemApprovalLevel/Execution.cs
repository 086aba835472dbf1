/*
 * Rule that answers True when a work item's current approval level is the first level of its
 * approval path, or the last level when configuration.LastLevel is set, and False otherwise. It
 * loads the configured approval process and finds the item's approval record. It then finds the
 * path that owns the item's current level and compares that level with the ends of the path's
 * ordered level list. An unset or unknown process, an item absent from the process and a path that
 * can't be found all throw rather than return False.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Rules.CheckItemApprovalLevel;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using System;
using System.Linq;

namespace Meldanix.Workflow.Core.Tasks.WAM.Rules.CheckItemApprovalLevel
{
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

            ExecutionResult result = ExecutionResult.False;

            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // A ProcessID equal to its default means no process was chosen, so this check runs
            // before any provider lookup.
            if (configuration.ProcessID == default)
            {
                throw new TaskTypeConfigurationException("Approval track is not configured");
            }

            IApprovalProcess approvalProcess = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);

            if (approvalProcess == null)
            {
                throw new TaskTypeConfigurationException("Approval process not found");
            }

            IWorkItemApproval workItemApproval = approvalProcess.GetWorkItemApproval(item);
            if (workItemApproval == null)
            {
                throw new Exception($"Work Item {item.IdentificationStringShort} not found in Approval Process {approvalProcess}");
            }

            IApprovalPath approvalPath;
            // The path is looked up by the ID stored on the item's current level, so that level
            // must belong to a path the process knows.
            if (!approvalProcess.TryGetApprovalPath(workItemApproval.ApprovalLevel.ApprovalPathID, out approvalPath))
            {
                throw new Exception($"Approval path Id {workItemApproval.ApprovalLevel.ApprovalPathID} does not contain level Id {workItemApproval.ApprovalLevelID}");
            }

            if (configuration.LastLevel)
            {
                // On an empty level list the OrDefault call returns the type's default value, so
                // an item with a set level gets False.
                result = approvalPath.OrderedApprovalLevels.LastOrDefault() == workItemApproval.ApprovalLevel ? ExecutionResult.True : ExecutionResult.False;
            }
            else
            {
                result = approvalPath.OrderedApprovalLevels.FirstOrDefault() == workItemApproval.ApprovalLevel ? ExecutionResult.True : ExecutionResult.False;
            }

            return result;
        }
    }
}
