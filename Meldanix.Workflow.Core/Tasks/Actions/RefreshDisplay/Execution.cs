using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RefreshDisplay;

namespace Meldanix.Workflow.Core.Tasks.Actions.RefreshDisplay
{
    /// <summary>
    /// Class that will execute the Refresh Display action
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
        /// This function will execute the Refresh Display action when the single work item rule
        /// evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the Refresh Display action will be executed.</param>
        /// <param name="queue">The queue containing the item</param>
        /// <param name="configuration">The configurations made for the Refresh Display action.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <returns>Returns execution status (DoNotBreak or BreakAll).</returns>
        public override ExecutionResult Execute(
            ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            // The queue is exempt from the null check because this action never reads it; every
            // other argument must be non-null even though none of them is used.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // No work is done and LastExecutionStatus is left untouched, so the status from the
            // previous task carries over to the rule.
            return ExecutionResult.None;
        }

        #endregion Overridden Functions
    }
}
