/*
 * Creates a new document from a configured document template through a client-side suspended task,
 * then finishes handling that document when the task is resumed. Execute looks up the template,
 * builds the keyword records to prefill from the current work item, and suspends with a
 * CreateDocumentFromEDMDocumentTemplateSuspendedTask if the client supports it. Resume takes the
 * ID of the imported document that comes back. It can stamp that document with the source item's
 * ID as a handle keyword and add it to lifecycles. If lifecycle entry itself suspends, the nested
 * task is wrapped in a SuspendedTaskContainer and continued by later Resume calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Core.Workflow.Tasks.Foundation.Actions.CreateDocFromDocTemplate
{
    using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CreateDocFromDocTemplate;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;
    using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
    using WorkflowUtils = Meldanix.Workflow.Core.WorkflowUtils;
    class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only in Resume, to continue a nested suspended task that arrived wrapped in a
        /// SuspendedTaskContainer.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;
        /// <summary>
        /// Used in Resume to add the newly created document to lifecycles when AddToWorkflow is
        /// set; a suspended task it returns gets wrapped in a container.
        /// </summary>
        private readonly IWorkflowService _workflowService;

        public Execution(ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow, IWorkflowService workflowService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _workflowService = workflowService;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;

            // Status starts as Incomplete; Execute never sets Completed, which happens only in
            // Resume after the new document has been handled.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;

            DocumentTemplate documentTemplate = null;

            // A template ID must be configured and must resolve in the session's data source;
            // either failure throws before client support is checked, so a misconfigured task
            // fails even on clients that cannot show the form.
            if (configuration.TaskConfiguration.TryGetValue("DocumentTemplateID", out ItemID value))
            {
                long documentTemplateId = value.DatabaseID;
                documentTemplate = DocumentTemplate.GetDocumentTemplates(session.DataSourceName).Find(documentTemplateId);

                if (documentTemplate == null)
                {
                    throw new TaskTypeConfigurationException("Invalid document template has been configured");
                }
            }
            else
            {
                throw new TaskTypeConfigurationException("Document template has not been configured");
            }

            // Clients that cannot show this suspended task get ExecutionResult.None with status
            // Incomplete, and nothing else happens.
            if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.CreateDocFromDocTemplate))
            {
                Document content = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
                Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecords = null;

                configuration.TaskConfiguration.TryGetValue("CopyAllKeywords", out bool copyAllKeywords);

                // Either every keyword record of the source document is duplicated, or only
                // keywords whose type is among SelectedKeywordTypes are copied.
                if (copyAllKeywords)
                {
                    keywordRecords = WorkflowUtils.DuplicateKeywordRecords(session, content.KeywordRecords);
                }
                else
                {
                    // Get List of Keyword Types
                    List<long> keywordTypeIds = new List<long>();

                    if (configuration.TaskConfiguration.TryGetValue("SelectedKeywordTypes", out ItemID[] itemIDs))
                    {
                        foreach (var id in itemIDs)
                        {
                            keywordTypeIds.Add(id.DatabaseID);
                        }
                    }

                    ICoreObjectList<Meldanix.Keywords.IKeywordType> keywordTypeList = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName, keywordTypeIds);
                    
                    keywordRecords = new KeywordRecordList();

                    int kwRecordCount = content.KeywordRecords.Count;
                    for (int i = 0; i < kwRecordCount; ++i)
                    {
                        KeywordRecord keywordRecord = content.KeywordRecords[i];

                        KeywordList keywordList = keywordRecord.Keywords;
                        // The copy record is created lazily on the first matching keyword, so a
                        // source record with no keyword of a selected type adds nothing. Example:
                        // a record holding three keywords, two of them of selected types, yields
                        // one new record of the same record type holding two cloned keywords.
                        KeywordRecord newKeywordRecord = null;
                        foreach (Keyword keyword in keywordList)
                        {
                            if (keywordTypeList.Find(keyword.KeywordType.ID) != null)
                            {
                                if (newKeywordRecord == null)
                                {
                                    newKeywordRecord = keywordRecord.KeywordRecordType.CreateKeywordRecord(session);
                                }

                                Keyword newKeyword = (Keyword)keyword.Clone();

                                // Simple and Chunk records are filled with SetKeyword, MultiValue
                                // records with AddKeyword; a record of any other storage type gets
                                // no keyword but is still added once it has been created.
                                switch (newKeywordRecord.Type)
                                {
                                    case KeywordStorageType.Simple:
                                    case KeywordStorageType.Chunk:
                                        newKeywordRecord.SetKeyword(newKeyword);
                                        break;
                                    case KeywordStorageType.MultiValue:
                                        newKeywordRecord.AddKeyword(newKeyword);
                                        break;
                                }
                            }
                        }

                        if (newKeywordRecord != null)
                        {
                            keywordRecords.Add(newKeywordRecord);
                        }
                    }
                }

                // Guarantees the suspended task carries a non-null list even if the duplicate call
                // produced none.
                if (keywordRecords == null)
                {
                    keywordRecords = new KeywordRecordList();
                }

                // The suspended task gives the client the template's document, its default
                // document type, whether the type choice is locked, and the keyword records to
                // prefill; Resume expects this task type back.
                result = new ExecutionResult(new CreateDocumentFromEDMDocumentTemplateSuspendedTask(item)
                {
                    TemplateDocumentID = documentTemplate.TemplateDocumentId,
                    DefaultDocumentTypeID = documentTemplate.DefaultDocumentTypeId,
                    DisableDocumentTypeCombo = documentTemplate.OnlyDefaultDocType,
                    KeywordRecords = keywordRecords
                });
            }

            return result;
        }

        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTaskIn)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTaskIn, nameof(resumedTaskIn));

            Session session = (Session)sessionIn;

            ExecutionResult result = ExecutionResult.None;

            // A container here means an earlier Resume suspended while adding the new document to
            // lifecycles. The nested task is resumed through the legacy workflow and re-wrapped if
            // it suspends again, and LastExecutionStatus is not touched in this branch.
            if(resumedTaskIn is SuspendedTaskContainer)
            {
                ISuspendedTask suspendedTask = ((SuspendedTaskContainer)resumedTaskIn).Resume(_legacyWorkflow);
                if (suspendedTask != null)
                {
                    return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                }

                return result;
            }

            // Any resumed task that is neither a container nor this type fails the cast with
            // InvalidCastException.
            CreateDocumentFromEDMDocumentTemplateSuspendedTask resumeTask = (CreateDocumentFromEDMDocumentTemplateSuspendedTask)resumedTaskIn;

            Document content = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            configuration.TaskConfiguration.TryGetValue("AddToWorkflow", out bool addToWorkflow);
            configuration.TaskConfiguration.TryGetValue("FillDocumentHandle", out bool fillDocHandle);

            args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            // Without ImportedDocumentID no new document was reported, so the status stays
            // Incomplete and None is returned.
            if (resumeTask.ImportedDocumentID.HasValue)
            {
                long docID = resumeTask.ImportedDocumentID.Value;
                Document newImportDoc = Document.FromID(session, docID);
                if (newImportDoc == null)
                {
                    throw new InvalidOperationException("Failed to get the new document created from document template");
                }
                // The handle keyword is added only if the new document's type defines the
                // DocumentHandle keyword type. Its value is the source work item's ID converted to
                // decimal, and the document is then stored so that the keyword is kept.
                if (fillDocHandle && newImportDoc.DocumentType.KeywordTypes.Find(Convert.ToInt64(SystemKeywordTypes.DocumentHandle)) != null)
                {
                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument<decimal>(session, args.WorkflowTrace, newImportDoc, Convert.ToInt64(SystemKeywordTypes.DocumentHandle), Convert.ToDecimal(content.ID));
                    WorkflowServerUtils.StoreDocument(session, newImportDoc, StorageType.LockForFileType, StorageOptions.LockForAfterStore | StorageOptions.Checkout | StorageOptions.RetryOnRevStamp, true);
                }

                if (addToWorkflow)
                {
                    // If lifecycle entry suspends, the task is returned inside a container with
                    // the status still Incomplete, and the next Resume takes the container branch
                    // above.
                    ISuspendedTask suspendedTask = _workflowService.AddWorkItemToLifeCycles(session, newImportDoc, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag);
                    if (suspendedTask != null)
                    {
                        return new ExecutionResult(new SuspendedTaskContainer(suspendedTask));
                    }
                }

                // Completed is reached only once the new document exists and the handle and
                // lifecycle steps have finished without suspending.
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }
            
            return result;
        }
    }
}
