/*
 * Action that performs no work. Execute validates its arguments, marks the last execution status
 * as Fail, writes a deprecation notice to the workflow trace and returns None.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreatePhysicianSignatureNote;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreatePhysicianSignatureNote
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// No dependencies are needed because nothing beyond tracing is done.
        /// </summary>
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

            ExecutionResult result = ExecutionResult.None;

            // Fail is recorded even though the action is only skipped, so anything that checks the
            // last execution status afterwards sees a failure.
            args.LastExecutionStatus = LastExecutionStatus.Fail;

            args.WorkflowTrace.Write("The action has been deprecated. Its execution is being skipped. This action can be safely removed from your configuration.");

            return result;
        }
    }
}
