/*
 * Rule task that compares the status of the previous task execution, read from
 * args.LastExecutionStatus, with the configured DesiredResult and returns True only when the two
 * are equal. The queue argument is not checked, and the session cache given to the constructor is
 * kept in a field.
 */
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckLastExecutionResult;

namespace Meldanix.Workflow.Core.Tasks.Rules.CheckLastExecutionResult
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ISessionCache _sessionCache;

        public Execution(ISessionCache sessionCache)
        {
            Guard.VerifyArgumentNotNull(sessionCache, "sessionCache");
            _sessionCache = sessionCache;
        }

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");
            // Any difference between the two statuses yields False, and no item data plays a part
            // in the answer.
            if (args.LastExecutionStatus != configuration.DesiredResult)
            {
                return ExecutionResult.False;
            }

            return ExecutionResult.True;
        }
    }
}
