/*
 * Runs the work-item task for calling a web service through the SOAP toolkit; it checks its
 * arguments and then always throws, so no service call is made.
 */
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CallWebServiceUsingSOAPToolkit;
using System;

namespace Meldanix.Workflow.Core.Tasks.Actions.CallWebServiceUsingSOAPToolkit
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public override ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            // These checks run before the throw, so a null argument is reported by Guard ahead of
            // the unsupported-toolkit error.
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify<IQueue>(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Every call that gets past the checks ends here, and no ExecutionResult is ever
            // returned.
            throw new NotSupportedException("MS Soap Toolkit is not supported");
        }
    }
}
