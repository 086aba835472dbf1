/*
 * Handles a rule type that is no longer supported: Execute runs its argument guards and then
 * always throws NotSupportedException, so it never returns a result.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.DLLExitCall;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Tasks.Rules.DLLExitCall
{
    /// <summary>
    /// The DLL exit call rule, which is no longer supported.
    /// </summary> 
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructors (1) 

        /// <summary>
        /// Takes no dependencies because Execute does nothing beyond its guards.
        /// </summary>
        public Execution()
        {           
        }

        #endregion Constructors

        #region Overrides of ExecutionBase<IWorkItem>

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // Thrown on every call, whatever the configuration or work item, after the argument
            // guards have run.
            throw new NotSupportedException("The DLL Exit Call rule is no longer supported");
        }

        #endregion Overrides of ExecutionBase<IWorkItem>
    }
}
