/*
 * Rejects every run of the create-batch action: after checking its arguments it reports the action
 * as unsupported to the workflow trace and the error viewer, then returns BreakAll.
 */
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.CreateBatch;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreateBatch
{
	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
	{
		public Execution()
		{
		}

		public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			// The queue is not used, so it is deliberately left unchecked.
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			// The action name comes from the localized string table, not a literal.
			var message = $"Execution of action type '{Strings.GetString("STR_RC_WFACTION_SYS_CREATE_BATCH")}' is not supported";
			args.WorkflowTrace.Write(message);
			ErrorViewerWriter.Write(0, message, LogLevel.Error);
			return ExecutionResult.BreakAll;
		}
	}
}
