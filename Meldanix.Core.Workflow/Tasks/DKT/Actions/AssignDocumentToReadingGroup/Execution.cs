/*
 * Assigns a workflow document to knowledge-transfer reading groups in one of three ways: through a
 * fixed reading group from the task configuration, by inheriting a previous revision's assignment,
 * or by suspending the task so the client can offer a reading group selection. When a related-item
 * query is configured, Execute walks the related items one at a time. If one of them suspends, the
 * open result set is stored on the suspended task, and Resume continues the same enumeration from
 * where it stopped. The result set is disposed only once no suspension holds it.
 */
using Meldanix.Common;
using Meldanix.Core.Collaboration.KnowledgeTransfer;
using Meldanix.Core.Healthcare;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Data;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using System;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.DKT.Actions.AssignDocumentToReadingGroup
{
    using Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup;

    /// <summary>
    /// Workflow action run against one work item. It keeps no per-run state beyond the injected
    /// utilities, so the related-item cursor travels inside the suspended task between Execute and
    /// Resume.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Converts work items to documents and runs the related-item queries.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        #region Constructors

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(taskExecutionUtils),
              paramValue: taskExecutionUtils);

            _taskExecutionUtils = taskExecutionUtils;
        }

        #endregion Constructors

        #region Methods

        public override ExecutionResult Execute(
          ISession sessionIn,
          IWorkItem item,
          IQueue queue,
          Configuration configuration,
          ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(sessionIn),
              paramValue: sessionIn);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(item),
              paramValue: item);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(configuration),
              paramValue: configuration);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(args),
              paramValue: args);

            var session = (Session)sessionIn;
            var primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            // When a related query returns no items, the loop never runs and None is returned.
            var result = ExecutionResult.None;

            if (configuration.RelatedConfiguration == null)
            {
                // Without a related query, the primary document is both the source of the revision
                // history and the item being assigned.
                result = InternalExecute(session, primaryDocument, primaryDocument, configuration, args);
            }
            else
            {
                var relatedQueryResults = (IRelatedWorkItemResults)null;
                // Status starts at Failure, so an exception from the query or from any assignment
                // leaves the run marked as failed.
                args.LastExecutionStatus = LastExecutionStatus.Failure;
                try
                {
                    relatedQueryResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, primaryDocument, true, args, configuration.RelatedConfiguration);
                    while (relatedQueryResults.MoveNext())
                    {
                        result = InternalExecute(session, primaryDocument, relatedQueryResults.Current, configuration, args);
                        // A suspension stops the loop and hands the still-open result set to the
                        // suspended task. Resume then picks up at its Current item, and the
                        // remaining items are processed after the user answers.
                        if (result.Type == ExecutionResultType.SuspendTask)
                        {
                            ((NewReadingGroupAssignmentSuspendedTask)result.SuspendedTask).RelatedItems = relatedQueryResults;
                            break;
                        }
                    }

                    // The overall status reflects only whether the query found any items and
                    // replaces what InternalExecute set for each item. For example, three items
                    // with one already assigned still give Success.
                    if (relatedQueryResults.HasWorkItems)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                    else
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Failure;
                    }
                }
                finally
                {
                    // The result set must stay open while a suspended task holds it. Otherwise it
                    // is disposed here, including when an exception leaves the loop.
                    if (result.Type != ExecutionResultType.SuspendTask && relatedQueryResults != null)
                    {
                        relatedQueryResults.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Called after the client answers a reading group selection. The suspended task carries
        /// the user's answer and, for related queries, the cursor left by Execute or by an earlier
        /// Resume.
        /// </summary>
        public override ExecutionResult Resume(
          ISession sessionIn,
          IWorkItem item,
          IQueue queue,
          Configuration configuration,
          ITaskExecutionArgs args,
          ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(
              paramName: nameof(sessionIn),
              paramValue: sessionIn);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(item),
              paramValue: item);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(configuration),
              paramValue: configuration);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(args),
              paramValue: args);

            Guard.VerifyArgumentNotNull(
              paramName: nameof(resumedTaskIn),
              paramValue: resumedTaskIn);

            Session session = (Session)sessionIn;
            var primaryDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            var result = ExecutionResult.None;
            var resumeTask = (NewReadingGroupAssignmentSuspendedTask)resumedTaskIn;

            // Current still points to the related item that caused the suspension, because the
            // loop broke out before moving again.
            var content = (configuration.RelatedConfiguration == null)
              ? primaryDocument 
              : (Document)resumeTask.RelatedItems.Current;

            // A completed answer gives None and Success; any other answer gives BreakAll and
            // Failure.
            result = InternalResume(session, content, resumeTask, args);
            if (configuration.RelatedConfiguration != null)
            {
                // Set to Success before the loop unless the selection was not completed, in which
                // case the remaining items are skipped and the status stays Failure.
                args.LastExecutionStatus = resumeTask.Result == SuspendedTaskResult.Completed ? LastExecutionStatus.Success : LastExecutionStatus.Failure;
                var relatedQueryResults = (IRelatedWorkItemResults)null;
                try
                {
                    relatedQueryResults = resumeTask.RelatedItems;
                    // The next related item is processed only after a completed selection.
                    // Otherwise the BreakAll from InternalResume stands, and the finally block
                    // disposes the cursor.
                    while (resumeTask.Result == SuspendedTaskResult.Completed && relatedQueryResults.MoveNext())
                    {
                        result = InternalExecute(session, primaryDocument, relatedQueryResults.Current, configuration, args);
                        if (result.Type == ExecutionResultType.SuspendTask)
                        {
                            ((NewReadingGroupAssignmentSuspendedTask)result.SuspendedTask).RelatedItems = relatedQueryResults;
                            break;
                        }
                    }
                }
                finally
                {
                    // As in Execute, a cursor handed on to a new suspended task is left open.
                    if (result.Type != ExecutionResultType.SuspendTask && relatedQueryResults != null)
                    {
                        relatedQueryResults.Dispose();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns one item for one pass. primaryDocument drives the revision-history check and the
        /// suspended task, while content supplies the ID and revision being assigned. Returns None,
        /// BreakAll for a null item, or a SuspendTask result.
        /// </summary>
        private ExecutionResult InternalExecute(Session session, Document primaryDocument, IWorkItem content, Configuration configuration, ITaskExecutionArgs args)
        {
            var result = ExecutionResult.None;
            // Failure is the default here; only a successful fixed-group add sets Success in this
            // method.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // A new collaboration module is initialized with the session on every call, so each
            // related item gets its own knowledge-transfer instance.
            var module = new Meldanix.Core.Collaboration.Module();
            module.Initialize(session);
            var dkt = module.GetKnowledgeTransfer();
            var document = (Document)content;
            // A null item stops the whole workflow with BreakAll instead of skipping just this
            // item.
            if (document == null)
            {
                return ExecutionResult.BreakAll;
            }

            // The revision assigned is the newest one of content, which can differ from the
            // primary document's when a related item is being processed.
            var latestRevisionID = document.MaximumRevisionID;
            var usingPreviousRevision = false;
            // Inheriting is considered only when the primary document's type is revisable and it
            // has more than one revision. The revision count is read while ViewDocument privilege
            // checks are overridden.
            if (configuration.UsePreviousRevision)
            {
                if (primaryDocument.DocumentType.Options.Revisable)
                {
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument))
                    {
                        if (primaryDocument.Revisions.Count > 1)
                        {
                            usingPreviousRevision = true;
                        }
                    }
                }
            }

            if (usingPreviousRevision)
            {
                // Both calls pass the primary document's ID together with content's latest
                // revision ID. If no previous revision is found, the code falls through to the
                // normal assignment below.
                if (dkt.DoesPreviousRevisionExist(primaryDocument.ID, latestRevisionID))
                {
                    dkt.InheritFromPreviousRevision(primaryDocument.ID, latestRevisionID);
                }
                else
                {
                    usingPreviousRevision = false;
                }
            }
            if (!usingPreviousRevision)
            {
                if (configuration.UseGroup)
                {
                    ////*** use the reading group configuration
                    var readingGroupID = configuration.ReadingGroupID;
                    var important = configuration.Important;
                    var approvers = new List<long>();
                    // Only positive approval group IDs are passed. For example, first 5 and second
                    // 0 give approvers [5], and both 0 give an empty array.
                    if (configuration.FirstApprovalGroupID > 0)
                    {
                        approvers.Add(configuration.FirstApprovalGroupID);
                    }
                    if (configuration.SecondApprovalGroupID > 0)
                    {
                        approvers.Add(configuration.SecondApprovalGroupID);
                    }
                    var readingGroup = dkt.GetReadingGroupByID(readingGroupID);
                    // A missing reading group is treated as a configuration error and throws
                    // instead of returning a result.
                    if (readingGroup == null)
                    {
                        throw new TaskTypeConfigurationException($"Reading group ID {readingGroupID} does not exist");
                    }

                    // check whether the document is already assigned to the reading group
                    if (!readingGroup.DoesDocumentExist(session, content.ID, latestRevisionID))
                    {
                        // A negative MustReadByDays means no deadline and stores the empty time.
                        // Otherwise the deadline is local now plus that many days, so 14 gives two
                        // weeks from the moment of execution.
                        DateTime mustReadByDate;
                        if (readingGroup.MustReadByDays < 0)
                        {
                            mustReadByDate = BelviZaEmptyTime.Value;
                        }
                        else
                        {
                            mustReadByDate = DateTime.Now.AddDays(readingGroup.MustReadByDays);
                        }

                        // The document is added as not auto-submitted and with no available date,
                        // and the Important setting is passed as the reference flag.
                        dkt.AddDocument(
                          docID: content.ID,
                          revID: latestRevisionID,
                          rgID: readingGroupID,
                          isAutoSubmit: false,
                          isReference: important,
                          availableDate: BelviZaEmptyTime.Value,
                          deadline: mustReadByDate,
                          approvalGroupIDs: approvers.ToArray());
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                    else
                    {
                        // An existing assignment is only traced, and the status stays Failure.
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Information, "Unable to add the document to a reading groups as the document is already assigned to it", Array.Empty<object>());
                    }
                }
                else
                {
                    //*** Show UI and prompt user to select one or more reading groups
                    if (GetReadingGroups(session, dkt).Count == 0)
                    {
                        // A selection is offered only if the current user administers at least one
                        // reading group.
                        args.LastExecutionStatus = LastExecutionStatus.Failure;
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Unable to add the document to reading group(s) as the user cannot access any Reading Groups", Array.Empty<object>());
                    }
                    else
                    if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ReadingGroupSelection))
                    {
                        // The suspended task records the primary document and, separately, the ID
                        // of the item to assign, which is a related item when a query is
                        // configured.
                        result = new ExecutionResult((new NewReadingGroupAssignmentSuspendedTask(primaryDocument)
                        {
                            DocumentIDToAssign = content.ID
                        }));
                    }
                    else
                    {
                        // Without client UI support the item is skipped with None and a trace
                        // entry, and the status stays Failure.
                        args.WorkflowTrace.Write("Unable to add the document to reading group(s) as this action requires UI which is not allowed in this context");
                        result = ExecutionResult.None;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Maps the client's answer onto the status. Completed gives None and Success; any other
        /// answer gives BreakAll and Failure, which stops the caller's related-item loop.
        /// </summary>
        private ExecutionResult InternalResume(Session session, IWorkItem document, NewReadingGroupAssignmentSuspendedTask resumeTask, ITaskExecutionArgs args)
        {
            var result = ExecutionResult.None;
            if (resumeTask.Result == SuspendedTaskResult.Completed)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                result = ExecutionResult.BreakAll;
                args.LastExecutionStatus = LastExecutionStatus.Failure;
            }
            return result;
        }
        /// <summary>
        /// Collects one reading group for each admin-user record found for the current user. The
        /// caller uses only the count, to decide whether a selection can be offered.
        /// </summary>
        private ReadingGroupList GetReadingGroups(Session session, KnowledgeTransfer dkt)
        {
            var readingGroups = new ReadingGroupList();
            foreach (AdminUser adminUser in dkt.AdminUsers.Find(session.User.ID))
            {
                var readingGroup = adminUser.GetReadingGroup(session);
                readingGroups.Add(readingGroup);
            }
            return readingGroups;
        }

        #endregion Methods
    }
}
