/*
 * Turns an email document into a plain text or HTML file and stores it either as a new document or
 * as a new rendition of the source, chosen by the SaveAsNewDocument setting. Execute checks the
 * email, reads the target format, and has CreateReformattedStream produce both the stream and its
 * FileType through MailFormatter. It then hands both to the base class store helpers inside scoped
 * privilege overrides. The outcome is reported only through args.LastExecutionStatus, which moves
 * from Error to Normal only when the store call returns an object; the method itself always
 * returns ExecutionResult.None.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Email;
using Meldanix.Core.Email.Formatting;
using Meldanix.Core.Email.Metadata;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Email.Actions.CreateDocumentFromEmail
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail.Configuration;

    /// <summary>
    /// Task worker class for the meldanix0007thirdparty.CreateDocumentFromEmail task
    /// </summary>
    internal class Execution : EmailExecutionBase<Configuration, IWorkItem>
    {

        /// <summary>
        /// Kept for resolving the work item as a document; the same instance is also passed to the
        /// base class.
        /// </summary>
        private ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Instantiates the <see cref="Execution"/> object.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils) : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, "sessionIn");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var session = (Session) sessionIn;
            // Set to Error up front, so the early return after validation, or any exception,
            // leaves the task marked as failed.
            args.LastExecutionStatus = LastExecutionStatus.Error;
            // The IDocument view is cast to the concrete Document because the metadata helper and
            // the store helpers below take it.
            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            if (!ValidateEmailContent(session, args.WorkflowTrace, document, args))
            {
                //document is not an email, or has no attachments
                return ExecutionResult.None;
            }

            // The format is stored as a long; a missing key is a configuration error, not a
            // run-time skip.
            if (!configuration.TaskConfiguration.TryGetValue<long>("EmailTargetFileFormat", out long value))
            {
                throw new TaskTypeConfigurationException("Task not correctly configured, missing target file format.");
            }

            // The cast does not check range: any number other than the Text or Html values reaches
            // the default branch of CreateReformattedStream and throws InvalidOperationException
            // there.
            var fileFormat = (EmailTargetFileFormat)value;

            // The result of TryGetValue is ignored, so whatever the out parameter holds decides
            // the branch; false selects the rendition path.
            configuration.TaskConfiguration.TryGetValue<bool>("SaveAsNewDocument", out var saveAsNewDocument);

            // These document type overrides cover both branches; the new-document branch adds
            // client and note type overrides inside it.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadDocument |
                                                                         DocumentPrivilege.CreateDocument |
                                                                         DocumentPrivilege.AddNote))
            {
                if (saveAsNewDocument)
                {
                    Document newDocument = null;
                    // The metadata is read from the default rendition of the latest revision, and
                    // the reformatted stream is created and stored before this using block
                    // disposes it.
                    using (IMailMetadata metadata =
                        MailMetadataHelper.ToMailMetadata(document.DefaultRenditionOfLatestRevision, session))
                    {
                        FileType finalFileType;
                        System.IO.Stream inputStream = CreateReformattedStream(session, metadata, fileFormat, out finalFileType);

                        // Viewing and modifying documents at client level, plus full note type
                        // rights, are granted only around the new-document store, not around the
                        // rendition store.
                        using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DocumentView |
                                                                               ClientPrivilege.DocumentModify))
                        {
                            using (session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Create |
                                                                                     NoteTypePrivilege.Delete |
                                                                                     NoteTypePrivilege.Modify |
                                                                                     NoteTypePrivilege.View))
                            {
                                newDocument = StoreNewDocumentImpl(
                                    session,
                                    configuration.TaskConfiguration,
                                    args,
                                    document,
                                    finalFileType,
                                    inputStream);
                            }
                        }
                    }

                    // A null result from the store helper is the only failure signal here; it is
                    // traced and the status stays Error.
                    if (newDocument != null)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Normal;
                    }
                    else
                    {
                        args.WorkflowTrace.Write(
                            "Task was unable to create a new document using the source document.");
                    }
                }
                else
                {
                    Rendition rendition = null;
                    using (IMailMetadata metadata =
                        MailMetadataHelper.ToMailMetadata(document.DefaultRenditionOfLatestRevision, session))
                    {
                        FileType finalFileType;
                        System.IO.Stream inputStream =
                            CreateReformattedStream(session, metadata, fileFormat, out finalFileType);

                        // Adds the reformatted file to the existing document instead of creating
                        // one; the outcome is judged by a null check, as in the other branch.
                        rendition = StoreRenditionImpl(
                            session,
                            args.WorkflowTrace,
                            document,
                            finalFileType,
                            inputStream);
                    }

                    if (rendition != null)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Normal;
                    }
                    else
                    {
                        args.WorkflowTrace.Write("Task was unable to create a rendition of the source document.");
                    }
                }

            }

            // The return value is the same on every path; callers must read
            // args.LastExecutionStatus to learn whether the store worked.
            return ExecutionResult.None;
        }

        /// <summary>
        /// Supplies extensions for the two file types this task produces (PlainText gives txt, Html
        /// gives html) and defers every other type to the base class.
        /// </summary>
        protected override string GetDefaultExtension(FileTypes fileType)
        {
            string result;

            switch (fileType)
            {
                case FileTypes.PlainText:
                    result = ExtensionString.txt;
                    break;

                case FileTypes.Html:
                    result = ExtensionString.html;
                    break;
                default:
                    result = base.GetDefaultExtension(fileType);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps the configured target format to a FileType from the session's data source and to a
        /// matching stream built by MailFormatter. Both come from the same case, so the type always
        /// describes the stream's content; unknown formats throw InvalidOperationException.
        /// </summary>
        private System.IO.Stream CreateReformattedStream(
            Session session,
            IMailMetadata mailMetadata,
            EmailTargetFileFormat emailFileFormat,
            out FileType fileType)
        {
            System.IO.Stream inputStream;
            IMailFormatter formatter = new MailFormatter();

            switch (emailFileFormat)
            {
                case EmailTargetFileFormat.Text:
                    fileType = FileType.FromID(session.DataSourceName, FileTypes.PlainText);
                    inputStream = formatter.CreatePlainTextStream(mailMetadata);
                    break;

                case EmailTargetFileFormat.Html:
                    fileType = FileType.FromID(session.DataSourceName, FileTypes.Html);
                    inputStream = formatter.CreateHtmlStream(mailMetadata);
                    break;

                default:
                    throw new InvalidOperationException("Invalid target file format detected.");
            }

            return inputStream;
        }
    }
}
