/*
 * Sets the text encoding of a document's default rendition to a code page read from the task
 * configuration. The change applies either to the work item itself or, when RelatedConfiguration
 * is set, to each document returned by a related-items query. Execute checks its arguments,
 * resolves the work item as a document, and filters each target by file type. It then calls
 * InternalExecute, which assigns the encoding and saves. The execution status starts as Error and
 * becomes Success only through InternalExecute or the related-item count.
 */
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Actions.SetTextEncoding;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections.Immutable;
using System.Text;
using Meldanix.Core;
using Meldanix.Core.Applications;
using Meldanix.Core.Infrastructure;
using Base = Meldanix.Core.Workflow.Tasks.Configuration.Unicode.Actions.SetTextEncoding.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Unicode.Actions.SetTextEncoding
{
    /// <summary>
    /// Contains the logic for the Execution Step.
    /// </summary>
    internal class Execution : ExecutionBase<Base, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// The set of file types that this task is allowed to convert.
        /// </summary>
        private static readonly ImmutableHashSet<FileTypes> _fileTypeWhitelist = ImmutableHashSet.Create(FileTypes.UnstructuredFileType, FileTypes.UnityForm);

        /// <summary>
        /// Initializes a new instance of the Execution class.
        /// </summary>
        /// <param name="taskExecutionUtils">Utility object for optimizing Task Execution.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils), null);
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Base configuration, ITaskExecutionArgs args)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(item, nameof(item), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(configuration, nameof(configuration), null);
            Meldanix.Common.Guard.VerifyArgumentNotNull(args, nameof(args), null);

            Session session = (Session)sessionIn;

            ExecutionResult executionResult = ExecutionResult.None;

            // Set before any check so that every early return below leaves the status at Error.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            Document workItem = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            // A work item that does not resolve to a document ends the task with result None and
            // status Error, before any branch is chosen.
            if (workItem == null)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Work Item {0} is not a document", item);
                return executionResult;
            }

            if (configuration.RelatedConfiguration != null)
            {
                using (IRelatedWorkItemResults results = _taskExecutionUtils.WorkItems.GetRelatedItems(session, workItem, true, args, configuration.RelatedConfiguration))
                {
                    // Counts any returned item, including those skipped below as non-documents or
                    // unsupported file types, so a query returning only skipped items still ends
                    // with Success.
                    bool atLeastOneRelatedFound = false;
                    while (results.MoveNext())
                    {
                        atLeastOneRelatedFound = true;
                        Document relatedWorkItem = results.Current as Document;

                        if (relatedWorkItem == null)
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Related Work Item {0} is not a document", results.Current);
                            continue;
                        }

                        // Only the two whitelisted file types are changed; any other type is
                        // traced and skipped without stopping the loop over the remaining related
                        // items.
                        if (!_fileTypeWhitelist.Contains(relatedWorkItem.DefaultRenditionOfLatestRevision.FileType.FileTypeID))
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Related Document {0} with FileTypeID {1} is not a file type which supports textencoding", results.Current, relatedWorkItem.DefaultRenditionOfLatestRevision.FileTypeID);
                            continue;
                        }

                        long textEncoding;
                        // The code page is read from the same configuration entry again for each
                        // related document.
                        configuration.TaskConfiguration.TryGetValue("TextEncoding", out textEncoding);
                        InternalExecute(session, relatedWorkItem, textEncoding, args);
                    }
                    // Overwrites the Success that each InternalExecute call set; this branch
                    // always returns None, whatever InternalExecute returned.
                    args.LastExecutionStatus = atLeastOneRelatedFound ? LastExecutionStatus.Success : LastExecutionStatus.Error;
                }
            }
            else
            {
                if (!_fileTypeWhitelist.Contains(workItem.DefaultRenditionOfLatestRevision.FileType.FileTypeID))
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Error, "Document {0} with FileTypeID {1} is not a file type which supports textencoding", workItem.ID, workItem.DefaultRenditionOfLatestRevision.FileTypeID);
                    return executionResult;
                }

                long textEncoding;
                configuration.TaskConfiguration.TryGetValue("TextEncoding", out textEncoding);
                // Only in this branch is InternalExecute's result passed back to the caller.
                executionResult = InternalExecute(session, workItem, textEncoding, args);
            }
            return executionResult;
        }

        /// <summary>
        /// Narrows the long code page to int for Encoding.GetEncoding, assigns the resulting
        /// Encoding to the default rendition of the latest revision and persists it with Save; for
        /// example a configured value of 65001 gives the UTF-8 encoding. The returned result is
        /// always None.
        /// </summary>
        private ExecutionResult InternalExecute(Session session, Document document, long textencoding, ITaskExecutionArgs args)
        {
            args.LastExecutionStatus = LastExecutionStatus.Success;
            document.DefaultRenditionOfLatestRevision.TextEncoding = Encoding.GetEncoding((int)textencoding);
            document.Save();
            return ExecutionResult.None;
        }
    }
}
