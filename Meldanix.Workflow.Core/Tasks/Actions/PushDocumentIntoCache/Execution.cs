using Meldanix.Logging;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PushDocumentIntoCache;

using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.PushDocumentIntoCache
{
    /// <summary>
    /// Class that will execute the Push This/Related Document into Cache action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        #endregion Constructor

        #region Overridden Functions

        /// <summary>
        /// This function will execute the Push This/Related Document into Cache action when the single
        /// document rule evaluation is true.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="item">The work item against which the Push This/Related Document into
        /// Cache action will be executed.</param>
        /// <param name="queue">The queue containing the item</param>
        /// <param name="configuration">The configurations made for the Push Document into Cache action.</param>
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

            // The converted document is thrown away; the call is kept only for whatever effect the
            // conversion has on an incompatible item.
            _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            const string taskName = "The action 'Doc - Push This/Related Document into Cache' is not supported";
            args.WorkflowTrace.Write(taskName);

            // Besides the workflow trace, the same text goes to the error viewer at Error level so
            // the unsupported action shows up outside the trace.
            ErrorViewerWriter.Write(0, taskName, LogLevel.Error);

            // BreakAll stops all further processing of the rule whenever this action is
            // configured, and LastExecutionStatus is left unchanged.
            return ExecutionResult.BreakAll;
        }

        #endregion Overridden Functions

        #region Private Members

        /// <summary>
        /// The task execution utility instance.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        #endregion Private Members
    }
}
