/*
 * Asks the client to display the folder for the current document through a
 * DisplayFolderForDocumentSuspendedTask. Execute produces that task only when the client supports
 * it, and Resume completes without doing any further work.
 */
using Meldanix.Types;
using Meldanix.Unity;
using Meldanix.Workflow;
using Meldanix.Workflow.Core;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Core.Workflow.Tasks.Foundation.Actions.DisplayFolderForDocument
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayFolderForDocument;
    using Guard = Meldanix.Common.Guard;
    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;

            // The work item is read as a document before the client check, so this lookup runs
            // even when no suspended task is produced.
            Document content = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);    

            // Clients without DisplayFolderForDocument support get None, and LastExecutionStatus
            // is left as the caller set it.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.DisplayFolderForDocument))
            {
                result =
                    new ExecutionResult(
                        new DisplayFolderForDocumentSuspendedTask(content));
            }

            return result;
        }

        /// <summary>
        /// Resume only checks its arguments and returns None; it neither reads the resumed task nor
        /// changes LastExecutionStatus.
        /// </summary>
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            return ExecutionResult.None;
        }
    }
}
