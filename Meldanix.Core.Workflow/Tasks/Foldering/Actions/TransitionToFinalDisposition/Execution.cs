/*
 * Workflow action that approves a folder work item for destruction through the records module. Any
 * item that is not a folder raises an InvalidOperationException naming the item, so the action
 * cannot run against documents or other item types. It sets no execution status and always returns
 * None; any failure inside the records module surfaces as an exception.
 */
using System;
using Meldanix.Core.Records;
using Meldanix;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Foldering.Actions.TransitionToFinalDisposition
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Actions.TransitionToFinalDisposition.Configuration;
    /// <summary>
    /// Methods used to implement the Transition to Final Disposition semantic component
    /// </summary>
    internal class Execution
        : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution()
            : base()
        {
        }

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // The pattern match both rejects non-folder items and supplies the typed folder used
            // below.
            if (!(item is Folder folder))
            {
                throw new InvalidOperationException($"The Transition to Final Disposition task does not support the work item type: {item.IdentificationStringShort}");
            }

            // A new records module is built on the current session for each run.
            var recordsModule = new Records.Module(session);
            recordsModule.ApproveFolderForDestruction(folder);

            return ExecutionResult.None;
        }
    }
}
