/*
 * Moves a work item back one level in a configured approval process. Execute checks the configured
 * process ID and loads the process and the item's approval record, throwing if either is missing.
 * It then asks the record to send the item to the previous level. A null suspended task counts as
 * success; otherwise the task is returned with the status left at TaskApplicationFailed.
 */
using System;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.WAM.Actions.SendItemToPreviousApprovalLevel;
using Meldanix.Workflow.WAM.Providers;
using JetBrains.Annotations;

namespace Meldanix.Workflow.Core.Tasks.WAM.Actions.SendItemToPreviousApprovalLevel
{
	internal class Execution : WAMExecutionBase<TaskConfiguration, IWorkItem>
	{
		#region Constructor

		public Execution([NotNull] ITaskExecutionUtils taskExecutionUtils,
			[NotNull] IApprovalProcessProvider approvalProcessProvider)
		{
			Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
			Guard.VerifyArgumentNotNull(approvalProcessProvider, nameof(approvalProcessProvider));

			_taskExecutionUtils = taskExecutionUtils;
			_approvalProcessProvider = approvalProcessProvider;
		}

		#endregion

		#region Fields

		private readonly ITaskExecutionUtils _taskExecutionUtils;
		private readonly IApprovalProcessProvider _approvalProcessProvider;

		#endregion

		#region ExecutionBase<TaskConfiguration,IWorkItem> Members

		public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration,
			ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, nameof(session));
			Guard.VerifyArgumentNotNull(item, nameof(item));
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
			Guard.VerifyArgumentNotNull(args, nameof(args));

			var _ = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

			// The status stays failed unless the move finishes without needing a suspended task.
			args.LastExecutionStatus = LastExecutionStatus.TaskApplicationFailed;

			// A zero ID means no process was chosen, so this fails before any lookup.
			if (configuration.ProcessID == 0L)
			{
				throw new TaskTypeConfigurationException("Approval Process not configured");
			}

			var _legacyApprovalProcess = _approvalProcessProvider.GetApprovalProcess(session.DataSourceName, configuration.ProcessID);
			if (_legacyApprovalProcess == null)
			{
				throw new TaskTypeConfigurationException("Approval Process not found");
			}

			var _workItemApproval = _legacyApprovalProcess.GetWorkItemApproval(item);
			if (_workItemApproval == null)
			{
				throw new Exception($"Work Item {item.IdentificationStringShort} not found in Approval Process {_legacyApprovalProcess}");
			}

			// The queue is passed through unchecked, since it was not verified above and may be
			// null.
			var _suspTask = _workItemApproval.SendWorkItemToPreviousApprovalLevel(session, queue, args.AllowedSuspendedTaskTypes);
			if (_suspTask == null)
			{
				args.LastExecutionStatus = LastExecutionStatus.Successful;
				return ExecutionResult.None;
			}

			return new ExecutionResult(_suspTask);
		}
		#endregion
	}
}
