using System;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AutoFolderDocument;

namespace Meldanix.Workflow.Core.Tasks.Actions.AutoFolderDocument
{
    /// <summary>
    /// Execution's class for AutoFolderDocument action task.
    /// </summary>
    /// <seealso cref="Meldanix.Workflow.Core.Tasks.Actions.ExecutionBase{Meldanix.Workflow.Tasks.Actions.AutoFolderDocument.TaskConfiguration, IWorkItem}" />
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes an instance of AutoFolderDocument task.
        /// </summary>
        /// <param name="session">Session that tasks will be process with.</param>
        /// <param name="item">Current work item that needs to be processed.</param>
        /// <param name="queue">Queue which current item belongs to.</param>
        /// <param name="configuration">AutoFolderDocument configuration that's associated to the queue.</param>
        /// <param name="args">Execution arguments.</param>
        /// <returns>
        /// Execution result corresponding to task execution result.
        /// </returns>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, "args");

            var result = ExecutionResult.None;

            // The current item might be a case or a document. If the config doesn't have a related config value,
            // then we just process auto-foldering on the current item, else the configured relationship to the case will be used.
            if (configuration.RelatedConfiguration == null)
            {
                // With no related configuration the item itself must be a document; a case here
                // fails the cast with an InvalidCastException.
                InternalExecute(session, (IDocument)item, configuration, args);
            }
            else
            {
                // Preset to Failed so that an empty or null related-item set ends as Failed.
                args.LastExecutionStatus = LastExecutionStatus.Failed;

                // Get the documents related to the specified case.
                using (var relatedItemResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration))
                {
                    bool run = false;
                    if (relatedItemResults != null)
                    {
                        // Each related document overwrites LastExecutionStatus, so success is
                        // tracked separately: the overall status is Successful if at least one
                        // document succeeded, even when others failed.
                        while (relatedItemResults.MoveNext())
                        {
                            // Every related item must be a document; any other item type fails the
                            // cast.
                            InternalExecute(session, (IDocument)relatedItemResults.Current, configuration, args);

                            if (args.LastExecutionStatus == LastExecutionStatus.Successful)
                            {
                                run = true;
                            }
                        }
                    }
                    args.LastExecutionStatus = run ? LastExecutionStatus.Successful : LastExecutionStatus.Failed;
                }
            }
            // Always None; the result never breaks processing, only the status reports the
            // outcome.
            return result;
        }

        /// <summary>
        /// Using the provided information, the AutoFolderDocument action is executed.
        /// </summary>
        /// <param name="session">Session that tasks will be process with.</param>
        /// <param name="document">Document will be processed.</param>
        /// <param name="configuration">AutoFolderDocument configuration that's associated to the work item.</param>
        /// <param name="args">Execution arguments.</param>
        private void InternalExecute(ISession session, IDocument document, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, "args");

            // Stays Failed only if an exception is thrown below; the catch does not rethrow.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            // Assumes the session and document are the concrete core types; other implementations
            // fail the cast outside the try.
            FolderManager folderManager = FolderManager.GetFolderManager((Meldanix.Core.Session)session);

            try
            {
                // Create the folder and add the document to it
                long autoFoleerTypedId = configuration.AutoFolderTypeID;
                // A document not configured for the folder type is only traced, and the task still
                // reports Successful.
                if (folderManager.IsDocumentConfiguredToAutoFolder((Meldanix.Core.Document)document, autoFoleerTypedId))
                {
                    folderManager.WorkflowExplicitCreateFolderHierarchyForDocument((Meldanix.Core.Document)document, autoFoleerTypedId, true, true);
                }
                // If the configured auto folder type ID is 0 and the document wasn't auto-foldered because it wasn't configured for any folder types, log this too.
                else if (autoFoleerTypedId == 0)
                {
                    args.WorkflowTrace.Write($"Unable to auto-folder document [{document.ID}] of document type [{document.DocumentType.ID}] because it is not configured to auto-folder for any folder types.");
                }
                else
                {
                    args.WorkflowTrace.Write($"Unable to auto-folder document [{document.ID}] of document type [{document.DocumentType.ID}] because it is not configured to auto-folder for folder type [{autoFoleerTypedId}].");
                }
                args.LastExecutionStatus = LastExecutionStatus.Successful;
            }
            catch (Exception e)
            {
                // Swallows the failure so that, in the related-items loop, one failing document
                // does not stop the remaining ones.
                ErrorViewerWriter.Write(0, "Failed to create folder hierarchy: " + e.Message, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
    }
}
