/*
 * Turns the configured break-processing option into the ExecutionResult handed back to the caller.
 * Each of the four known options maps to exactly one result value, and any other value throws a
 * TaskTypeConfigurationException. The task does not change the item; it only sets Successful on
 * the args once a valid mapping is found.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks.Actions.BreakProcessing;

namespace Meldanix.Workflow.Core.Tasks.Actions.BreakProcessing
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public Execution()
        {
        }

        public override Meldanix.Workflow.Tasks.ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, "args");
            var executionResult = Meldanix.Workflow.Tasks.ExecutionResult.None;
            // Three of the options map to a result with the same name; BreakDocument is the
            // exception and maps to BreakCurrentDocument.
            switch (configuration.BreakProcessingType)
            {
                case Meldanix.Workflow.Tasks.BreakProcessingType.BreakParent:
                    executionResult = Meldanix.Workflow.Tasks.ExecutionResult.BreakParent;
                    break;
                case Meldanix.Workflow.Tasks.BreakProcessingType.BreakDocument:
                    executionResult = Meldanix.Workflow.Tasks.ExecutionResult.BreakCurrentDocument;
                    break;
                case Meldanix.Workflow.Tasks.BreakProcessingType.BreakAll:
                    executionResult = Meldanix.Workflow.Tasks.ExecutionResult.BreakAll;
                    break;
                case Meldanix.Workflow.Tasks.BreakProcessingType.BreakTimer:
                    executionResult = Meldanix.Workflow.Tasks.ExecutionResult.BreakTimer;
                    break;
                // Any enum value outside the four cases ends here, for example one cast from a
                // stored integer. The throw skips the Successful assignment below, so the status
                // is left as it was.
                default:
                    throw new Meldanix.Workflow.Tasks.TaskTypeConfigurationException(
                        $"Unknown option to break processing: {configuration.BreakProcessingType}");
            }

            // This is reached only after a valid mapping, so Successful means a break result was
            // chosen, not that any processing actually stopped.
            args.LastExecutionStatus = Meldanix.Workflow.Tasks.LastExecutionStatus.Successful;
            return executionResult;
        }
    }
}
