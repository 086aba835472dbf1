/*
 * Deletes the document behind a work item, or every document related to it when a related
 * configuration is set. Execute converts the item to IDocument and sets the status to Error. It
 * then calls InternalExecute once for the item, skipped when its keywords are read-only, or once
 * per related document. InternalExecute deletes with the Delete and IncludeInResults privilege
 * checks overridden, then sets Success. Only the single-item path can return
 * ExecutionResult.DocumentDeleted, and only when AbortProcessingAfterDelete is configured.
 */
using Meldanix.Core;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using System;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Tasks.Actions.DeleteDocument;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteDocument
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Private Members
        /// <summary>
        /// Supplies the read-only check, work item conversion and related-item queries.
        /// </summary>
        readonly ITaskExecutionUtils _taskExecutionUtils;
        readonly ILegacyWorkflow _legacyWorkflow;

        #endregion

        #region Constructors

        public Execution(ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(legacyWorkflow, "legacyWorkflow");

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
        }

        #endregion

        #region Execute

        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            // The conversion happens before the branch, but the converted document is used only in
            // the single-item path.
            var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            bool abortProcessingAfterDelete = false;

            // The abort flag is honoured only without a related configuration. With one, it stays
            // false and Execute returns None.
            if (configuration.RelatedConfiguration == null)
                abortProcessingAfterDelete = configuration.AbortProcessingAfterDelete;

            ExecutionResult executionResult = ExecutionResult.None;
            // Error stays in place when read-only keywords skip the delete.
            args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;

            if (configuration.RelatedConfiguration == null)
            {
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    executionResult = InternalExecute(session, document, abortProcessingAfterDelete, args);
                }
            }
            else
            {
                // Loop through each of the documents.
                using (IRelatedWorkItemResults relatedDocuments = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, false, args, configuration.RelatedConfiguration))
                {
                    while (relatedDocuments.MoveNext())
                    {
                        // A related item that is not a document throws and ends the loop.
                        // Documents already deleted before it stay deleted.
                        var doc = relatedDocuments.Current as IDocument;
                        if (doc == null)
                            throw new InvalidOperationException(string.Format("Work Item {0} is not a document", relatedDocuments.Current.IdentificationStringShort));

                        // The returned result is discarded here. With the abort flag false it
                        // would be None anyway.
                        InternalExecute(session, doc, abortProcessingAfterDelete, args);
                    }
                }
            }

            return executionResult;
        }

        private ExecutionResult InternalExecute(ISession session, IDocument document, bool abortProcessingAfterDelete, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(document, "document");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult executionResult = ExecutionResult.None;

            // Disposing the override right after Delete limits the relaxed checks to that one
            // call.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Delete | DocumentPrivilege.IncludeInResults))
            {
                document.Delete();
            }

            // This is reached only if Delete returns normally. A throw leaves the status at Error.
            args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Success;

            if (abortProcessingAfterDelete)
                executionResult = ExecutionResult.DocumentDeleted;

            return executionResult;
        }

        #endregion
    }
}
