/*
 * Strips attachments from an email work item and saves the result in the form that the task's
 * SaveType setting picks: a new document, a new revision, or an overwrite of the existing
 * rendition. Execute first checks the source with ValidateEmailContent from EmailExecutionBase. It
 * then builds one attachment-free stream with CreateMailStreamNoAttach and hands it to the
 * matching Store*Impl helper, each inside its own privilege override scope. Execution status
 * starts as Failure and becomes Success only when the chosen helper returns a non-null result. A
 * missing or unknown save type throws instead.
 */
using System;
using System.IO;
using Meldanix.Common;
using Meldanix.Core.Email.Formatting;
using Meldanix.Core.PlatterManagement;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Email.Actions.RemoveAttachmentsFromEmail
{
    using SaveType = Configuration.Email.Actions.RemoveAttachmentsFromEmail.SaveType;

    /// <summary>
    /// Provides an execution pathway for the Remove Attachments From Email task.
    /// </summary>
    /// <seealso cref="IbpmTaskTypeExecution{IWorkItem, Configuration}" />
    internal class Execution : EmailExecutionBase<
        Configuration.Email.Actions.RemoveAttachmentsFromEmail.Configuration,
        IWorkItem>
    {
        /// <summary>
        /// Kept here as well as in the base class so that this task can reach the work item helpers
        /// directly.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Initializes an instance of <see cref="Execution"/> class with the specified task execution utils.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utilities.</param>
        public Execution(ITaskExecutionUtils taskExecutionUtils)
            : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="sessionIn">The session.</param>
        /// <param name="item">The item.</param>
        /// <param name="queue">The queue.</param>
        /// <param name="configuration">The configuration.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Meldanix.Workflow.Tasks.ExecutionResult.None.</returns>
        /// <exception cref="TaskTypeConfigurationException">
        /// Task not correctly configured, missing save type.
        /// </exception>
        /// <exception cref="InvalidOperationException">
        /// Invalid save type detected.
        /// </exception>
        public override ExecutionResult Execute(ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration.Email.Actions.RemoveAttachmentsFromEmail.Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            #region local variable declarations

            var session = (Session)sessionIn;
            // Failure is the default, so every path that does not end in a stored result reports
            // Failure. That includes failed validation and a null store result, and also an
            // exception thrown below.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            #endregion

            var sourceDocument = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            if (ValidateEmailContent(session, args.WorkflowTrace, sourceDocument, args))
            {
                // The result of TryGetValue is ignored, which makes IncludeEmbedded optional,
                // unlike SaveType below, which is required. The value decides whether embedded
                // items are stripped too.
                configuration.TaskConfiguration.TryGetValue("IncludeEmbedded", out bool removeEmbedded);

                if (!configuration.TaskConfiguration.TryGetValue("SaveType", out long saveType))
                {
                    throw new TaskTypeConfigurationException(
                        "Task not correctly configured, missing save type.");
                }
                // The configured long is cast straight to the enum. A number with no matching
                // SaveType member still converts and reaches the final else branch, which throws.
                var currentSaveType = (SaveType)saveType;
                // The outer override lets the task read the source pages and create content even
                // if the session's user lacks those document type rights. Each branch adds its own
                // narrower override on top.
                using (session.Security.OverrideDocumentTypePrivilegeChecks(
                    DocumentPrivilege.ExpandedViewAnnotationHistory | DocumentPrivilege.ViewPages | DocumentPrivilege.Create))
                {
                    // The file type of the source's default rendition is reused for the output, so
                    // an MSG input is stored as MSG and an EML input as EML. GetDefaultExtension
                    // turns that file type into the page extension.
                    var defaultRenditionFileType = sourceDocument.DefaultRenditionOfLatestRevision.FileType;
                    // The stripped stream is built once, before branching, so all three save types
                    // store the same content.
                    var renditionPageData = CreateMailStreamNoAttach(session, sourceDocument, removeEmbedded);

                    if (currentSaveType == SaveType.NewDocument)
                    {
                        Document newDocument = null;
                        
                        // Client and note type overrides wrap only the new-document path, because
                        // StoreNewDocumentImpl may copy notes when InheritNotes is configured.
                        using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.Library | ClientPrivilege.Notes))
                        {
                            using (session.Security.OverrideNoteTypePrivilegeChecks(Meldanix.NoteTypePrivilege.Public | Meldanix.NoteTypePrivilege.Private | Meldanix.NoteTypePrivilege.Systemguided | Meldanix.NoteTypePrivilege.Workflow))
                            {
                                newDocument = StoreNewDocumentImpl(
                                    session,
                                    configuration.TaskConfiguration,
                                    args,
                                    sourceDocument,
                                    defaultRenditionFileType,
                                    renditionPageData);
                            }
                        }

                        // StoreNewDocumentImpl returns whatever the storage provider gave back, so
                        // a null here means nothing was created.
                        if (newDocument == null)
                        {
                            args.WorkflowTrace.Write("Task was unable to create a new document using the source document.");
                        }
                        else
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                        }
                    }
                    else if (currentSaveType == SaveType.Revision)
                    {
                        Revision newRevision = null;
                        // StoreRevisionImpl returns null for a document type that is not
                        // revisable, which leads to the trace message below.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.AddRevision))
                        {
                            newRevision = StoreRevisionImpl(
                                session,
                                args.WorkflowTrace,
                                sourceDocument,
                                defaultRenditionFileType,
                                renditionPageData);
                        }
                            
                        if (newRevision == null)
                        {
                            args.WorkflowTrace.Write("Task was unable to create a new revision of the source document.");
                        }
                        else
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                        }
                    }
                    else if (currentSaveType == SaveType.Overwrite)
                    {
                        Rendition newRendition = null;
                        // StoreOverwriteImpl only runs for document types that are not revisable,
                        // so for any given document type only one of the Revision and Overwrite
                        // branches can get past its helper's type check.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.OverWriteRevision))
                        {
                            newRendition = StoreOverwriteImpl(
                                session,
                                args.WorkflowTrace,
                                sourceDocument,
                                defaultRenditionFileType,
                                renditionPageData);
                        }

                        if (newRendition == null)
                        {
                            args.WorkflowTrace.Write("Task was unable to overwrite the working rendition of the source document.");
                        }
                        else
                        {
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                        }
                    }
                    else
                    {
                        throw new InvalidOperationException(
                            $"Invalid save type '{currentSaveType}' detected.");
                    }
                }

            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Reads page 0 of the latest revision's default rendition, which holds the whole message
        /// file, and passes it with its file extension to MailFormatter to get a copy without
        /// attachments. The retrieved stream is disposed when the using block ends, and only the
        /// formatter's result is returned.
        /// </summary>
        private Stream CreateMailStreamNoAttach(
            Session session,
            Document sourceDocument,
            bool removeEmbedded)
        {
            Stream mailStream = null;
            var defaultRendition = sourceDocument.DefaultRenditionOfLatestRevision;
            using (var tempStream = Factory.GetRetrieval(session)
                .GetDocStream(defaultRendition.Pages[0]))
            {
                mailStream = new MailFormatter().CreateMailStreamNoAttach(
                    tempStream, defaultRendition.FileExtension, removeEmbedded);
            }
            return mailStream;
        }
    }
}
