/*
 * Converts a work item's document into a PDF or image file. The result is saved either as a new
 * rendition on the document's latest revision or as a new document of a configured type, which can
 * inherit keywords and notes and can be added to life cycles. Execute checks pages, whether the
 * source can be converted, the target type and any existing rendition. It then builds generator
 * properties and runs the rendition generator under temporary privilege overrides. Failures are
 * written to the workflow trace. Configuration errors always propagate, and other failures
 * propagate only when configured to. Resume continues a life cycle task that Execute returned as
 * pending.
 */
using Meldanix.Logging;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile;
using System;
using System.Collections.Generic;
using static Meldanix.Workflow.Tasks.Actions.CreatePdfTiffFile.TaskConfiguration;

namespace Meldanix.Workflow.Core.Tasks.Actions.CreatePdfTiffFile
{
    /// <summary>
    /// Task action whose work item is resolved to a core Document; its three dependencies are
    /// injected once and kept for the lifetime of the instance.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Each dependency is checked by Guard before assignment, so a null argument fails
        /// construction instead of failing later inside Execute or Resume.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils,
                         ILegacyWorkflow legacyWorkflow,
                         IWorkflowService workflowService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));
            Guard.VerifyArgumentNotNull(workflowService, nameof(workflowService));

            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _workflowService = workflowService;
        }

        /// <summary>
        /// Returns ExecutionResult.None on every path except one: when a newly created document is
        /// added to life cycles and a pending task comes back, the result wraps that task for later
        /// resumption.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession sessionIn,
                                                IWorkItem item,
                                                IQueue queue,
                                                TaskConfiguration configuration,
                                                ITaskExecutionArgs args)
        {
            // The queue goes to DoNotVerify and is never read here; every other argument must be
            // non-null.
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast throws InvalidCastException unless the session is the core Session type,
            // which the privilege overrides and the data source lookup below need.
            var session = (Meldanix.Core.Session)sessionIn;
            Meldanix.Core.Document document = _taskExecutionUtils.WorkItems.GetWorkItemAs<Meldanix.Core.Document>(item);
            var result = ExecutionResult.None;
            // Status starts as Fail and becomes Success only after the generator returns. Every
            // early return, every swallowed failure and the read-only-keyword skip therefore leave
            // it as Fail.
            args.LastExecutionStatus = LastExecutionStatus.Fail;

            // When the item's keywords are read-only, nothing is generated and the method falls
            // through to return None.
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                // True means a new document of the configured type; false means a new rendition on
                // the existing document.
                var saveAsNewRenditionOrDocument = configuration.IsSavedAsNewDocument;
                Meldanix.IDocument newPdfTiffDocument = null;

                try
                {
                    Meldanix.Core.Rendition rendition;
                    // View and FileRetrieval checks are bypassed only while the default rendition
                    // is read; disposing the scope at the end of the using block ends the
                    // override.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<Meldanix.DocumentPrivilege>
                    {
                        Meldanix.DocumentPrivilege.View,
                        Meldanix.DocumentPrivilege.FileRetrieval
                    }))
                    {
                        rendition = document.DefaultRenditionOfLatestRevision;
                    }

                    // A null or empty page list throws into the outer catch, which traces the
                    // message a second time and rethrows only when BreakProcessingOnFailure is
                    // set.
                    if (rendition.Pages == null || rendition.Pages.Count == 0)
                    {
                        var warning = $"'Doc - Create PDF/TIFF File for This Document' was not executed because the" +
                                     $" document with ID: ({document.ID}) has no pages";
                        args.WorkflowTrace.Write(warning);
                        throw new Exception(warning);
                    }
                    // The first page's extension is used only in the incompatibility message
                    // below.
                    var fileExtension = rendition.Pages[0].FileTypeXExtensionMimeType.FileExtension;

                    bool isSourceFileTypeCompatible;

                    // The source check depends on the target: PDF output needs CanConvertToPDF,
                    // and any other target needs CanConvertToImage.
                    if (configuration.TargetFileType == PdfTiffGenerationTargetFileType.GeneratePDF)
                    {
                        isSourceFileTypeCompatible = rendition.FileType.CanConvertToPDF;
                    }
                    else
                    {
                        isSourceFileTypeCompatible = rendition.FileType.CanConvertToImage;
                    }

                    if (!isSourceFileTypeCompatible)
                    {
                        var warning = $"'Doc - Create PDF/TIFF File for This Document' was not executed because the" +
                                     $" document with ID: ({document.ID}) has invalid extension '{fileExtension}'";
                        args.WorkflowTrace.Write(warning);
                        throw new Exception(warning);
                    }

                    Meldanix.Core.DocumentType targetType = null;

                    if (saveAsNewRenditionOrDocument)
                    {
                        // An ID of zero or below counts as unconfigured and skips the lookup. For
                        // example, ID 0 gives null, which raises TaskTypeConfigurationException;
                        // the catch further down rethrows that whatever BreakProcessingOnFailure
                        // says.
                        targetType = configuration.DocumentTypeID <= 0
                                   ? null
                                   : Meldanix.Core.DocumentType.GetDocumentTypes(session.DataSourceName).Find(configuration.DocumentTypeID);

                        if (targetType is null)
                        {
                            var msg = "Document Type is not configured";
                            args.WorkflowTrace.Write(msg);
                            throw new TaskTypeConfigurationException(msg);
                        }
                    }
                    else
                    {
                        // For a rendition the target type is the document's own type, which must
                        // be renditionable.
                        targetType = document.DocumentType;

                        if (!targetType.IsRenditionable)
                        {
                            var fails = $"The document type of the primary document[#{document.ID}] should be renditionable to save \"As Rendition of Active Document\"!";
                            args.WorkflowTrace.Write(fails);
                            throw new Exception(fails);
                        }

                        Meldanix.FileTypes renditionFileType;
                        string prompt;
                        if (configuration.TargetFileType == PdfTiffGenerationTargetFileType.GeneratePDF)
                        {
                            renditionFileType = Meldanix.FileTypes.PDF;
                            prompt = "PDF";
                        }
                        else
                        {
                            renditionFileType = Meldanix.FileTypes.Image;
                            prompt = "Image";
                        }

                        using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.View))
                        {
                            // The FileTypes value, cast to long, is the key into the revision's
                            // renditions. If a rendition of that type already exists, the method
                            // traces it and returns None without throwing, so the status stays
                            // Fail.
                            if (document.LatestRevision.Renditions.Find((long)renditionFileType) != null)
                            {
                                args.WorkflowTrace.Write($"Failed to create PDF/Tiff file: document[#{document.ID}] has already had rendition of {prompt} file type");
                                return ExecutionResult.None;
                            }
                        }
                    }

                    // Keywords are inherited only when a new document is created; a new rendition
                    // never receives a keyword record list.
                    var inheritKeywordsFromPrimaryDocument = saveAsNewRenditionOrDocument
                                              && configuration.AreKeywordsInherited;

                    Meldanix.Common.Core.Keywords.KeywordRecordList keywordRecordsList = null;

                    if (inheritKeywordsFromPrimaryDocument)
                    {
                        // A document of the target type is created here only to receive the copied
                        // keywords; its KeywordRecords are then passed to the generator.
                        Meldanix.Core.Document newDocument = targetType.CreateDocument(session);
                        IKeywordRecordCopyCreationStrategy keywordRecordCopyStrategy = new KeywordRecordCopyCreationStrategy();
                        // Either only the keyword types listed by ID in
                        // InheritSelectedKeywordTypes are copied, or every keyword of the source
                        // document is. Both paths use the same copy strategy and no extra options.
                        if (configuration.AreOnlySelectedKeywordsInherited)
                        {
                            var kwTypeList = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(session.DataSourceName,
                                                                                                configuration.InheritSelectedKeywordTypes);
                            _taskExecutionUtils.Keywords.CopyKeywordsToOtherDocument(session,
                                                                                     args.WorkflowTrace,
                                                                                     document,
                                                                                     newDocument,
                                                                                     kwTypeList,
                                                                                     CopyKeywordsOptions.None, keywordRecordCopyStrategy);
                        }
                        else
                        {
                            _taskExecutionUtils.Keywords.CopyAllKeywordsToOtherDocument(session,
                                                                                        args.WorkflowTrace,
                                                                                        document,
                                                                                        newDocument,
                                                                                        CopyKeywordsOptions.None,
                                                                                        keywordRecordCopyStrategy);
                        }

                        keywordRecordsList = newDocument.KeywordRecords;
                    }

                    try
                    {
                        var generatorProps = new Meldanix.Core.PdfTiffRenditionGeneratorProperties();
                        //Whether PDF file or TIFF file to be generated
                        generatorProps.TargetFileType = (Meldanix.Core.PdfTiffRenditionGeneratorProperties.TargetFileTypeEnum)configuration.TargetFileType;
                        //Whether colr kept
                        generatorProps.KeepColor = configuration.IsColorKept;
                        //Dpi of new files
                        generatorProps.DPI = configuration.DPI;
                        //Whether the newly generated rendition to be stored as new rendition or a new one
                        generatorProps.StoredAsNew = saveAsNewRenditionOrDocument;
                        //Document Type for the new rendition/document
                        generatorProps.DocumentType = targetType;
                        //Whether keywords of original rendition to be inherited to the new one
                        generatorProps.InheritKeys = inheritKeywordsFromPrimaryDocument;
                        //Keyword records to be used by the generator
                        generatorProps.KeywordRecords = keywordRecordsList;
                        //Storage Option
                        generatorProps.StorageOptions = Meldanix.Core.StorageOptions.NativeView
                            | Meldanix.Core.StorageOptions.DefaultView | Meldanix.Core.StorageOptions.NewRevision;
                        //Whether the notes of original rendition should be copied to new rendition/document
                        generatorProps.InheritNotes = saveAsNewRenditionOrDocument
                                  && configuration.AreNotesInherited;
                       

                        // Only rendition mode sets a target revision: the new rendition goes onto
                        // the source document's latest revision, which is read under a temporary
                        // View override.
                        if (!saveAsNewRenditionOrDocument)
                        {
                            using (session.Security.OverrideDocumentTypePrivilegeChecks(Meldanix.DocumentPrivilege.View))
                            {
                                generatorProps.TargetRevision = document.LatestRevision;
                            }
                        }

                        Meldanix.Core.PdfTiffRenditionGenerator generator;
                        // The SuppressPublishingPrompt and BypassCheckOut client privileges are
                        // overridden while the generator is both constructed and run.
                        using (session.Security.OverrideClientPrivilegeChecks(new List<Meldanix.ClientPrivilege> { Meldanix.ClientPrivilege.SuppressPublishingPrompt, Meldanix.ClientPrivilege.BypassCheckOut }))
                        {
                            generator = new Meldanix.Core.PdfTiffRenditionGenerator(session, document, generatorProps);
                            // The returned document is kept for the life cycle step below, which
                            // uses it only when a new document was requested.
                            newPdfTiffDocument = generator.Process();
                        }
                    }
                    catch (Exception meldanixException)
                    {
                        // A platform exception has its inner message traced and is rewrapped in a
                        // plain Exception that keeps the original as inner. That wrapper, like any
                        // other exception, then reaches the outer catch(Exception).
                        if (meldanixException is Meldanix.Types.MeldanixException)
                        {
                            args.WorkflowTrace.Write(meldanixException.InnerException.Message);
                            throw new Exception(meldanixException.Message, meldanixException);
                        }

                        throw;
                    }

                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
                catch (TaskTypeConfigurationException)
                {
                    // Configuration errors escape unchanged, whatever BreakProcessingOnFailure
                    // says.
                    throw; //rethrow for outer level handling
                }
                catch (Exception e)
                {
                    args.WorkflowTrace.Write("'Create PDF/Tiff File' action failed: " + e.Message);
                    var obImgException = e as Meldanix.Drawing.ObImgLibException;

                    if (obImgException != null)
                    {
                        // An image library error whose native number equals this constant becomes
                        // a mismatch exception, and it is always rethrown wrapped in a plain
                        // Exception, bypassing BreakProcessingOnFailure.
                        const int ERR_UNSUPPORTED_UNKNOWN_CODE = -38;
                        if (obImgException.NativeObImgLibErrorNumber == ERR_UNSUPPORTED_UNKNOWN_CODE)
                        {
                            var newex = new Meldanix.Drawing.ObImgLibMismatchException(e);
                            throw new Exception(newex.Message, newex);
                        }
                    }

                    // Otherwise the failure is swallowed after tracing. Execution then continues
                    // to the life cycle step with newPdfTiffDocument still null if generation did
                    // not finish.
                    if (configuration.BreakProcessingOnFailure) throw; //Cascade further exception handling to outer level
                }

                // The non-short-circuiting & evaluates both flags but gives the same outcome as
                // &&: only new documents from workflow-initiating configurations enter life
                // cycles.
                if (configuration.IsWorkflowInitiated & saveAsNewRenditionOrDocument)
                {
                    if (newPdfTiffDocument != null)
                    {
                        // The generated document is cast to IWorkItem, which throws if it does not
                        // implement that interface. It is then added to life cycles using the
                        // allowed suspended task types and the scoped property bag from args.
                        ISuspendedTask pendingTask = _workflowService.AddWorkItemToLifeCycles(session,
                                                                                              (IWorkItem)newPdfTiffDocument,
                                                                                              args.AllowedSuspendedTaskTypes,
                                                                                              args.ScopedPropertyBag);
                        // A pending task is returned inside a SuspendedTaskContainer so the caller
                        // can suspend and later hand it to Resume.
                        if (pendingTask != null)
                        {
                            return new ExecutionResult(new SuspendedTaskContainer(pendingTask));
                        }
                    }
                }
            }

            // Reached with None whenever no pending task was produced.
            return result;
        }

        /// <summary>
        /// Continues a task suspended by Execute. A further pending task is wrapped again;
        /// otherwise the action counts as successful.
        /// </summary>
        public override ExecutionResult Resume(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args, ISuspendedTask resumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(resumedTask, nameof(resumedTask));

            ExecutionResult result = ExecutionResult.None;

            // The cast throws unless resumedTask is a SuspendedTaskContainer; the document and
            // configuration are not read again here.
            var pendingTaskResult = ((SuspendedTaskContainer)resumedTask).Resume(_legacyWorkflow);

            if (pendingTaskResult != null)
            {
                result = new ExecutionResult(new SuspendedTaskContainer(pendingTaskResult));
            }
            else
            {
                // Success is set only once nothing remains pending; while a task is still pending,
                // the status is left as it was.
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }

            return result;
        }

        /// <summary>
        /// Supplies the work item lookup and the keyword helpers that Execute uses.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Used only by Resume to continue suspended tasks.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;
        /// <summary>
        /// Used only to add a newly created document to life cycles.
        /// </summary>
        private readonly IWorkflowService _workflowService;
    }
}
