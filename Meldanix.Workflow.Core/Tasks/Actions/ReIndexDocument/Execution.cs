/*
 * Runs a workflow re-index action on a document work item in two phases. Execute decides whether
 * the client can show a re-index prompt. If it can, Execute returns a ReindexDocumentSuspendedTask
 * carrying configuration flags, document type defaults, a security clearance and an override
 * token; otherwise it only records a faulted status and possibly a trace message. Resume receives
 * the task back, validates restricted keyword data when a GUID is present, and passes the chosen
 * revision status to ReindexImpl, which dispatches to one of four storage paths. The rendition and
 * append paths purge the working document after storing onto a parent, while the separate-document
 * path reindexes in place and can remove the document from workflow or re-add it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.PlatformRuntimeServicesExtensions;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;
using Meldanix.PlatformRuntimeServices;
using Meldanix.StateStore.Abstractions;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReIndexDocument;

namespace Meldanix.Workflow.Core.Tasks.Actions.ReIndexDocument
{
    /// <summary>
    /// Execution logic for the <see cref="TaskConfiguration"/> and <see cref="IWorkItem"/> overloads of the action.
    /// </summary>
    /// <remarks>This action has been extended to support client-side hooks. This is accomplished by integrating
    /// with the execution arguments.</remarks>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Provides legacy workflow functionality.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;

        /// <summary>
        /// Provides workflow utilities which this instance is constructed from.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Provides workflow services which this instance is constructed from.
        /// </summary>
        private readonly IWorkflowService _workflowService;

        /// <summary>
        /// Initializes a new instance of <see cref="Execution"/>.
        /// </summary>
        /// <param name="taskExecutionUtils">Workflow utilities to use.</param>
        /// <param name="workflowService">Workflow service to use.</param>
        /// <param name="legacyWorkflow">Legacy workflow methods available to the task.</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IWorkflowService workflowService,
            ILegacyWorkflow legacyWorkflow)
        {
            // All three dependencies are checked before any field is assigned, so a null argument
            // throws from the constructor and every method can treat the fields as non-null.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));

            // These fields are assigned only here; _legacyWorkflow is read solely when resuming a
            // SuspendedTaskContainer, and _workflowService only by the separate-document save
            // path.
            _taskExecutionUtils = taskExecutionUtils;
            _workflowService = workflowService;
            _legacyWorkflow = legacyWorkflow;
        }

        /// <inheritdoc />
        /// <exception cref="TaskTypeConfigurationException">
        /// If <see cref="TaskConfiguration.DefaultDocumentTypeGroupID"/> is configured and
        /// <see cref="TaskConfiguration.DefaultDocumentTypeID"/> is not configured.
        /// </exception>
        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // The queue is never read by this action, so it is intentionally not checked and may
            // be null.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast needs the concrete Session type; any other ISession implementation throws
            // InvalidCastException here, before any work is done.
            Session session = (Session)sessionIn;

            Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

            ExecutionResult result = ExecutionResult.None;

            // The status starts as Faulted and switches to Succeeded only once the suspended task
            // is fully built, so an exception while building it, such as the configuration
            // exception below, leaves Faulted in place.
            args.LastExecutionStatus = LastExecutionStatus.Faulted;

            // Read-only keywords block the prompt entirely, and this flag is tested before the
            // e-form flag when the fault branch picks its case.
            bool areKeywordsReadOnly = _taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args);
            bool updateFromReadOnlySource = false;

            // Read and Transform checks are overridden only while the latest revision's default
            // rendition is read, so the e-form test does not depend on the user's own document
            // type rights.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                       { DocumentPrivilege.Read, DocumentPrivilege.Transform }))
            {
                var rendition = document.DefaultRenditionOfLatestRevision;

                // Only the first page's image type is inspected; a rendition with no pages skips
                // the test and counts as not read-only.
                if (rendition.Pages.Count > 0 &&
                    rendition.Pages[0].ImageType.IsFlagSet(ImageType.EFormReadOnly))
                {
                    updateFromReadOnlySource = true;
                }
            }

            // All three conditions must hold to suspend: not a read-only e-form, keywords not
            // read-only, and a client that declared support for the ReindexDocument suspended task
            // type. Failing any one falls to the fault branch below.
            if (!updateFromReadOnlySource && !areKeywordsReadOnly &&
                args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ReindexDocument))
            {
                // The configuration flags are copied onto the task so they travel to the client
                // with it; Resume reads back only the result, revision status, comment, keyword
                // records, keyword GUID, document type, document date and parent document ID.
                ReindexDocumentSuspendedTask reindexSuspendedTask = new ReindexDocumentSuspendedTask(item);
                reindexSuspendedTask.ClearKeywords = configuration.ClearKeywords;
                reindexSuspendedTask.ReplaceKeywords = configuration.ReplaceKeywords;
                reindexSuspendedTask.AutoIndex = configuration.AutoIndex;
                reindexSuspendedTask.ResolveDocumentType = configuration.ResolveDocumentType;
                reindexSuspendedTask.UseActiveKeywords = configuration.UseActiveKeywords;
                reindexSuspendedTask.DisplayKeywordsReadOnly = configuration.DisplayKeywordsReadOnly;
                reindexSuspendedTask.DisplayDocumentTypeReadOnly = configuration.DisplayDocumentTypeReadOnly;
                reindexSuspendedTask.DoNotExpandAutofill = configuration.DoNotExpandAutofill;
                reindexSuspendedTask.EnableReverseKeysetLookup = configuration.EnableReverseKeysetLookup;
                reindexSuspendedTask.DoNotChangeDocumentType = configuration.DoNotChangeDocumentType;

                // The clearance is built for this session and document, converted to an unmanaged
                // and then serializable form, and exposed as a sequence to fit the
                // SecurityClearances property.
                reindexSuspendedTask.SecurityClearances = WorkflowSecurityClearance.For(session, document, false)
                    .CreateUnmanagedClearance().AsSerializable().AsEnumerable();

                // Autofill prompt suppression comes from data-source-wide system properties rather
                // than from the task configuration, so every re-index on that data source gets the
                // same value.
                SystemProperties systemProperties = SystemProperties.GetSystemProperties(session.DataSourceName);
                reindexSuspendedTask.SuppressPromptForAutofillInWFReIndex =
                    systemProperties.SuppressPromptForAutofillInWFReIndex;

                // The pattern "is > 0" is false for null, zero and negative values, so only a
                // positive group ID triggers the pairing rule; for example, group 12 with no type
                // ID throws, while group -1 with no type ID passes.
                if (configuration.DefaultDocumentTypeGroupID is > 0)
                {
                    // If a group is specified then a document type ID is required.

                    if (configuration.DefaultDocumentTypeID == null)
                    {
                        // This throw happens after LastExecutionStatus was set to Faulted and
                        // before any result is built, so the action ends with Faulted and this
                        // configuration error.
                        throw new TaskTypeConfigurationException(
                            "If the default document type group is configured, " +
                            "the default document type ID must also be configured.");
                    }
                }

                // Apply defaults only if actually showing the document type selection controls.
                if (!configuration.DisplayDocumentTypeReadOnly)
                {
                    // This block runs only when the type controls are editable; with
                    // DisplayDocumentTypeReadOnly set, neither default is copied onto the task.
                    if (configuration.DefaultDocumentTypeGroupID != null)
                    {
                        // Only apply a non-negative default if it still exists.
                        if (configuration.DefaultDocumentTypeGroupID < 0 ||
                            DocumentTypeGroup.GetDocumentTypeGroups(session).Find(
                                (long)configuration.DefaultDocumentTypeGroupID) != null)
                        {
                            // A negative group ID is copied without any lookup, while zero or a
                            // positive ID is copied only if the session's document type groups
                            // still contain it; for example, -3 is applied as is, and 8 is dropped
                            // if group 8 no longer exists.
                            reindexSuspendedTask.DefaultDocumentTypeGroupID =
                                (long)configuration.DefaultDocumentTypeGroupID;
                        }
                    }

                    // The type default is looked up among the session's document types on its own,
                    // without reference to the group, so a stale type ID is left off the task
                    // instead of failing.
                    if (configuration.DefaultDocumentTypeID != null)
                    {
                        // Only apply the default if it still exists.
                        if (DocumentType.GetDocumentTypes(session).Find((long)configuration.DefaultDocumentTypeID) !=
                            null)
                        {
                            reindexSuspendedTask.DefaultDocumentTypeID = (long)configuration.DefaultDocumentTypeID;
                        }
                    }
                }

                // The override token is issued for the current user and data source and grants
                // View and Index document privileges plus the CheckoutDocumentsByQuery collection
                // override; the client receives it with the task.
                reindexSuspendedTask.SecurityToken = CoreAccessTokenManager.CreateSecurityOverrideToken(
                    session.User.ID,
                    session.DataSourceName,
                    new SecurityOverrideContextData()
                    {
                        CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.CheckoutDocumentsByQuery,
                        DocumentPrivileges = DocumentPrivilege.View | DocumentPrivilege.Index
                    },
                    90);

                // This suspended task is the only result other than None that Execute can return.
                result = new ExecutionResult(reindexSuspendedTask);

                // Succeeded is reached only after every step above has completed without throwing.
                args.LastExecutionStatus = LastExecutionStatus.Succeeded;
            }
            else
            {
                // All three cases leave the status Faulted and return None. Only the e-form and
                // no-UI cases write a trace message, and read-only keywords are tested first, so a
                // read-only e-form with read-only keywords writes no message.
                if (areKeywordsReadOnly)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Faulted;
                }
                else if (updateFromReadOnlySource)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Faulted;
                    args.WorkflowTrace.Write("Cannot re-index a read-only e-form");
                }
                else
                {
                    // This case is reached when the client did not declare support for the
                    // ReindexDocument suspended task type.
                    args.LastExecutionStatus = LastExecutionStatus.Faulted;
                    args.WorkflowTrace
                        .Write(
                            "Unable to re-index document as this action requires UI which is not allowed in this context");
                }
            }

            return result;
        }

        /// <inheritdoc />
        /// <exception cref="InvalidOperationException">
        /// If re-index failed from a potentially lost session or an unauthorized attempt to modify or create
        /// a hidden and/or read-only keyword.
        /// </exception>
        public override ExecutionResult Resume(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            // As in Execute, the queue is not read and may be null.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            // Resume needs the same concrete Session type as Execute; any other implementation
            // throws InvalidCastException.
            Session session = (Session)sessionIn;

            // The working document is the source whose type, content and pages the save helpers
            // reindex, copy or purge.
            Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

            ExecutionResult result = ExecutionResult.None;

            // Containers are created at two places in this class: below, when wrapping a resumed
            // child task, and in ReindexSaveAsSeparateDocument, when re-adding the document to
            // workflow produced a suspended task.
            if (resumedTask is SuspendedTaskContainer)
            {
                // Resuming the container with the legacy workflow gives the next child task. A
                // non-null child is wrapped again, so the next resume returns through this branch;
                // null leaves the result None. LastExecutionStatus is not changed on this path.
                ISuspendedTask childTask = (resumedTask as SuspendedTaskContainer).Resume(_legacyWorkflow);
                if (childTask != null)
                {
                    result = new ExecutionResult(new SuspendedTaskContainer(childTask));
                }
            }
            else
            {
                // Any resumed task that is not a container must be the
                // ReindexDocumentSuspendedTask built by Execute; any other type throws
                // InvalidCastException.
                ReindexDocumentSuspendedTask reindexSuspendedTask = (ReindexDocumentSuspendedTask)resumedTask;

                // Attempt to continue processing.
                // Note: that EFormReadOnlyFlag check has been performed in Execute() method
                if (reindexSuspendedTask.Result == SuspendedTaskResult.Succeeded)
                {
                    // Only a Succeeded result goes on to saving; every other result is handled as
                    // a cancel in the else branch.
                    ReindexRevisionStatus revStatus = reindexSuspendedTask.RevisionStatus;
                    string revComment = reindexSuspendedTask.RevisionComment;

                    KeywordRecordList krList;

                    // Null keyword records become an empty list, so validation and the save
                    // helpers always receive the non-null list their guards require.
                    if (reindexSuspendedTask.KeywordRecords != null)
                    {
                        // Any element that is not a KeywordRecord makes Cast throw
                        // InvalidCastException once the sequence is enumerated.
                        krList = new KeywordRecordList(reindexSuspendedTask.KeywordRecords.Cast<KeywordRecord>());
                    }
                    else
                    {
                        krList = new KeywordRecordList();
                    }

                    // Restricted keyword validation runs only when the client returned a keyword
                    // GUID; a null, empty or whitespace GUID skips it.
                    if (!string.IsNullOrWhiteSpace(reindexSuspendedTask.KeywordGUID))
                    {
                        // The state store comes from platform runtime services scoped to this
                        // session's auth context and is handed to the cache used for validation.
                        IStateStore stateStore = PlatformRuntimeServicesFactory.Instance
                            .GetServices(session.AsAuthContext()).StateStore;
                        HashedKeywordDataCache hkdCache = new HashedKeywordDataCache(session, stateStore);

                        // The type used here is the one chosen on the client, not the document's
                        // current type, so the records are checked against the target type.
                        DocumentType docType =
                            DocumentType.FromID(session.DataSourceName, reindexSuspendedTask.DocumentTypeID);

                        // Validation takes the GUID, target type, submitted records and work item
                        // ID. A false result writes a warning trace and throws, so nothing is
                        // saved and the Succeeded status below is never set.
                        if (!hkdCache.ValidateRestrictedKeywordData(reindexSuspendedTask.KeywordGUID, docType, krList,
                                item.ID))
                        {
                            args.WorkflowTrace.Write(
                                WorkflowTraceLevel.Warning,
                                "Error in re-index. Either a session was lost, or an unauthorized attempt to " +
                                "modify or create a hidden and/or read-only keyword has been made ");
                            throw new InvalidOperationException(
                                "Re-index failed. Possibly the session was lost, or there was an unauthorized " +
                                "attempt to modify or create a hidden and/or read-only keyword.");
                        }
                    }

                    // For the Rich client, the ReadIndexes check is overridden around the whole
                    // save; other platforms run the same save under the session's own privileges.
                    if (args.ClientPlatform == ClientPlatforms.Rich)
                    {
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadIndexes))
                        {
                            result = ReindexImpl(session, reindexSuspendedTask, document, configuration, args, result,
                                revStatus, revComment, krList);
                        }
                    }
                    else
                    {
                        result = ReindexImpl(session, reindexSuspendedTask, document, configuration, args, result,
                            revStatus, revComment, krList);
                    }

                    // Succeeded is set only after ReindexImpl returns; an exception from any save
                    // path propagates past this line.
                    args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                }
                else
                {
                    // Workflow was cancelled.
                    args.LastExecutionStatus = LastExecutionStatus.Faulted;

                    // With BreakProcessingOnCancel, a cancel returns BreakAll; otherwise the
                    // result stays None.
                    if (configuration.BreakProcessingOnCancel)
                    {
                        result = ExecutionResult.BreakAll;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reindexes the document.
        /// </summary>
        private ExecutionResult ReindexImpl(
            Session session,
            ReindexDocumentSuspendedTask resumedTask,
            Document document,
            TaskConfiguration config,
            ITaskExecutionArgs args,
            ExecutionResult result,
            ReindexRevisionStatus revStatus,
            string revComment,
            KeywordRecordList keywordRecordList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(result, nameof(result));
            // The comment may be empty but not null. The separate-document path skips an empty
            // comment, while the other paths store it as given.
            Guard.VerifyArgumentNotNull(revComment, nameof(revComment));
            Guard.VerifyArgumentNotNull(keywordRecordList, nameof(keywordRecordList));

            // The current type is captured before any save, so the audit entry can record the type
            // the document had before re-indexing.
            DocumentType currDocType = document.DocumentType;

            // Save onto a separate new document.
            if (revStatus == ReindexRevisionStatus.AsNewDocument)
            {
                // The new-document path uses the type and date chosen on the client; it never
                // loads a parent document and never writes the audit entry below.
                long docTypeID = resumedTask.DocumentTypeID;
                DateTime? docDate = resumedTask.DocumentDate;
                result = ReindexSaveAsSeparateDocument(session, document, docTypeID, keywordRecordList, docDate,
                    revComment, args, config);
            }
            else if (revStatus == ReindexRevisionStatus.AsNewRevision ||
                     revStatus == ReindexRevisionStatus.AsRenditionOfExistingRevision ||
                     revStatus == ReindexRevisionStatus.AsRevisionOfExistingRevision)
            {
                // The three remaining statuses all target the parent document whose ID the client
                // returned.
                long docID = resumedTask.ParentDocumentID;

                // Save as new revision of existing document
                if (revStatus == ReindexRevisionStatus.AsNewRevision)
                {
                    result = ReindexSaveAsRevision(session, document, docID, revComment, keywordRecordList);
                }
                // Save as rendition of existing document
                else if (revStatus == ReindexRevisionStatus.AsRenditionOfExistingRevision)
                {
                    result = ReindexSaveAsRendition(session, document, docID, revComment);
                }
                // Save as a new revision of existing document only if it is a revision of the latest revision
                else
                {
                    // This branch handles AsRevisionOfExistingRevision. It returns None without
                    // storing when either document's first page is not an image.
                    result = ReindexAppendToRevision(session, document, docID, revComment, keywordRecordList);
                }

                // The parent is loaded after the save has run, with query security overridden, and
                // is used only for the audit entry.
                Document parentDoc = null;

                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    parentDoc = Document.FromID(session, docID);
                }

                // A null parent skips the audit entry; the save result is still returned.
                if (parentDoc != null)
                {
                    // The DocModReindexed entry pairs the pre-save type with the parent document,
                    // and it is written whenever the parent resolves, whichever of the three
                    // parent paths ran.
                    var log = AuditEntry.NewEntry<LogTransactionItem.DocModReindexed>(session);
                    log.PreviousDocumentType = currDocType;
                    log.Document = parentDoc;
                    log.Save();
                }
            }

            // Any other revision status leaves the incoming result unchanged, and from Resume that
            // result is None.
            return result;
        }

        /// <summary>
        /// Reindexes the document, saving as a new document.
        /// </summary>
        private ExecutionResult ReindexSaveAsSeparateDocument(
            Session session,
            Document document,
            long docTypeID,
            KeywordRecordList keywords,
            DateTime? docDate,
            string comment,
            ITaskExecutionArgs args,
            TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            // A zero type ID is rejected before any storage work; a nonzero ID is then looked up
            // in the data source's document types.
            Guard.VerifyArgumentNotZero(docTypeID, nameof(docTypeID));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));
            // The date may be null, in which case the document date is left unset on the storage
            // properties.
            Guard.DoNotVerify(docDate);
            Guard.VerifyArgumentNotNull(comment, nameof(comment));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            ExecutionResult result = ExecutionResult.None;
            StorageProvider storage = new StorageProvider(session);

            var storageProperties = new DocumentStorageProperties();
            // The storage properties carry the working document itself, so this path reindexes
            // that document under the chosen type instead of copying its pages to another
            // document.
            storageProperties.DocumentProperties.Document = document;
            storageProperties.DocumentProperties.DocumentType =
                DocumentType.GetDocumentTypes(session.DataSourceName).Find(docTypeID);
            if (docDate != null)
            {
                storageProperties.SystemProperties.DocumentDate = docDate;
            }

            // An empty comment leaves the comment property unset instead of writing an empty
            // string.
            if (comment.Length > 0)
            {
                storageProperties.DocumentProperties.Comment = comment;
            }

            // The ReindexDocument flag is OR-ed in, so any storage options already present are
            // kept.
            storageProperties.StorageOptions |= StorageOptions.ReindexDocument;
            storageProperties.KeywordProperties.HiddenKeywordsAreExplicit = true;
            storageProperties.KeywordProperties.KeywordRecords = keywords;

            // Only the Index check is overridden, and only for the storage call.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Index))
            {
                storage.ReindexDocument(storageProperties);
            }

            // The document and its keywords are refreshed after storage, before the knowledge
            // transfer and the workflow calls below use the document.
            document.Refresh();
            document.RefreshKeywords();

            // The knowledge transfer is recorded with the type ID chosen on the client, not the
            // type the document had before.
            _taskExecutionUtils.WorkItems.AddToDocumentKnowledgeTransfer(session, document, docTypeID);

            bool terminatedCurrentDocument = false;

            // Removal keeps user assignments and persisted properties and is not flagged as a
            // purge; it marks the current document as terminated for the result choice below.
            if (config.RemoveDocumentFromWorkflow)
            {
                _workflowService.RemoveFromWorkflow(
                    session,
                    document,
                    removeUserAssignments: false,
                    removePersistProps: false,
                    itemPurged: false);
                terminatedCurrentDocument = true;
            }

            // Traced outcomes: remove on, re-insert on and a task returned gives a container;
            // remove on, re-insert on and no task gives BreakCurrentDocument; remove off,
            // re-insert on and no task gives None; remove on without re-insert gives
            // BreakCurrentDocument; neither option gives None.
            if (config.ReInsertDocumentIntoWorkflow)
            {
                ISuspendedTask suspendedTask = _workflowService.AddWorkItemToLifeCycles(
                    session,
                    document,
                    args.AllowedSuspendedTaskTypes,
                    args.ScopedPropertyBag);

                // A task returned from re-adding to life cycles takes precedence over the break,
                // so the container is returned even though the document was removed first.
                if (suspendedTask != null)
                {
                    result = new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                }
                else if (terminatedCurrentDocument)
                {
                    result = ExecutionResult.BreakCurrentDocument;
                }
            }
            else if (terminatedCurrentDocument)
            {
                result = ExecutionResult.BreakCurrentDocument;
            }

            return result;
        }

        /// <summary>
        /// Reindexes the document, saving as a new revision of the specified document.
        /// </summary>
        private ExecutionResult ReindexSaveAsRevision(
            Session session,
            Document document,
            long docID,
            string comment,
            KeywordRecordList krList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotZero(docID, nameof(docID));
            Guard.VerifyArgumentNotNull(comment, nameof(comment));
            Guard.VerifyArgumentNotNull(krList, nameof(krList));

            Rendition rendition;
            Document parentDocument;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                       { DocumentPrivilege.Read, DocumentPrivilege.Transform }))
            {
                // The working document's latest default rendition is read under a Read and
                // Transform override and becomes the new revision of the parent.
                rendition = document.DefaultRenditionOfLatestRevision;
            }
            
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // The parent is loaded with query security overridden, so it resolves
                // independently of the user's own query rights.
                parentDocument = Document.FromID(session, docID);
            }
            
            // commitDocument mirrors the parent's IsCommitted value. Unlike the rendition and
            // append paths, this path does not purge the working document.
            StorageHandler.StoreRenditionAsNewRevisionOfExistingDocument(
                session,
                rendition,
                parentDocument,
                records: krList,
                comment: comment,
                commitDocument: parentDocument.IsCommitted);
            
            // indicate that we should kick this document out of the current search and execute 
            // the next document in the search.
            return ExecutionResult.BreakCurrentDocument;
        }

        /// <summary>
        /// Reindexes the document, saving as a rendition of the specified document.
        /// </summary>
        private ExecutionResult ReindexSaveAsRendition(Session session, Document document, long docID, string comment)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotZero(docID, nameof(docID));
            Guard.VerifyArgumentNotNull(comment, nameof(comment));

            ExecutionResult result = ExecutionResult.None;

            // The page data list is disposed at the end of this block, after both the store and
            // the purge, so the pages stay available to StoreRendition.
            using (PageDataList pages = ObtainDocumentPageData(session, document))
            {
                DocumentStorageProperties storageProperties = new DocumentStorageProperties();

                // The new rendition reuses the file type of the working document's first page, so
                // the working document needs at least one page.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                           { DocumentPrivilege.Read, DocumentPrivilege.Transform }))
                {
                    // For now use the same type it currently has.
                    storageProperties.SystemProperties.FileType = document.DefaultRenditionOfLatestRevision.Pages[0].FileType;
                }

                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // The target is the parent, loaded with query security overridden; the
                    // rendition is committed and carries the comment even when it is empty.
                    storageProperties.DocumentProperties.Document = Document.FromID(session, docID);
                }

                storageProperties.DocumentProperties.CommitDocument = true;
                storageProperties.DocumentProperties.Comment = comment;

                StorageProvider storage = new StorageProvider(session);

                // Storing the rendition needs only a Create override.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Create))
                {
                    storage.StoreRendition(pages, storageProperties);
                }

                // The working document is purged after its pages were stored on the parent, so its
                // content remains only as the parent's new rendition.
                PurgeDocument(session, storage, document);
            }

            // indicate that we should kick this document out of the current search and execute 
            // the next document in the search.
            result = ExecutionResult.BreakCurrentDocument;
            // Every path that completes returns BreakCurrentDocument, which ends processing of the
            // purged working document.
            return result;
        }

        /// <summary>
        /// Reindexes the document, saving as a new revision of the specified document.
        /// </summary>
        private ExecutionResult ReindexAppendToRevision(
            Session session,
            Document document,
            long docID,
            string comment,
            KeywordRecordList krList)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotZero(docID, nameof(docID));
            Guard.VerifyArgumentNotNull(comment, nameof(comment));
            Guard.VerifyArgumentNotNull(krList, nameof(krList));

            ExecutionResult result = ExecutionResult.None;

            Document parentDoc = null;

            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                // The parent is loaded with query security overridden before the image test, which
                // inspects both documents.
                parentDoc = Document.FromID(session, docID);
            }

            // Make sure the docs are images.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                       { DocumentPrivilege.Read, DocumentPrivilege.Transform }))
            {
                // Both first pages must have the Image display type; otherwise nothing is stored,
                // the working document is kept, and None is returned.
                if ((document.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.Image) &&
                    (parentDoc.DefaultRenditionOfLatestRevision.Pages[0].DisplayTypeID == DisplayType.Image))
                {
                    DocumentStorageProperties storageProperties = new DocumentStorageProperties();
                    // The file type comes from the working document's first page, as in the
                    // rendition path.
                    storageProperties.SystemProperties.FileType =
                        document.DefaultRenditionOfLatestRevision.Pages[0].FileType;
                    storageProperties.DocumentProperties.Document = parentDoc;
                    storageProperties.DocumentProperties.CommitDocument = true;
                    storageProperties.DocumentProperties.Comment = comment;
                    storageProperties.KeywordProperties.KeywordRecords = krList;
                    // These properties target the parent and are passed unchanged to
                    // SaveAsOrAppendRevision, which supplies the working document's pages.
                    storageProperties.DocumentProperties.CopyParentPages = true;

                    // The save runs inside the Read and Transform override scope, so its nested
                    // AddRevision override and the purge both execute while that scope is active.
                    result = SaveAsOrAppendRevision(session, document, storageProperties);
                }
            }

            return result;
        }

        /// <summary>
        /// Saves the document as a new revision, or appends a new revision to the
        /// the specified document.
        /// </summary>
        private ExecutionResult SaveAsOrAppendRevision(
            Session session,
            Document document,
            DocumentStorageProperties props)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(props, nameof(props));

            ExecutionResult result = ExecutionResult.None;

            // The pages are held until after the purge, and the list is disposed when this block
            // ends.
            using (PageDataList pages = ObtainDocumentPageData(session, document))
            {
                StorageProvider storage = new StorageProvider(session);

                // Only AddRevision is overridden for the store; the purge afterwards applies its
                // own client privilege overrides.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(
                           new List<DocumentPrivilege>() { DocumentPrivilege.AddRevision }))
                {
                    storage.StoreRevision(pages, props);
                }

                // The purge follows a successful store; if StoreRevision throws, the working
                // document is not purged and the exception propagates.
                PurgeDocument(session, storage, document);
            }

            // indicate that we should kick this document out of the current search and execute 
            // the next document in the search.
            result = ExecutionResult.BreakCurrentDocument;

            // Every completed store returns BreakCurrentDocument.
            return result;
        }

        /// <summary>
        /// Obtains the page data and other required values for a document.
        /// </summary>
        private PageDataList ObtainDocumentPageData(Session session, Document document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            Rendition rendition;

            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                       new List<DocumentPrivilege> { DocumentPrivilege.Read, DocumentPrivilege.Transform }))
            {
                // The rendition is read under a Read and Transform override, while the page fetch
                // below runs under the session's own privileges.
                rendition = document.DefaultRenditionOfLatestRevision;
            }

            // ContentType.All asks for every content type of each page.
            GetPageProperties gpp = new GetPageProperties { GeneralProperties = { ContentType = ContentType.All } };

            // Every page of the rendition is requested, and the returned PageDataList is owned and
            // disposed by the caller.
            return new DocumentDataProvider(session).GetPages(rendition, rendition.Pages, gpp);
        }

        /// <summary>
        /// Handles expired document fault exception.
        /// Attempt 1 - Mark document expired & delete the latest revision.
        /// Attempt 2 - Delete document.
        /// </summary>
        private void PurgeDocument(Session session, StorageProvider storageProvider, Document document)
        {
            Guard.VerifyArgumentNotNull(storageProvider, nameof(storageProvider));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            try
            {
                // Two nested scopes override the mark-expired, revision-delete and label-release
                // client privileges together for the duration of the purge call.
                using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DocumentMarkExpired |
                                                                      ClientPrivilege.RevisionDelete))
                using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.LabelRelease))
                {
                    // PurgeFlags.All is passed, so the purge is requested with every flag that
                    // enum defines.
                    storageProvider.PurgeDocument(document, PurgeFlags.All);
                }
            }
            catch (InvalidOperationException) // primary purge failed due to label or document having an application
                                              // lock
            {
                // Only InvalidOperationException triggers the fallback delete; any other
                // exception, or a failure inside DeleteDocument itself, propagates to the caller.
                storageProvider.DeleteDocument(document, false);
            }
        }
    }
}
