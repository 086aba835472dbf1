/*
 * Provides a workflow action whose Execute checks its arguments and then always throws
 * NotSupportedException, so running this task never returns an ExecutionResult.
 */
using System;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.DLLExitCall;

namespace Meldanix.Workflow.Core.Tasks.Actions.DLLExitCall
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // The argument checks run first, so any error they raise surfaces before this
            // exception; queue is the only argument not passed to VerifyArgumentNotNull.
            throw new NotSupportedException($"The DLL Exit Call action is no longer supported");
        }
    }
}
