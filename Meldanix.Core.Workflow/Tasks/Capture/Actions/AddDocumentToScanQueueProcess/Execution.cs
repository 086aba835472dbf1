/*
 * Moves a document into the active process of a configured scan queue. The scan queue ID is
 * required, and an optional status step ID picks a step to send the imported documents to. When
 * that step loads and its action is not Hold, the document is imported as a new,
 * document-exclusive set, and each set returned is moved to that step. Otherwise the router's
 * try-import-and-transition call does the whole job. The result is None on every path that does
 * not throw.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Batch.Routing;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Common.Guard;
using System;

namespace Meldanix.Core.Workflow.Tasks.Capture.Actions.AddDocumentToScanQueueProcess
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Capture.Actions.AddDocumentToScanQueueProcess;

    /// <summary>
    /// Implementation of the Execution component of task Add Document to Scan Queue
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution()
        {}

        /// <summary>
        /// See <see cref="IBatchTask.Execute"/> for details.
        /// </summary>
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

            ExecutionResult retVal = ExecutionResult.None;
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // The cast throws InvalidCastException when the work item is not a Document.
            Document document = (Document)item;

            if (configuration.TaskConfiguration.TryGetValue("ScanQueueID", out Meldanix.Common.Core.Configuration.ItemID scanQueueId))
            {
                BatchDocumentStep targetStep = null;
                if (configuration.TaskConfiguration.TryGetValue("StatusStepID", out Meldanix.Common.Core.Configuration.ItemID statusStepId))
                {
                    // A missing step ID leaves targetStep null, which sends the document down the
                    // transition path further below.
                    targetStep = BatchDocumentStep.FromID(session, statusStepId.DatabaseID, true);
                }

                // Example: when the configured step has the Hold action, the step is not targeted
                // directly, and the document goes through
                // TryImportAndTransitionToActiveScanProcess instead.
                if (targetStep != null && targetStep.Action != BatchDocumentAction.Hold)
                {
                    // The import and the move happen in that order for each document set the
                    // import yields, using position 0 in the target step call.
                    DocumentRouter.ImportToActiveScanProcess(session, document.ID.AsEnumerable(), scanQueueId.DatabaseID, ImportSettings.CreateNew | ImportSettings.DocumentExclusive)
                    .SafeForEach((docSet) =>
                        {
                            DocumentRouter.MoveDocumentSetToTarget(session, docSet, targetStep, 0);
                        });
                    return retVal;
                }

                // The same import settings are used here as in the branch above.
                DocumentRouter.TryImportAndTransitionToActiveScanProcess(session, document.ID.AsEnumerable(), scanQueueId.DatabaseID, ImportSettings.CreateNew | ImportSettings.DocumentExclusive, true);
                return retVal;
            }
            // This is reached only when ScanQueueID is absent from the task configuration.
            throw new TaskTypeConfigurationException("Scan Queue not configured");
        }
    }
}
