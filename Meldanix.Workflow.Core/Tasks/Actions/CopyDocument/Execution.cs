/*
 * Copies the document behind a workflow work item into a new committed document. It then
 * optionally links source and copy through DocHandle keywords, writes the copy's ID to a property
 * bag, and adds the copy to workflow, in that order. Execute builds one DocumentStorageProperties
 * object from the source and the configuration and passes it to StorageHandler.CopyDocument. When
 * adding the copy to workflow yields a suspended task, Execute returns it inside a
 * SuspendedTaskContainer. Resume later resumes that container's inner tasks and re-wraps any new
 * suspension until none remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CopyDocument;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyDocument
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IWorkflowService _workflowService;
        /// <summary>
        /// Used only by Resume, to continue tasks held in a SuspendedTaskContainer.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IWorkflowService workflowService,
            ILegacyWorkflow legacyWorkflow)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            
            _taskExecutionUtils = taskExecutionUtils;
            _workflowService = workflowService;
            _legacyWorkflow = legacyWorkflow;
        }

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue); // queue may be null
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast throws InvalidCastException if the session passed in is not a Session.
            Session session = (Session)sessionIn;
            Document sourceDoc = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

            // Starts true, so when no document handle is filled the task ends Succeeded once the
            // later steps return without throwing.
            bool changeMade = true;

            KeywordTypeList keywordsToCopy =
                null; //passing a list of keyword types tells the document import to only copy those keywords.  If no list is passed in, default Document Type keywords are used.
            // When only selected keywords are copied, the configured type IDs are resolved against
            // the session's data source; otherwise the list stays null.
            if (!configuration.CopyAllKeywords)
            {
                keywordsToCopy = new KeywordTypeList(
                    _taskExecutionUtils.Keywords
                                       .GetKeywordTypesForIDs(session.DataSourceName,
                                           configuration.SelectedKeywordTypeIDs)
                                       .Cast<KeywordType>());
            }

            ExecutionResult executionResult = ExecutionResult.None;
            // Set to Failed up front, so an exception below, or an early return with a suspended
            // task, leaves the status Failed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            DocumentStorageProperties dsProps = new DocumentStorageProperties();

            dsProps.SystemProperties.FileType = sourceDoc.DefaultRenditionOfLatestRevision.FileType;
            dsProps.StorageOptions = StorageOptions.DefaultOfficialDocument; //creates document as a revision
            dsProps.DocumentProperties.CopyNotes = configuration.CopyNotes;
            dsProps.BatchProperties.BatchID = sourceDoc.BatchID;
            // Filled below with every page: for a rendition of 5 pages, AddRange(0, 4) selects
            // pages 0 through 4.
            dsProps.PageLayoutProperties.PageRange = new PageRangeSet();
            IDocument importedDoc;

            // The page count is read with document type Add and Modify checks overridden, and the
            // override is released when the block ends.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                   { DocumentPrivilege.Add, DocumentPrivilege.Modify }))
            {
                dsProps.PageLayoutProperties.PageRange.AddRange(
                    0,
                    sourceDoc.DefaultRenditionOfLatestRevision.Pages.Count - 1);
            }

            dsProps.DocumentProperties.CommitDocument = true; //commits document to Enterprise

            // InheritAll copies every keyword; Selected limits inheritance to keywordsToCopy,
            // which is non-null only in this branch.
            if (configuration.CopyAllKeywords)
            {
                dsProps.KeywordProperties.KeywordInheritStyle =
                    DocumentStorageProperties.KeywordInheritStyle
                                             .InheritAll;
            }
            else
            {
                dsProps.KeywordProperties.KeywordInheritStyle = DocumentStorageProperties.KeywordInheritStyle
                                                                    .Selected;
                dsProps.KeywordProperties.KeywordTypes = keywordsToCopy;
            }

            // This is dangerous. It is bypassing a lot of privilege checks.
            // However there is nothing here that allows the user to get access to things does not already have access to,
            // and we still need to exclude lifecycle based security.
            // Once we are able to grant the users executing these tasks the right privileges to pass the checks, we can remove the overrides.
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.AddDocument
                                                                  | ClientPrivilege.Modify))
            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Create
                                                                    | NoteTypePrivilege.Modify
                                                                    | NoteTypePrivilege.NotifyGroupMembers))
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                   { DocumentPrivilege.Add, DocumentPrivilege.Modify }))
            {
                // The overrides apply only to this call and are disposed as their using blocks
                // end.
                importedDoc = StorageHandler.CopyDocument(session, sourceDoc, dsProps);
            }

            // Linking needs both the setting and the system DocHandle keyword type on the source's
            // document type.
            if (configuration.FillDocumentHandle &&
                sourceDoc.DocumentType.KeywordTypes.Find(Convert.ToInt64(SystemKeywordTypes.DocHandle)) != null)
            {
                // The copy receives the source item's ID as its DocHandle value and is stored
                // hidden in workflow storage; changeMade now reflects only this add.
                changeMade = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session,
                    args.WorkflowTrace,
                    (IWorkItemWithKeywords)importedDoc,
                    Convert.ToInt64(SystemKeywordTypes.DocHandle),
                    Convert.ToDecimal(item.ID));
                WorkflowServerUtils.StoreDocument(session, (IWorkItem)importedDoc, StorageType.Workflow,
                    StorageOptions.DefaultHidden);


                // The reverse link, which puts the copy's ID on the source item, is skipped when
                // the item's keywords are read-only. Its result is OR-ed in, so either add making
                // a change counts as success.
                if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
                {
                    changeMade |= _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session,
                        args.WorkflowTrace,
                        _taskExecutionUtils
                            .WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item),
                        Convert.ToInt64(SystemKeywordTypes.DocHandle),
                        Convert.ToDecimal(importedDoc.ID));
                    WorkflowServerUtils.StoreDocument(session, item, StorageType.Workflow,
                        StorageOptions.DefaultHidden);
                }
            }

            if (configuration.CopyDocumentHandleToProperty)
            {
                // The bag is chosen by the configured bag type for the source item, and the copy's
                // ID goes under the configured property name.
                IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                    sessionIn, configuration.PropertyBagType, item, args);
                propertyBag.Set(configuration.DocumentHandlePropertyName, importedDoc.ID);
            }

            if (configuration.AddToWorkflow)
            {
                // A suspended task is wrapped and returned at once, skipping the status update
                // below, so LastExecutionStatus stays Failed until Resume sets it.
                ISuspendedTask suspendedTask = _workflowService.AddWorkItemToLifeCycles(
                    (ISession)session, (IWorkItem)importedDoc, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag);
                if (suspendedTask != null)
                {
                    return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                }
            }

            // Without a suspension the result is ExecutionResult.None and the status follows
            // changeMade.
            args.LastExecutionStatus = changeMade ? LastExecutionStatus.Succeeded : LastExecutionStatus.Failed;

            return executionResult;
        }

        /// <summary>
        /// resumedTask must be a SuspendedTaskContainer, as Execute creates; any other type fails
        /// the cast below.
        /// </summary>
        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue); // queue may be null
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            ExecutionResult executionResult = ExecutionResult.None;

            // We need to resume any nested suspended tasks we created in our own container
            // But we won't allow the outer resume, do to checks it does on the type of the suspended task given.
            ISuspendedTask innerTask = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);
            // A non-null inner task means nested work suspended again, so it is re-wrapped and the
            // next resume comes back here. Null means every nested task finished.
            if (innerTask != null)
            {
                executionResult = new ExecutionResult(new SuspendedTaskContainer(innerTask));
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            }

            return executionResult;
        }
    }
}
