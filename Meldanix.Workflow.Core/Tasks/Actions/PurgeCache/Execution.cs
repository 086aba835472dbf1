using Meldanix.Logging;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PurgeCache;

using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.PurgeCache
{
    /// <summary>
    /// Class that will execute the SYS - Purge Cache action.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        public Execution()
        {
        }

        #endregion Constructor

        #region Overridden Functions

        /// <summary>
        /// This function will execute the SYS - Purge Cache action when the single work item rule
        /// evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the SYS - Purge Cache action will be executed.</param>
        /// <param name="queue">The queue containing the item</param>
        /// <param name="configuration">The configurations made for the SYS - Purge Cache action.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <returns>Returns execution status (DoNotBreak or BreakAll).</returns>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The action is not supported; it traces a message and writes it to the error viewer
            // instead of purging anything.
            const string taskName = "The action 'SYS - Purge Cache' is not supported";
            args.WorkflowTrace.Write(taskName);

            ErrorViewerWriter.Write(0, taskName, LogLevel.Error);

            // BreakAll stops all further processing of the rule whenever this action is
            // configured, and LastExecutionStatus is left unchanged.
            return ExecutionResult.BreakAll;
        }

        #endregion Overridden Functions
    }
}
