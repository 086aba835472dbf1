/*
 * Splits a work-item document into new documents, either on the server from the task configuration
 * (automatic style) or by handing a SplitDocumentSuspendedTask to a client that supports it
 * (manual style) and finishing the work in Resume. Execute finds the source rendition, PDF or
 * image depending on SplitPDF, and builds DocumentStorageProperties. It then calls SplitDocument,
 * which runs the storage provider's split under privilege overrides, optionally links the source
 * and the results through document-handle keywords, and optionally adds the results to life
 * cycles. Resume handles a container left by an earlier life-cycle addition, a split the client
 * already performed, or user-chosen split parameters that the server applies. A suspended task
 * from a life-cycle addition is wrapped in SuspendedTaskContainer, so the next Resume routes it
 * back through the container branch.
 */
using Meldanix.Core;
using Meldanix.Core.Security;
using Meldanix.StateStore.Abstractions;
using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks.Actions.SplitDocument;

namespace Meldanix.Workflow.Core.Tasks.Actions.SplitDocument
{
    /// <summary>
    ///  Class which executes the Split Document action
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region fields

        /// <summary>
        /// Gives access to work-item and keyword helpers used in every step of the split.
        /// </summary>
        readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only to resume a SuspendedTaskContainer in Resume.
        /// </summary>
        readonly ILegacyWorkflow _legacyWorkflow;
        /// <summary>
        /// Adds the documents produced by a split to life cycles when InitiateWorkflow is set.
        /// </summary>
        readonly IWorkflowService _workflowService;

        #endregion fields

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution"/> class.
        /// </summary>
        /// <param name="taskExecutionUtils">Task execution utils</param>
        /// <param name="legacyWorkflow"> the legacy workflow.</param>
        /// <param name="workflowService">the workflow service.</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils, 
            ILegacyWorkflow legacyWorkflow,
            IWorkflowService workflowService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _workflowService = workflowService;
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Executes the Split Document action.
        /// </summary>
        /// <param name="sessionIn">Session</param>
        /// <param name="item">Work Item</param>
        /// <param name="queue">Queue in which work item is located.</param>
        /// <param name="configuration">Configuration</param>
        /// <param name="args">Task Execution Args</param>
        /// <returns>Execution result</returns>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Casts to the concrete Session; any other ISession implementation makes this throw
            // InvalidCastException.
            var session = (Session)sessionIn;
            var result = ExecutionResult.None;
            // The status starts as Error and becomes Completed only on the automatic path after a
            // split that returns no suspended task; a manual suspension, a missing rendition, or a
            // suspending life-cycle addition all leave it at Error.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);

            // Null when the document's latest revision has no matching rendition, which leads to
            // the trace message in the else branch.
            var rendition = FindRendition(session, document, configuration, args.WorkflowTrace);
            if (rendition != null)
            {
                // Manual style never splits here: if the client cannot handle the split suspended
                // task type, result stays None and the status stays Error.
                if(configuration.SplittingStyle == TaskConfiguration.DocumentSplittingStyle.Manual)
                {
                    // the split document configuration tells the user to use the split document work view to complete the split
                    // if the client supports it, do not perform a split server-side, even if it's a scheduled execution
                    if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.SplitDocument))
                    {
                        // The suspended task carries the configuration defaults, the rendition to
                        // split and the source batch so the client can perform the split; Resume
                        // later receives it back with the user's choices.
                        result = new ExecutionResult(new SplitDocumentSuspendedTask(item)
                        {
                            DeleteCopiedPagesFromSource = configuration.DeleteCopiedPagesFromSourceByDefault,
                            AllowModifyKeywords = configuration.AllowModifyKeywords,
                            InheritNotes = configuration.InheritNotes,
                            InitiateWorkflow = configuration.InitiateWorkflow,
                            RenditionID = rendition.FileTypeID,
                            BatchID = document.BatchID,
                            SecurityClearances = WorkflowSecurityClearance
                                .For(session, item)
                                .CreateUnmanagedClearance().AsSerializable().AsEnumerable(),

                            // set the security token to a token generated from the current session.
                            SecurityToken = CoreAccessTokenManager.CreateSecurityOverrideToken(session.User.ID, session.DataSourceName,
                            new SecurityOverrideContextData(null)
                            {
                                CollectionOverrides = CollectionSecurityOverride.DocumentQuery,
                                DocumentPrivileges = DocumentPrivilege.AccessRestrictedKeywords, // Override restricted readonly keywords
                                SessionOverrides = SessionSecurityOverride.None
                            }, (long)HashedKeywordDataCacheSettings.KeywordCacheTimeOut.TotalMinutes)
                        });
                    }
                }
                else
                {
                    // In the automatic path no resumed task is passed, so the properties come only
                    // from the configuration and the source document.
                    var properties = CreateDocumentStorageProperties(session, document, configuration);
                    var splitResult = SplitDocument(session, rendition, configuration, args, properties);
                    // A non-null result holds a suspended life-cycle task and is returned at once,
                    // leaving the status at Error.
                    if (splitResult != null)
                    {
                        return splitResult;
                    }

                    args.LastExecutionStatus = LastExecutionStatus.Completed;
                }
            }
            else
            {
                // Names the missing rendition kind in the trace: "PDF" when SplitPDF is set,
                // otherwise "image".
                string renditionType = "image";
                if (configuration.SplitPDF) { renditionType = "PDF"; }

                args.WorkflowTrace.Write(string.Format("Action {0} '{1}' was not executed, because Work Item {2} '{3}' does not have {4} rendition",
                    args.TaskID, args.TaskName, document.ID, document.NameLocalized, renditionType));
            }

            return result;
        }

        /// <summary>
        /// Executes the Split Document action.
        /// </summary>
        /// <param name="sessionIn">Session</param>
        /// <param name="item">Work Item</param>
        /// <param name="queue">Queue in which work item is located.</param>
        /// <param name="configuration">Configuration</param>
        /// <param name="args">Task Execution Args</param>
        /// <param name="resumedTask">Suspended task</param>
        /// <returns>Execution result</returns>
        public override ExecutionResult Resume(ISession sessionIn, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            var session = (Session)sessionIn;

            var result = ExecutionResult.None;

            // A container means an earlier split added documents to a life cycle that suspended;
            // it is resumed through the legacy workflow and wrapped again while it still yields a
            // task, otherwise None is returned.
            if (resumedTask is SuspendedTaskContainer)
            {
                var containerResumedTask = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);
                if (containerResumedTask != null)
                {
                    result = new ExecutionResult(new SuspendedTaskContainer(containerResumedTask));
                }

                return result;
            }

            // Any resumed task that is neither a container nor a SplitDocumentSuspendedTask makes
            // this cast throw InvalidCastException.
            var splitResumedTask = (SplitDocumentSuspendedTask)resumedTask;

            // Only an accepted result marks completion; any other result leaves the status as args
            // already held it, and the work below still runs.
            if (splitResumedTask.Result == SuspendedTaskResult.Accepted)
            {
                args.LastExecutionStatus = LastExecutionStatus.Completed;
            }

            // When SplitByCore is false nothing more happens on the server and None is returned.
            if (splitResumedTask.SplitByCore)
            {
                var document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);

                // The client has already split the document, so the server only reloads the new
                // documents for the handle and life-cycle steps.
                if (splitResumedTask.UseClientDocumentSeparator)
                {
                    // New document IDs are loaded only when one of these options needs them.
                    if (configuration.InitiateWorkflow || configuration.FillDocumentHandle)
                    {
                        var newDocuments = new DocumentList();
                        foreach (var newDocumentID in splitResumedTask.NewDocumentIDs)
                        {
                            // The source ID is skipped so the source is neither linked to itself
                            // nor added to life cycles again.
                            if (newDocumentID != document.ID)
                            {
                                // Document query security is overridden for each load, and IDs
                                // that load as null are dropped.
                                using (session.Security.OverrideDocumentQuerySecurityChecks())
                                {
                                    var newDocument = Meldanix.Core.Document.FromID(session, newDocumentID);
                                    if (newDocument != null)
                                    {
                                        newDocuments.Add(newDocument);
                                    }
                                }
                            }
                        }

                        if (configuration.FillDocumentHandle)
                        {
                            FillDocumentHandle(session, document, newDocuments, args.WorkflowTrace);
                        }

                        if (configuration.InitiateWorkflow)
                        {
                            // As in SplitDocument, the first document whose life-cycle addition
                            // suspends ends the loop and its container is returned.
                            ISuspendedTask suspend = AddResultDocumentsToWorkflow(session, newDocuments, args, configuration);
                            if (suspend != null)
                            {
                                return new ExecutionResult(suspend);
                            }
                        }
                    }
                }
                else
                {
                    // with a document type defined, split by core based on the on the split information provided
                    var properties = CreateDocumentStorageProperties(session, document, configuration, splitResumedTask);
                    // When the suspended task's document type ID matches no document type, no
                    // split is made and None is returned.
                    if (properties.DocumentProperties.DocumentType != null)
                    {
                        var rendition = FindRendition(session, document, configuration, args.WorkflowTrace);
                        // Only for the WorkView client platform are the submitted keyword records
                        // checked against the hashed keyword cache under the task's KeywordGUID
                        // before splitting.
                        if (args.ClientPlatform == ClientPlatforms.WorkView)
                        {
                            IStateStore stateStore = Meldanix.PlatformRuntimeServices.PlatformRuntimeServicesFactory.Instance
                                .GetServices(Meldanix.Core.PlatformRuntimeServicesExtensions.PlatformRuntimeServicesExtensions.AsAuthContext(session)).StateStore;
                            
                            var keywordCache = new HashedKeywordDataCache(session, stateStore);
                            // The stored keyword records must be a KeywordRecordList, otherwise
                            // this cast throws.
                            var keywordRecords = (KeywordRecordList)splitResumedTask.KeywordRecords;
                            var type = DocumentType.GetDocumentTypes(session.DataSourceName).Find(splitResumedTask.SplitDocumentTypeID);
                            var hasValidKeywords =
                                keywordCache.ValidateRestrictedKeywordData(
                                    splitResumedTask.KeywordGUID,
                                    type,
                                    keywordRecords,
                                    -1);
                            if (!hasValidKeywords)
                            {
                                // Throwing here stops the split before any document is created.
                                throw new InvalidOperationException(
                                    "An unauthorized attempt to modify or create a hidden and/or read-only keyword has been made. " +
                                    "This user session does not have the required Access Restricted Keyword privilege.");
                            }
                        }

                        var splitResult = SplitDocument(session, rendition, configuration, args, properties);
                        if (splitResult != null)
                        {
                            return splitResult;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Create document storage properties based on the configuration and item provided
        /// </summary>
        /// <param name="session">session</param>
        /// <param name="document">work item document</param>
        /// <param name="configuration">task configuration</param>
        /// <param name="resumedTask">suspended task including user-provided values</param>
        /// <returns>document storage properties to be used for the split document operation</returns>
        private DocumentStorageProperties CreateDocumentStorageProperties(
            Meldanix.Core.Session session, 
            Meldanix.Core.Document document, 
            TaskConfiguration configuration, 
            SplitDocumentSuspendedTask resumedTask = null)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.DoNotVerify(resumedTask);

            // Settings shared by both styles: the new documents join the source batch, notes are
            // copied per InheritNotes, and keywords are stored with the user identity and without
            // keyword type validation.
            var properties = new DocumentStorageProperties
            {
                BatchProperties =
                {
                    BatchID = document.BatchID
                },
                DocumentProperties =
                {
                    CopyNotes = configuration.InheritNotes
                },
                StorageOptions = 
                    StorageOptions.SkipKeywordTypeValidation |
                    StorageOptions.Keywords |
                    StorageOptions.PersistUserIdentity
            };

            // The branch follows the configured splitting style, not whether resumedTask is given,
            // so with Automatic style the values of a resumed task are ignored.
            if (configuration.SplittingStyle == TaskConfiguration.DocumentSplittingStyle.Automatic)
            {
                // these properties are referring to the document resulting from the split operation, if any.
                properties.DocumentProperties.DocumentType = document.DocumentType;

                // When InheritKeywords is false, KeywordInheritStyle is not assigned and keeps the
                // value DocumentStorageProperties starts with.
                if (configuration.InheritKeywords)
                {
                    // Selected inheritance still uses AllKeywordTypes, but limited to the keyword
                    // types listed in InheritSelectedKeywordTypes.
                    if (configuration.InheritOnlySelectedKeywords)
                    {
                        properties.KeywordProperties.KeywordInheritStyle =
                            DocumentStorageProperties.KeywordInheritStyle.AllKeywordTypes;

                        // these properties are referring to the resulting document, not the original document
                        properties.KeywordProperties.KeywordTypes = 
                            new KeywordTypeList(_taskExecutionUtils.Keywords
                                .GetKeywordTypesForIDs(session.DataSourceName, configuration.InheritSelectedKeywordTypes)
                                .Cast<KeywordType>());
                    }
                    else
                    {
                        // Without a selection, every keyword record of the source is inherited.
                        properties.KeywordProperties.KeywordInheritStyle =
                            DocumentStorageProperties.KeywordInheritStyle.AllKeywordRecords;
                    }
                }
            }

            else
            {
                // these properties are referring to the document resulting from the split operation, if any.
                properties.DocumentProperties.DocumentType = DocumentType.GetDocumentTypes(session.DataSourceName).Find(resumedTask.SplitDocumentTypeID);
                // This branch reads every split value from resumedTask, so it requires a non-null
                // resumed task; Execute only reaches it in the automatic style, where it is not
                // used.
                properties.SystemProperties.DocumentDate = resumedTask.SplitDocumentDate;
                // The page ranges from the client are parsed as one-based page numbers.
                properties.PageLayoutProperties.PageRange = PageRangeSet.FromOneBasedString(resumedTask.PageRanges);
                properties.PageLayoutProperties.DeletePagesFromSourceRendition = resumedTask.DeleteFromSource;

                // this will honor the keydata if it is empty
                properties.KeywordProperties.KeywordRecords = new KeywordRecordList(resumedTask.KeywordRecords.Cast<KeywordRecord>());
            }

            // The caller passes these properties unchanged to SplitDocument.
            return properties;
        }

        /// <summary>
        /// Performs the document split on this rendition using the properties provided.
        /// </summary>
        /// <param name="session">Meldanix.Core session</param>
        /// <param name="rendition">rendition to split</param>
        /// <param name="config">configuration</param>
        /// <param name="args">task execution args</param>
        /// <param name="properties">The properties.</param>
        /// <returns>A suspended task result for chaining, if any</returns>
        /// <exception cref="System.ArgumentNullException">session;session is null</exception>
        /// <exception cref="System.ArgumentNullException">rendition;rendition is null</exception>
        /// <exception cref="System.ArgumentNullException">config;config is null</exception>
        /// <exception cref="System.ArgumentNullException">args;args is null</exception>
        /// <exception cref="System.ArgumentNullException">properties;properties is null</exception>
        private ExecutionResult SplitDocument(
            Session session, 
            Rendition rendition, 
            TaskConfiguration config, 
            ITaskExecutionArgs args, 
            DocumentStorageProperties properties)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(properties, nameof(properties));

            // A new storage provider is created for each split from the session passed in.
            var storageProvider = new StorageProvider(session);

            DocumentList newDocuments = null;

            // Both privilege overrides last only for the split call and are disposed in reverse
            // order when it returns or throws.
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.AddDocuments))
            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.AllowKeywordModificationOverride))
            {
                newDocuments = storageProvider.SplitDocument(rendition, properties);
            }

            // The handles are filled before the life-cycle step, so new documents already carry
            // and store their handle keywords when they enter a life cycle.
            if (config.FillDocumentHandle)
            {
                FillDocumentHandle(session, rendition.Document, newDocuments, args.WorkflowTrace);
            }

            if (config.InitiateWorkflow)
            {
                var suspend = AddResultDocumentsToWorkflow(session, newDocuments, args, config);
                if (suspend != null)
                {
                    return new ExecutionResult(suspend);
                }
            }

            // Null tells the caller to carry on; a non-null result carries the suspended
            // container.
            return null;
        }

        /// <summary>
        /// Fills the document handle with resulting document IDs from the document split operation
        /// </summary>
        /// <param name="session">Meldanix.Core session</param>
        /// <param name="document">source document</param>
        /// <param name="newDocuments">new documents from the split operation</param>
        /// <param name="trace">workflow trace</param>
        private void FillDocumentHandle(Session session, Meldanix.Core.Document document, DocumentList newDocuments, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(newDocuments, nameof(newDocuments));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            // The source gets handle keywords only if its document type includes the
            // DocumentHandling system keyword type.
            bool fillDocumentHandle = document.DocumentType.KeywordTypes.Find(Convert.ToInt64(Meldanix.Keywords.SystemKeywordTypes.DocumentHandling)) != null;

            foreach (Meldanix.IDocument newDocument in newDocuments)
            {
                if (fillDocumentHandle)
                {
                    // The source receives one handle keyword per new document, holding that
                    // document's ID as a decimal.
                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, trace, document, Convert.ToInt64(Meldanix.Keywords.SystemKeywordTypes.DocumentHandling), Convert.ToDecimal(newDocument.ID));
                }

                // Each new document whose type allows it gets a back-reference to the source and
                // is stored right away.
                if (newDocument.DocumentType.KeywordTypes.Find(Convert.ToInt64(Meldanix.Keywords.SystemKeywordTypes.DocumentHandling)) != null)
                {
                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument(session, trace, (IWorkItemWithKeywords)newDocument, Convert.ToInt64(Meldanix.Keywords.SystemKeywordTypes.DocumentHandling), Convert.ToDecimal(document.ID));
                    WorkflowServerUtils.StoreDocument(session, (IWorkItem)newDocument, StorageType.Normal, StorageOptions.Keywords | StorageOptions.PersistUserIdentity, true);
                }
            }
            
            // The source is stored once after the loop, and only when it could have received
            // handles, so an empty list stores nothing.
            if (fillDocumentHandle && newDocuments.Count > 0)
            {
                WorkflowServerUtils.StoreDocument(session, document, StorageType.Normal, StorageOptions.Keywords | StorageOptions.PersistUserIdentity, true);
            }
        }

        /// <summary>
        /// Adds the newly created documents to a suspended task result for final split approval
        /// </summary>
        /// <param name="session">Meldanix.Core session</param>
        /// <param name="documents">resulting document collection</param>
        /// <param name="args">task execution args</param>
        /// <param name="configuration">configurations</param>
        /// <returns>A suspended task for the client to allow approval of the document split</returns>
        private ISuspendedTask AddResultDocumentsToWorkflow(Session session, DocumentList documents, ITaskExecutionArgs args, TaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(documents, nameof(documents));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            ISuspendedTask suspend = null;
            if (documents != null)
            {
                foreach (Meldanix.Core.Document resultingDocument in documents)
                {
                    // Documents after the first one whose life-cycle addition suspends are not
                    // added to life cycles in this call.
                    var documentSuspend = _workflowService.AddWorkItemToLifeCycles(session, resultingDocument, args.AllowedSuspendedTaskTypes, args.ScopedPropertyBag);
                    if (documentSuspend != null)
                    {
                        suspend = new SuspendedTaskContainer(documentSuspend);
                        break;
                    }
                }
            }

            return suspend;
        }

        /// <summary>
        /// Returns the rendition to split, or null when none fits; PDF or image is chosen by
        /// SplitPDF, and both use the latest revision only.
        /// </summary>
        private Rendition FindRendition(Session session, Meldanix.Core.Document document, TaskConfiguration configuration, IWorkflowTrace trace)
        {

            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));


            Func<Meldanix.Core.Document, Rendition> findImageRendition = d =>
            {
                Rendition imageRendition = null;

                // An image rendition is one that has pages and whose first page has the image
                // display type.
                var imageFilePageRenditions = d.LatestRevision.Renditions.Cast<Rendition>()
                    .Where(r => r.Pages.Count > 0 && r.Pages[0].DisplayTypeID == DisplayType.Image);

                if (imageFilePageRenditions != null)
                {
                    int imageCount = imageFilePageRenditions.Count();
                    // A lone Image Rendered PDF rendition cannot be split, so it is traced and
                    // null is returned; when it sits beside another image rendition, the other one
                    // is chosen.
                    if (imageCount == 1 && imageFilePageRenditions.First().FileType.FileTypeID == FileTypes.ImageRenderedPdf)
                    {
                        trace.Write("Pages of an Image Rendered PDF may only be flipped and rotated, other operations are not supported.");
                    }
                    else
                    {
                        imageRendition = imageFilePageRenditions.FirstOrDefault(r => r.FileType.FileTypeID != FileTypes.ImageRenderedPdf);
                    }
                }

                return imageRendition;
            };

            Func<Meldanix.Core.Document, Rendition> findPDFRendition = d =>
            {
                // Takes the first rendition of the PDF file type that has at least one page.
                return d.LatestRevision.Renditions.Cast<Rendition>().Where(r => r.Pages.Count > 0 && r.FileTypeID == (long)FileTypes.PDF).FirstOrDefault();
            };

            Rendition rendition = null;

            // The SplitRendition privilege override lasts only while the renditions are read.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.SplitRendition))
            {
                if (configuration.SplitPDF)
                {
                    rendition = findPDFRendition(document);
                }
                else
                {
                    rendition = findImageRendition(document);
                }
            }

            return rendition;
        }
        #endregion methods
    }
}
