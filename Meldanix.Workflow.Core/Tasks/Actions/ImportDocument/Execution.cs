/*
 * Implements a workflow action that has the user's client import one or more files as new
 * documents, starting from either a document or a WorkView object. Execute builds an
 * ImportDocumentSuspendedTask and returns it inside the ExecutionResult. That task carries the
 * keyword records, UI switches and a security override token; WorkView items also get object
 * details. When the client hands the task back, Resume reads the imported document IDs. It can
 * save them to a property bag, write them back to the source, and chain a display task for the new
 * documents. Both phases branch on WorkItemType, share createSuspendedTask and
 * Handle_DisplayImportedDocument, and report outcome through args.LastExecutionStatus.
 */
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.WorkView;
using Meldanix.WorkView.Providers;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ImportDocument;
using System;
using System.Collections.Generic;
using System.Linq;
using DocTypeAssociationType = Meldanix.WorkView.AssociationType;

namespace Meldanix.Workflow.Core.Tasks.Actions.ImportDocument
{
    /// <summary>
    /// Import one or more physical files to a Document in Content Server
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Keyword type ID of the Document Handle system keyword
        /// </summary>
        private const long DocumentHandleKeywordTypeID = 19L;

        /// <summary>
        /// Task Execution Utils
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Workflow Utility Factory
        /// </summary>
        private readonly IWorkflowUtilityFactory _workflowUtilityFactory;

        /// <summary>
        /// Class Provider
        /// </summary>
        private readonly IClassProvider _classProvider;

        /// <summary>
        /// Doc Type Association Provider
        /// </summary>
        private readonly IDocTypeAssociationProvider _docTypeAssociationProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">Task Execution Utils</param>
        /// <param name="workflowUtilityFactory">Workflow Utility Factory</param>
        /// <param name="classProvider">Class Provider</param>
        /// <param name="docTypeAssociationProvider">Doc Type Association Provider</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IWorkflowUtilityFactory workflowUtilityFactory,
            IClassProvider classProvider,
            IDocTypeAssociationProvider docTypeAssociationProvider)
        {
            // Every injected dependency is required; a null one fails construction here rather
            // than on first use inside Execute or Resume.
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(workflowUtilityFactory, nameof(workflowUtilityFactory));
            Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
            Guard.VerifyArgumentNotNull(docTypeAssociationProvider, nameof(docTypeAssociationProvider));

            // These four services are used by both the document and the WorkView branches, so they
            // are kept for the lifetime of the instance.
            _taskExecutionUtils = taskExecutionUtils;
            _workflowUtilityFactory = workflowUtilityFactory;
            _classProvider = classProvider;
            _docTypeAssociationProvider = docTypeAssociationProvider;
        }

        /// <summary>
        /// First phase of the action: it never imports anything itself, it only decides whether a
        /// suspended import task can be sent to the client and builds it.
        /// </summary>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The import needs a client able to handle the ImportDocument suspended task type;
            // without it the action writes a trace line and returns ExecutionResult.None without
            // touching LastExecutionStatus.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.ImportDocument))
            {
                if (item.WorkItemType == WorkItemType.WorkView)
                {
                    // The cast to Meldanix.Core.Session is unchecked. It throws
                    // InvalidCastException for any other ISession implementation.
                    return ExecuteImplForWV((Meldanix.Core.Session)session, item, queue, configuration, args);
                }
                else
                {
                    // Any item that is not a WorkView item, such as a document, takes the document
                    // path, which reads the item as a Meldanix.Core.Document.
                    return ExecuteImplForDocument((Meldanix.Core.Session)session, item, queue, configuration, args);
                }
            }
            else
            {
                args.WorkflowTrace.Write("Unable to import document as this action requires UI which is not allowed in this context");
                return ExecutionResult.None;
            }
        }

        /// <summary>
        /// Second phase, called with the suspended task the client returned; unlike Execute it does
        /// not check client support again, and it passes the session on uncast.
        /// </summary>
        public override ExecutionResult Resume(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            // The branch must match the one Execute took, since each resume method expects the
            // matching source: the document path reads the parent document, the WorkView path
            // loads the object.
            if (item.WorkItemType == WorkItemType.WorkView)
            {
                return resumeImplForWV(session, item, queue, configuration, args, resumedTask);
            }
            else
            {
                return resumeImplForDocument(session, item, queue, configuration, args, resumedTask);
            }
        }

        /// <summary>
        /// Builds the import task for a document source. Keywords can be inherited from the parent
        /// document, either all of them or only the configured types. A fixed keyword and the
        /// parent's Document Handle can then be added to them.
        /// </summary>
        private ExecutionResult ExecuteImplForDocument(Meldanix.Core.Session session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The parent document is the source of inherited keywords and, with
            // FillDocumentHandle, of the handle value written onto the new document.
            var parentDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);

            var execResult = ExecutionResult.None;

            // Assume failure until otherwise indicated
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Stays null unless inheritance fills it; the null check further down turns that into
            // an empty list so the suspended task always gets a list.
            KeywordRecordList keywordRecords = null;
            if (configuration.InheritKeywords)
            {
                // Selective inheritance copies keyword record by keyword record, keeping only
                // keywords whose type ID is in InheritSelectedKeywordTypes.
                if (configuration.InheritSelectedKeywords)
                {
                    keywordRecords = new KeywordRecordList();
                    // The configured IDs are resolved once into a keyword type collection so each
                    // keyword can be checked with Find by ID inside the loop.
                    var selectedKeywordTypes = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, configuration.InheritSelectedKeywordTypes);
                    for (var i = 0; i < parentDocument.KeywordRecords.Count; i++)
                    {
                        var record = parentDocument.KeywordRecords[i];
                        var keywords = record.Keywords;
                        KeywordRecord childKRecord = null;
                        foreach (Keyword keyword in keywords)
                        {
                            // A null result from Find means the keyword's type was not selected,
                            // so that keyword is skipped.
                            if (selectedKeywordTypes.Find(keyword.KeywordType.ID) != null)
                            {
                                // The child record is created lazily on the first matching
                                // keyword, so parent records with no selected keywords produce
                                // nothing.
                                if (childKRecord is null)
                                {
                                    childKRecord = record.KeywordRecordType.CreateKeywordRecord(session);
                                }
                                // The keyword is cloned so the new record never shares a Keyword
                                // instance with the parent document's record.
                                var clonedKeyword = (Keyword)keyword.Clone();
                                // Integer and DateTime records take the keyword through SetKeyword
                                // and Text records through AddKeyword; any other storage type gets
                                // no keyword added here, though the record created for it is still
                                // kept below.
                                switch (childKRecord.Type)
                                {
                                    case KeywordStorageType.Integer:
                                    case KeywordStorageType.DateTime:
                                        childKRecord.SetKeyword(clonedKeyword);
                                        break;
                                    case KeywordStorageType.Text:
                                        childKRecord.AddKeyword(clonedKeyword);
                                        break;
                                }
                            }
                        }
                        // Only records that received a selected keyword are kept; for example, a
                        // parent with three records where only the second holds a selected type
                        // yields a list of one record.
                        if (childKRecord is not null)
                        {
                            keywordRecords.Add(childKRecord);
                        }
                    }
                }
                else
                {
                    // Without a selection, every keyword record of the parent is duplicated for
                    // the child.
                    keywordRecords = WorkflowUtils.DuplicateKeywordRecords(session, parentDocument.KeywordRecords);
                }
            }

            // Reached with null when InheritKeywords is off, so the import starts from an empty
            // keyword list.
            if (keywordRecords is null)
            {
                keywordRecords = new KeywordRecordList();
            }

            // This document type is used both to place extra keywords into the right records and
            // as the type shown in the import UI by createSuspendedTask.
            var defaultDocType = Meldanix.Core.DocumentType.FromID(session.DataSourceName, configuration.DefaultDocumentTypeID);

            // A NewKeywordTypeID of 0 means no fixed keyword is configured; otherwise one keyword
            // built from NewKeywordValue is merged into the list.
            if (configuration.NewKeywordTypeID != 0)
            {
                var newKeyword = WorkflowUtils.CreateKeywordFromValue(session, configuration.NewKeywordTypeID, configuration.NewKeywordValue);
                ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, defaultDocType, keywordRecords, newKeyword);
            }

            // FillDocumentHandle stamps the parent's ID, as text, under the Document Handle
            // keyword type onto the document being imported; Resume later does the reverse and
            // writes the new IDs onto the parent.
            if (configuration.FillDocumentHandle)
            {
                var docHandleValue = parentDocument.ID.ToString();
                var newKeyword = WorkflowUtils.CreateKeywordFromValue(session, DocumentHandleKeywordTypeID, docHandleValue);
                ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, defaultDocType, keywordRecords, newKeyword);
            }

            // Keyword records are set after creation because createSuspendedTask only fills the UI
            // and document type settings.
            var importFileSuspendedTask = createSuspendedTask(session, item, configuration, defaultDocType);
            importFileSuspendedTask.KeywordRecords = keywordRecords;
            // The override token lets the client do the import with the listed collection,
            // document and session overrides for the current user; the final argument is passed as
            // given.
            importFileSuspendedTask.SecurityToken = Meldanix.Core.Security.CoreAccessTokenManager.CreateSecurityOverrideToken(
                session.User.ID,
                session.DataSourceName,
                new Meldanix.Core.Security.SecurityOverrideContextData()
                {
                    CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.AllAttributes,
                    DocumentPrivileges = Meldanix.DocumentPrivilege.SelectConversion | Meldanix.DocumentPrivilege.ImportWithoutWorkflowContext,
                    SessionOverrides = Meldanix.Common.Core.SessionSecurityOverride.ImportFile,
                }, 90L);
            // Returning the suspended task leaves LastExecutionStatus at Failure; the actual
            // status is set when the task comes back through Resume.
            execResult = new ExecutionResult(importFileSuspendedTask);

            return execResult;
        }

        /// <summary>
        /// Handles the returned task for a document source. Error tasks count as success; any
        /// suspended task type other than error or ImportDocument leaves the status alone and
        /// returns ExecutionResult.None.
        /// </summary>
        private ExecutionResult resumeImplForDocument(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            // Read as IDocument here because only the lock check is needed; keyword updates go
            // through IWorkItemWithKeywords below.
            var parentDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            var execResult = ExecutionResult.None;
            ISuspendedTask suspendedTask = null;
            // Starts true so the status only turns to Failure if writing a Document Handle keyword
            // to the parent actually fails.
            var docHandleSuccess = true;

            if (resumedTask.Type == SuspendedTaskType.UserError || resumedTask.Type == SuspendedTaskType.WFError)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else if (resumedTask.Type == SuspendedTaskType.ImportDocument)
            {
                // The type was checked as ImportDocument just above, so this cast expects the
                // ImportDocumentSuspendedTask built in Execute.
                var importDocTask = (ImportDocumentSuspendedTask)resumedTask;

                // Any result other than Completed, such as a cancelled import, marks the step
                // failed and skips all follow-up work.
                if (importDocTask.Result != SuspendedTaskResult.Completed)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Failure;
                }
                else
                {
                    var documentIDs = new List<long>();
                    // A single ImportedDocumentID takes precedence over the list; for example, ID
                    // 500 with a list of 7 and 8 gives just 500, and when both are absent the list
                    // stays empty.
                    if (importDocTask.ImportedDocumentID != 0L)
                    {
                        documentIDs.Add(importDocTask.ImportedDocumentID);
                    }
                    else if (importDocTask.ImportedDocumentIDs != null)
                    {
                        documentIDs.AddRange(importDocTask.ImportedDocumentIDs);
                    }

                    // With no imported IDs, no property, handle or display work happens and the
                    // status falls through to docHandleSuccess, which is still true.
                    if (documentIDs.Count > 0)
                    {
                        // Set the property value for use later in the workflow
                        if (StringUtils.IsNotNullOrEmpty(configuration.SaveDocHandleToPropertyName))
                        {
                            // The property bag is picked by the configured bag type for this item,
                            // so the saved value can be read by later workflow steps.
                            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);

                            // If this was from capture, set as a long rather than an array
                            if (importDocTask.ImportedDocumentID != 0L)
                            {
                                // Later readers of this property must cope with two shapes: a
                                // single long for a single imported ID, or a long array otherwise.
                                propertyBag.Set(configuration.SaveDocHandleToPropertyName, documentIDs[0]);
                            }
                            else
                            {
                                propertyBag.Set(configuration.SaveDocHandleToPropertyName, documentIDs.ToArray());
                            }
                        }

                        // If set to pull document handle, store the document so that it's keywords are available for the mapped update
                        if (configuration.FillDocumentHandle && !parentDocument.IsLocked(LockTypes.Store, DocLockLockTypes.All))
                        {
                            // The write-back also depends on the check for the Document Handle
                            // keyword type on the parent, so a parent whose check fails is not
                            // modified.
                            if (WorkflowUtils.IsKeywordTypeOnDocument(item, DocumentHandleKeywordTypeID))
                            {
                                var keywordable = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(item);
                                foreach (var docID in documentIDs)
                                {
                                    // Each imported ID is added as a decimal keyword value; a
                                    // failure clears the flag, but the loop still tries the
                                    // remaining IDs.
                                    var processedSuccess = _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, args.WorkflowTrace, keywordable, DocumentHandleKeywordTypeID, Convert.ToDecimal(docID));
                                    if (docHandleSuccess && !processedSuccess)
                                    {
                                        docHandleSuccess = false;
                                    }
                                }
                                // Storing happens once after all keywords are added, with document
                                // type retention not applied, so the parent's keywords are saved
                                // for later steps.
                                Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, Meldanix.Core.StorageType.None, Meldanix.Core.StorageOptions.DoNotApplyDocTypeRetention, true);
                            }
                        }

                        // The display step may return a further suspended task; in that case this
                        // resume does not set a final status.
                        suspendedTask = Handle_DisplayImportedDocument(session, item, documentIDs, args, configuration);
                    }

                    // Chaining the display task suspends the workflow again; otherwise the step
                    // ends here with its status.
                    if (suspendedTask != null)
                    {
                        execResult = new ExecutionResult(suspendedTask);
                    }
                    else
                    {
                        // Success requires every handle keyword write to succeed; a Completed
                        // import with one failed write still reports Failure.
                        args.LastExecutionStatus = docHandleSuccess
                            ? LastExecutionStatus.Success
                            : LastExecutionStatus.Failure;
                    }
                }
            }

            return execResult;
        }

        /// <summary>
        /// Builds the import task for a WorkView object. Inherited keywords come from the object
        /// through a doc type association or an attribute key type map; there is no Document Handle
        /// step on this path.
        /// </summary>
        private ExecutionResult ExecuteImplForWV(Meldanix.Core.Session session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var execResult = ExecutionResult.None;

            // Assume failure until otherwise indicated
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            KeywordRecordList keywordRecords = null;

            // Resolved before inheritance so the same document type is used for adding the fixed
            // keyword and for the import UI.
            var workflowDocType = Meldanix.Core.DocumentType.FromID(session.DataSourceName, configuration.DefaultDocumentTypeID);
            var workflowUtil = _workflowUtilityFactory.WorkflowUtility;
            if (configuration.InheritKeywords)
            {
                // An explicit mapping type picks the configured association or map ID; the enum is
                // cast to long because GetKeywordsFromWVObject takes the mapping kind as a number.
                if (configuration.MappingType == IDType.DocTypeAssociation)
                {
                    keywordRecords = new KeywordRecordList();
                    keywordRecords.AddRange(workflowUtil.GetKeywordsFromWVObject(session, item, (long)configuration.MappingType, configuration.DocTypeAssociationID).Cast<KeywordRecord>());
                }
                else if (configuration.MappingType == IDType.AttributeKeyTypeMap)
                {
                    keywordRecords = new KeywordRecordList();
                    keywordRecords.AddRange(workflowUtil.GetKeywordsFromWVObject(session, item, (long)configuration.MappingType, configuration.AttributeKeyTypeMapID).Cast<KeywordRecord>());
                }
                else
                {
                    // With no explicit mapping, associations for the default document type are
                    // searched for an Uploading association keyed to the item's class.
                    var docTypeAssociations = _docTypeAssociationProvider.GetDocTypeAssociations(session.DataSourceName).Where(dta => dta.DocTypeID == configuration.DefaultDocumentTypeID);
                    foreach (var docTypeAssociation in docTypeAssociations)
                    {
                        if (docTypeAssociation.Type == DocTypeAssociationType.Uploading && docTypeAssociation.KeyID == item.ClassID)
                        {
                            keywordRecords = new KeywordRecordList();
                            keywordRecords.AddRange(workflowUtil.GetKeywordsFromWVObject(session, item, (long)IDType.DocTypeAssociation, docTypeAssociation.ID).Cast<KeywordRecord>());
                            // Only the first matching association is used; later matches are
                            // ignored.
                            break;
                        }
                    }
                    // Still null means no association matched, so the class's default attribute
                    // key type map is tried next.
                    if (keywordRecords is null)
                    {
                        var classProps = _classProvider.FromID(session, item.ClassID);
                        var attributeKeyMapId = classProps.DefaultAttributeKeyTypeMap;
                        // A map ID of 0 means the class has no default map, leaving the list null
                        // and therefore empty below.
                        if (attributeKeyMapId != 0)
                        {
                            keywordRecords = new KeywordRecordList();
                            keywordRecords.AddRange(workflowUtil.GetKeywordsFromWVObject(session, item, (long)IDType.AttributeKeyTypeMap, attributeKeyMapId).Cast<KeywordRecord>());
                        }
                    }
                }
            }

            if (keywordRecords is null)
            {
                keywordRecords = new KeywordRecordList();
            }

            // Same rule as the document path: a nonzero type ID adds one fixed keyword built from
            // NewKeywordValue.
            if (configuration.NewKeywordTypeID != 0)
            {
                var newKeyword = WorkflowUtils.CreateKeywordFromValue(session, configuration.NewKeywordTypeID, configuration.NewKeywordValue);
                ActionKeywordUtility.AddKeywordToKeyRecordCollection(session, workflowDocType, keywordRecords, newKeyword);
            }

            var importFileSuspendedTask = createSuspendedTask(session, item, configuration, workflowDocType);
            importFileSuspendedTask.KeywordRecords = keywordRecords;
            // These properties tie the import to the source object so the client-side import knows
            // which object the new documents come from.
            importFileSuspendedTask.IsSourceWorviewObject = true;
            // ActualClassID is preferred when the item exposes it, falling back to ClassID
            // otherwise.
            importFileSuspendedTask.ClassID = item is IWorkViewWorkItem workViewWorkItem ? workViewWorkItem.ActualClassID : item.ClassID;
            importFileSuspendedTask.ObjectID = item.ID;
            // Suppression only applies when keywords were inherited; with inheritance off the flag
            // stays false regardless of the setting.
            importFileSuspendedTask.SuppressWVKeywordUpdates =
                configuration.SuppressKeywordValueUpdatesOnDocTypeChange && configuration.InheritKeywords;
            // The token carries the same overrides as the document path.
            importFileSuspendedTask.SecurityToken = Meldanix.Core.Security.CoreAccessTokenManager.CreateSecurityOverrideToken(
                session.User.ID,
                session.DataSourceName,
                new Meldanix.Core.Security.SecurityOverrideContextData()
                {
                    CollectionOverrides = Meldanix.Common.Core.CollectionSecurityOverride.AllAttributes,
                    DocumentPrivileges = Meldanix.DocumentPrivilege.SelectConversion | Meldanix.DocumentPrivilege.ImportWithoutWorkflowContext,
                    SessionOverrides = Meldanix.Common.Core.SessionSecurityOverride.ImportFile,
                }, 90L);
            execResult = new ExecutionResult(importFileSuspendedTask);

            return execResult;
        }

        /// <summary>
        /// Handles the returned task for a WorkView source; it mirrors the document resume but
        /// links documents to the object instead of writing handle keywords.
        /// </summary>
        private ExecutionResult resumeImplForWV(ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            var execResult = ExecutionResult.None;
            ISuspendedTask suspendedTask = null;

            if (resumedTask.Type == SuspendedTaskType.UserError || resumedTask.Type == SuspendedTaskType.WFError)
            {
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else if (resumedTask.Type == SuspendedTaskType.ImportDocument)
            {
                // As in the document path, the type check above guarantees the task built by
                // Execute.
                var importTask = (ImportDocumentSuspendedTask)resumedTask;

                if (importTask.Result != SuspendedTaskResult.Completed)
                {
                    args.LastExecutionStatus = LastExecutionStatus.Failure;
                }
                else
                {
                    var documentIDs = new List<long>();
                    // Same precedence: a nonzero single ID wins over the ID list.
                    if (importTask.ImportedDocumentID != 0L)
                    {
                        documentIDs.Add(importTask.ImportedDocumentID);
                    }
                    else if (importTask.ImportedDocumentIDs != null)
                    {
                        documentIDs.AddRange(importTask.ImportedDocumentIDs);
                    }

                    // When no IDs came back the step simply succeeds with nothing to attach or
                    // display.
                    if (documentIDs.Count > 0)
                    {
                        // Set the property value for use later in the workflow
                        if (StringUtils.IsNotNullOrEmpty(configuration.SaveDocHandleToPropertyName))
                        {
                            // Same two value shapes as the document path: one long or a long
                            // array.
                            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

                            // If this was from capture, set as a long rather than an array
                            if (importTask.ImportedDocumentID != 0L)
                            {
                                propertyBag.Set(configuration.SaveDocHandleToPropertyName, documentIDs[0]);
                            }
                            else
                            {
                                propertyBag.Set(configuration.SaveDocHandleToPropertyName, documentIDs.ToArray());
                            }
                        }

                        // Relate the new documents to object
                        if (configuration.AutoAttachDocumentToObject || configuration.AttachDocumentToDocAttribute)
                        {
                            // The object is loaded once and shared by both the attach and the
                            // attribute update.
                            var workflowUtil = _workflowUtilityFactory.WorkflowUtility;
                            // Get the Object from the wos work item
                            var importFileObject = workflowUtil.GetObjectFromWorkItem(session, item.ClassID, item.ID);

                            if (configuration.AutoAttachDocumentToObject)
                            {
                                // Every imported document is attached to the object, one call per
                                // ID.
                                documentIDs.Action(curDocumentID => importFileObject.AttachDocument(curDocumentID));
                            }

                            if (configuration.AttachDocumentToDocAttribute)
                            {
                                // Update the wos file attribute with the last created document
                                workflowUtil.SetDocumentAttribute(session, importFileObject, configuration.DocumentAttributeAddress, documentIDs.Last());
                            }
                        }

                        suspendedTask = Handle_DisplayImportedDocument(session, item, documentIDs, args, configuration);
                    }

                    if (suspendedTask != null)
                    {
                        execResult = new ExecutionResult(suspendedTask);
                    }
                    else
                    {
                        // This path has no per-document failure tracking, so reaching here always
                        // reports Success.
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }

            return execResult;
        }

        /// <summary>
        /// Returns a display suspended task for the imported documents, or null when display is off
        /// or the client cannot handle that task type; callers treat null as "finish with a status
        /// now".
        /// </summary>
        private ISuspendedTask Handle_DisplayImportedDocument(ISession session, IWorkItem item, IEnumerable<long> documentIDs, ITaskExecutionArgs args, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(documentIDs, nameof(documentIDs));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            DisplaySuspendedTask displaySuspendedTask;
            // The task object is built before the check because its Type is what gets compared
            // against what the client supports.
            if (configuration.DisplaySeparate)
            {
                displaySuspendedTask = new DisplaySeparateSuspendedTask(item);
            }
            else
            {
                displaySuspendedTask = new DisplaySuspendedTask(item);
            }

            // Handle if display requested and supported
            if (!configuration.DisplayDocument || !args.IsSuspendedTaskTypeSupportedByClient(displaySuspendedTask.Type))
            {
                // Returning null lets the caller finish the step; no documents are loaded in this
                // case.
                return null;
            }

            var documentsToDisplay = new List<IDocument>();
            // Document query security checks are overridden only while the documents are loaded;
            // the using block restores them afterwards.
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                foreach (var newDocumentID in documentIDs)
                {
                    // The session is cast to Meldanix.Core.Session for the lookup, so other
                    // ISession implementations throw here.
                    var newDocument = Meldanix.Core.Document.FromID((Meldanix.Core.Session)session, newDocumentID);
                    documentsToDisplay.Add(newDocument);
                }
            }
            // After loading, a clearance is created for each document so it can be handed to the
            // display task.
            documentsToDisplay.Action(document =>
            {
                Core.Security.WorkflowSecurityClearance.For(session, (IWorkItem)document)
                    .CreateUnmanagedClearance();

            }
            );

            // DisplaySeparate and the window or pane flag together choose one of four display
            // types: top window or separate document, primary or secondary pane.
            displaySuspendedTask.DisplayItems = documentsToDisplay.Cast<IWorkItem>();
            if (configuration.DisplaySeparate)
            {
                if (configuration.UseTopLevelWindow)
                {
                    displaySuspendedTask.DisplayType = DisplayItemType.TopWindowDocument;
                }
                else
                {
                    displaySuspendedTask.DisplayType = DisplayItemType.SeparateDocument;
                }
            }
            else
            {
                if (configuration.UsePrimaryPane)
                {
                    displaySuspendedTask.DisplayType = DisplayItemType.PrimaryPane;
                }
                else
                {
                    displaySuspendedTask.DisplayType = DisplayItemType.SecondaryPane;
                }
            }

            return displaySuspendedTask;
        }

        /// <summary>
        /// Create the import file suspended task based on the configuration
        /// </summary>
        /// <returns>Import file suspended task</returns>
        private ImportDocumentSuspendedTask createSuspendedTask(ISession session, IWorkItem item, TaskConfiguration configuration, IDocumentType defaultDocType)
        {
            // The session, item and configuration must be non-null; defaultDocType is passed
            // through unchecked.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.DoNotVerify(defaultDocType);

            // The task starts with only the work item; the callers add keyword records, the
            // security token and any object details after it returns.
            var importFileSuspendedTask = new ImportDocumentSuspendedTask(item);
            importFileSuspendedTask.DefaultDocumentTypeID = configuration.DefaultDocumentTypeID;
            // A fixed document type is shown only when a positive type ID is configured and the
            // combo box is disabled.
            if (configuration.DefaultDocumentTypeID > 0 && !configuration.EnableDocFileTypeComboBoxInUI)
            {
                importFileSuspendedTask.DisplayedDocumentType = defaultDocType;
            }
            else if (item.WorkItemType == WorkItemType.WorkView && (item as IWorkViewWorkItem)?.Object?.Class?.GetUploadDocumentTypesForUser(session) is { } uploadDocTypes && uploadDocTypes.HasItems())
            {
                // The first upload document type allowed for the user on the object's class
                // becomes the WorkView default; an object, class or list that is missing leaves it
                // unset.
                var firstDocType = uploadDocTypes.FirstOrDefault();
                if (firstDocType is not null)
                {
                    importFileSuspendedTask.WorkViewDocumentTypeID = firstDocType.DocTypeID;
                }
            }
            // Each Allow flag in the configuration is inverted into the matching Disable flag on
            // the task.
            importFileSuspendedTask.DisableKeywords = !configuration.AllowModifyKeywords;
            importFileSuspendedTask.DisableInitiateWorkflowCheckBox = !configuration.AllowInitiateWorkflow;
            var enableDocumentCombos = configuration.EnableDocFileTypeComboBoxInUI;
            // One setting drives both combo boxes, so the document type and file type choices are
            // always enabled or disabled together.
            importFileSuspendedTask.DisableDocumentTypeCombo = !enableDocumentCombos;
            importFileSuspendedTask.DisableFileTypeCombo = !enableDocumentCombos;

            // Only Checked and Unchecked set DefaultInitiateWorkflow; any other InitWFState leaves
            // it at whatever the task already holds.
            switch (configuration.DefaultOnInitWorkflow)
            {
                case TaskConfiguration.InitWFState.Checked:
                    importFileSuspendedTask.DefaultInitiateWorkflow = true;
                    break;

                case TaskConfiguration.InitWFState.Unchecked:
                    importFileSuspendedTask.DefaultInitiateWorkflow = false;
                    break;
            }

            return importFileSuspendedTask;
        }
    }
}
