/*
 * Action that never runs its job. Execute validates its arguments, then writes a "not supported"
 * message to both the workflow trace and the error log. It returns BreakAll rather than None and
 * leaves the last execution status untouched.
 */
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.CreateServerJob;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreateServerJob
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public Execution()
        {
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

            // The action's display name comes from the localized string table, so the message
            // follows the current localization.
            var message = string.Format("Execution of action type '{0}' is not supported", Strings.GetString("STR_RC_WFACTION_SYS_CREATE_SERVER_JOB"));
            args.WorkflowTrace.Write(message);
            ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);

            // Unlike the other actions here, this one returns BreakAll, signalling the caller to
            // break rather than continue.
            return ExecutionResult.BreakAll;
        }
    }
}
