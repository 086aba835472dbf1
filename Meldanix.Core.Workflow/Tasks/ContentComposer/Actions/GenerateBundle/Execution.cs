/*
 * Runs a workflow action that asks a Content Composer service over its REST endpoint to create and
 * run a communication for a chosen system and bundle, optionally downloading the generated preview
 * documents and archiving them. Execute first resolves the system and bundle names and validates
 * the profile, the optional serialization rule and the related-document settings, then gets an
 * access token and pings the endpoint before any process is created. When a serialization rule is
 * set, the work item is serialized into a string that is sent with the create call. Without
 * preview, the process is started with fast close and closed as completed. With preview, each
 * returned file is downloaded, stored under the configured document type and recorded against a
 * persisted process record, and the process is then closed as a user abort. Failures after the
 * process exists go through MarkProcessFailed, which tries to abort and delete the remote process
 * before the exception is thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections.Immutable;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.ContentComposer;
using Meldanix.Keywords;
using Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle;
using Meldanix.Integrations.Server;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Providers;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;
using WorkItemType = Meldanix.Workflow.WorkItemType;
using ContentComposerSource = Meldanix.Common.Core.Workflow.Enumerations.ContentComposerSource;

namespace Meldanix.Core.Workflow.Tasks.ContentComposer.Actions.GenerateBundle
{
    using Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.GenerateContentComposerBundle;
    using Guard = Meldanix.Common.Guard;
    /// <summary>
    /// Workflow task execution bound to the bundle-generation configuration; every collaborator
    /// arrives through the constructor and is used only by Execute and its cleanup helper.
    /// </summary>
    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Injected dependencies, each assigned once in the constructor and only read afterwards;
        /// _composerService also carries mutable state, because Execute sets its Url before any
        /// remote call.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IContentComposerProfileProvider _composerProfileProvider;
        private readonly IContentComposerProcessProvider _composerProcessProvider;
        private readonly IContentComposerDocumentProvider _composerDocumentProvider;
        private readonly ICoreAbsDocumentStoragePropertiesProvider _storagePropertiesProvider;
        private readonly ICoreAbsStorageProviderProvider _storageProviderProvider;
        private readonly ICoreAbsDataSourceProvider _dataSourceProvider;
        private readonly Meldanix.Providers.IDocumentTypeProvider _documentTypeProvider;
        private readonly Meldanix.Providers.IFileTypeProvider _fileTypeProvider;
        private readonly IPageDataProvider _pageDataProvider;
        private readonly IKeywordTypeProvider _keywordTypeProvider;
        private readonly ICoreAbsKeywordRecordProvider _keywordRecordProvider;
        private readonly ICoreAbsEISSerializationRuleProvider _serializationRuleProvider;
        private readonly ICoreAbsOnbaseObjectFactoryProvider _onbaseObjectFactoryProvider;
        private readonly ICoreAbsEISServiceUtilProvider _eisServiceUtilProvider;
        private readonly IAbsStreamReaderProvider _streamReaderProvider;
        private readonly ICoreAbsExtensionToFileTypeMimeTypeMapProvider _extensionToFileTypeMimeTypeProvider;
        private readonly ICoreAbsSerializerOptionsProvider _serializerOptionsProvider;
        private readonly ITokenService _tokenService;
        private readonly IContentComposerService _composerService;

        /// <summary>
        /// Stores each dependency as given; none of the arguments is checked here.
        /// </summary>
        public Execution(
            ITaskExecutionUtils utils,
            IContentComposerProfileProvider composerProfileProvider,
            IContentComposerProcessProvider composerProcessProvider,
            IContentComposerDocumentProvider composerDocumentProvider,
            ICoreAbsDocumentStoragePropertiesProvider storagePropertiesProvider,
            ICoreAbsStorageProviderProvider storageProviderProvider,
            ICoreAbsDataSourceProvider dataSourceProvider,
            Meldanix.Providers.IDocumentTypeProvider documentTypeProvider,
            Meldanix.Providers.IFileTypeProvider fileTypeProvider,
            IPageDataProvider pageDataProvider,
            IKeywordTypeProvider keywordTypeProvider,
            ICoreAbsKeywordRecordProvider keywordRecordProvider,
            ICoreAbsEISSerializationRuleProvider serializationRuleProvider,
            ICoreAbsOnbaseObjectFactoryProvider onbaseObjectFactoryProvider,
            ICoreAbsEISServiceUtilProvider eisServiceUtilProvider,
            IAbsStreamReaderProvider streamReaderProvider,
            ICoreAbsExtensionToFileTypeMimeTypeMapProvider extensionToFileTypeMimeTypeProvider,
            ICoreAbsSerializerOptionsProvider serializerOptionsProvider,
            ITokenService tokenService,
            IContentComposerService composerService)
        {
            _taskExecutionUtils = utils;
            _composerProfileProvider = composerProfileProvider;
            _composerProcessProvider = composerProcessProvider;
            _composerDocumentProvider = composerDocumentProvider;
            _storageProviderProvider = storageProviderProvider;
            _storagePropertiesProvider = storagePropertiesProvider;
            _dataSourceProvider = dataSourceProvider;
            _documentTypeProvider = documentTypeProvider;
            _fileTypeProvider = fileTypeProvider;
            _pageDataProvider = pageDataProvider;
            _keywordTypeProvider = keywordTypeProvider;
            _keywordRecordProvider = keywordRecordProvider;
            _serializationRuleProvider = serializationRuleProvider;
            _onbaseObjectFactoryProvider = onbaseObjectFactoryProvider;
            _eisServiceUtilProvider = eisServiceUtilProvider;
            _streamReaderProvider = streamReaderProvider;
            _extensionToFileTypeMimeTypeProvider = extensionToFileTypeMimeTypeProvider;
            _serializerOptionsProvider = serializerOptionsProvider;
            _tokenService = tokenService;
            _composerService = composerService;
        }

        /// <summary>
        /// Validates everything it can before it contacts the remote service, then creates the
        /// communication and runs either the fast-close path or the preview path. It returns None
        /// on success and reports failure by throwing, which leaves args.LastExecutionStatus at
        /// Failure. The queue is not guarded and may be null.
        /// </summary>
        public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
        {
            // Declared at method scope and overwritten by each DownloadDocument call in the
            // preview loop, so it only ever holds the bytes of the latest file.
            byte[] documentBytes = null;
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Set to Failure first so that any exception thrown below leaves the status as
            // Failure; only the line just before the return changes it to Success.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Property bag chosen by the configured bag type. It supplies the system and bundle
            // names in PropertyBag mode, can be passed into serialization, and receives the
            // process id at the end of the preview path.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, item, args);

            var systemName = string.Empty;
            var bundleName = string.Empty;

            // The source value decides where both names come from; the system and the bundle
            // always come from the same source.
            switch ((ContentComposerSource)configuration.SystemSource)
            {
                // Literal mode takes both names directly from the configuration, with no lookup.
                case ContentComposerSource.Literal:
                    systemName = configuration.SelectedSystem;
                    bundleName = configuration.SelectedBundle;
                    break;
                case ContentComposerSource.PropertyBag:
                    // A missing key is only traced here; the blank checks below then turn it into
                    // a configuration exception, and the trace shows which key was absent.
                    if (!propertyBag.TryGetValue(configuration.SystemFromProperty, out systemName))
                    {
                        args.WorkflowTrace.Write($"Could not find Content Composer System in the property bag for key {configuration.SystemFromProperty}");
                    }

                    if (!propertyBag.TryGetValue(configuration.BundleFromProperty, out bundleName))
                    {
                        args.WorkflowTrace.Write($"Could not find Content Composer Bundle in the property bag for key {configuration.BundleFromProperty}");
                    }

                    break;
                // Any source value outside the two handled members fails fast, before any remote
                // call.
                default:
                    throw new TaskTypeConfigurationException(
                        $"Invalid Content Composer source {configuration.SystemSource}");
            }

            // Null, empty and whitespace names are all rejected, which covers both unset literal
            // values and missing property-bag entries.
            if (string.IsNullOrWhiteSpace(systemName))
            {
                throw new TaskTypeConfigurationException("Content Composer System not configured");
            }

            if (string.IsNullOrWhiteSpace(bundleName))
            {
                throw new TaskTypeConfigurationException("Content Composer Bundle not configured");
            }

            // Preview documents have to be archived somewhere, so a preview run needs a positive
            // document type ID; zero or a negative value fails here instead of later, during
            // archiving.
            if (configuration.DownloadPreview && configuration.TempDocumentID <= 0)
            {
                throw new TaskTypeConfigurationException("Document Type to store preview documents not configured");
            }

            // Validate Content Composer Profile
            var ccProfile = _composerProfileProvider.FromID(session, configuration.CCProfileID);
            // A missing profile or a blank URL is rejected, because that URL becomes the service
            // address below.
            if (ccProfile is null || string.IsNullOrWhiteSpace(ccProfile.URL))
            {
                throw new TaskTypeConfigurationException($"Invalid Content Composer Profile {configuration.CCProfileID}");
            }
            // A profile without a REST endpoint is rejected after a longer trace message that
            // explains how to replace it.
            if (!ccProfile.HasRestEndpoint)
            {
                args.WorkflowTrace.Write(
                    $"Content Composer Profile with ID {configuration.CCProfileID} uses an MWS SOAP endpoint which is no longer supported. Please create a new profile using an MWS REST API endpoint.");
                throw new TaskTypeConfigurationException($"Content Composer Profile with ID {configuration.CCProfileID} uses an MWS SOAP endpoint which is no longer supported.");
            }

            // Validate serialization rule, if configured
            ICoreAbsEISSerializationRule eisSerializationRule = null;
            // A zero or negative ID means no serialization; the rule then stays null and the
            // communication is created with an empty payload.
            if (configuration.SerializationTypeId > 0)
            {
                // Rules are matched by operation ID and the first match is used; no match is a
                // configuration error.
                eisSerializationRule = _serializationRuleProvider.GetEISSerializationRules(session.DataSourceName)
                    .Where(s => s.OperationID == configuration.SerializationTypeId).FirstOrDefault();
                if (eisSerializationRule is null)
                {
                    throw new TaskTypeConfigurationException($"Could not locate Serialization Rule with Operation ID {configuration.SerializationTypeId}");
                }
                // The rule's object type has to agree with the work item's type, because the
                // object factory below loads the item by its ID as that kind of object. For
                // example, a WorkViewObject rule on a document item throws here, while any of the
                // four document-style categories needs a document item.
                switch ((EISCategory)eisSerializationRule.Operation.ObjectType)
                {
                    // Workview items are serialized using the same document serializer
                    case EISCategory.OnBaseDocument:
                    case EISCategory.ExternalSystemPointers:
                    case EISCategory.WorkviewODBCObject:
                    case EISCategory.WorkviewPointers:
                        if (item.WorkItemType != WorkItemType.Document)
                        {
                            throw new TaskTypeConfigurationException("The selected Serialization Type is configured to serialize documents but the workflow item is not a document");
                        }
                        break;
                    case EISCategory.WorkViewObject:
                        if (item.WorkItemType != WorkItemType.WorkViewObject)
                        {
                            throw new TaskTypeConfigurationException("The selected Serialization Type is configured to serialize workview objects but the workflow item is not a workview object");
                        }
                        break;
                    case EISCategory.EISMessageItem:
                        if (item.WorkItemType != WorkItemType.EISMessage)
                        {
                            throw new TaskTypeConfigurationException("The selected Serialization Type is configured to serialize EIS message items but the workflow item is not an EIS message item");
                        }
                        break;
                    default:
                        throw new TaskTypeConfigurationException($"Unsupported EIS Serialization object type {(EISCategory)eisSerializationRule.Operation.ObjectType}");

                }
            }
            // Related documents are fetched with RelatedConfiguration, so turning them on without
            // one fails before any remote call.
            if (configuration.IncludeRelatedDocuments && configuration.RelatedConfiguration is null)
            {
                throw new TaskTypeConfigurationException("Action is configured to include related documents but no related configuration was found");
            }
            // Set before the token request and the ping, so every later service call goes to this
            // profile's endpoint.
            _composerService.Url = ccProfile.URL;
            // The async token call runs on the thread pool and Result blocks until it finishes; an
            // exception from it surfaces wrapped in an AggregateException. A null or empty token
            // is rejected next.
            var accessToken = Task.Run(() => _tokenService.GetAccessTokenAsync(Constants.ContentComposerScopes)).Result;
            if (string.IsNullOrEmpty(accessToken))
            {
                throw new ApplicationException("Failed to retrieve access token from idp");
            }
            // A failed ping stops the run before any process exists, so nothing remote needs
            // cleanup yet.
            if (!_composerService.Ping())
            {
                throw new ApplicationException($"Failed to ping MWS endpoint at {ccProfile.URL} for Content Composer Profile {ccProfile.Name} ({ccProfile.ID})");
            }
            args.WorkflowTrace.Write($"Successfully pinged MWS endpoint at {ccProfile.URL}");

            // Stays empty when no serialization rule is configured, and is passed unchanged to the
            // create call.
            var composerCommunication = string.Empty;
            if (eisSerializationRule is not null)
            {
                // Document query security checks are overridden only for the duration of loading
                // and serializing the item and its related documents.
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // Get the current object and serialize it
                    var onBaseObject = _onbaseObjectFactoryProvider.GetOnBaseObjectFactory(eisSerializationRule.Operation.ObjectType).GetObject(session, eisSerializationRule, item.ID);

                    // The options record which parts to include; the property bag is passed only
                    // when workflow properties are requested, and null otherwise.
                    var serializationOptions = _serializerOptionsProvider.Create(configuration.IncludeWorkflowProperties ? propertyBag : null,
                                                                                 configuration.IncludeCurrentDocumentDocPopURL,
                                                                                 configuration.IncludeCurrentDocumentBytes,
                                                                                 configuration.IncludeRelatedDocuments,
                                                                                 configuration.IncludeRelatedDocumentsDocPopURL,
                                                                                 configuration.IncludeRelatedDocumentBytes);

                    // Each related item is converted to a document and added to the options before
                    // the message content is built, so the content can include them.
                    if (configuration.IncludeRelatedDocuments)
                    {
                        // The related items collection is disposed at the end of this block, after
                        // every related document has been added to the options.
                        using var relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(session, item, true, args, configuration.RelatedConfiguration);
                        foreach (var doc in relatedItems.Select(r =>
                                                                    _taskExecutionUtils.WorkItems
                                                                        .GetWorkItemAs<IDocument>(r)))
                        {
                            serializationOptions.AddRelatedDocument(doc);
                        }
                    }
                    // Builds the message content from the loaded object using the rule and the
                    // options, including any related documents added above.
                    var eisMessageContent = onBaseObject.GetMessageContent(session, eisSerializationRule, serializationOptions);

                    // Now that we have the message content, serialize it to the requested format
                    var formatWriterStream = new MemoryStream();
                    // If formatting throws, the stream is closed and the exception is rethrown
                    // unchanged. On success the stream is rewound to position 0, so the reader
                    // below starts at the beginning of what was written.
                    try
                    {
                        // The writer's using block ends before the rewind, so writing is finished
                        // before the stream is read.
                        using (var eisFormatWriter =
                               _eisServiceUtilProvider.CreateFormatWriter(eisSerializationRule.Format, formatWriterStream))
                        {
                            eisMessageContent.FormatData(eisFormatWriter);
                        }

                        formatWriterStream.Position = 0;
                    }
                    catch
                    {
                        formatWriterStream.Close();
                        throw;
                    }

                    // Get values from the stream
                    using (var streamReader = _streamReaderProvider.Create(formatWriterStream))
                    {
                        // The whole formatted message is read into one string, which becomes the
                        // payload for CreateCommunication.
                        composerCommunication = streamReader.ReadToEnd();
                    }
                }
            }

            // Creates the remote process for the named system and bundle. The localized workflow
            // string and the queue's life cycle name, or an empty string when the queue is null,
            // are sent with the payload. The returned processId identifies the process in every
            // later call.
            if (!_composerService.CreateCommunication(accessToken, systemName, bundleName,
                    Strings.GetString("STR_RC_WORKFLOW"), queue?.LifeCycle.NameLocalized ?? string.Empty,
                    composerCommunication, out var processId))
            {
                throw new ApplicationException("Failed to create Content Composer process");
            }

            args.WorkflowTrace.Write($"Successfully created process with id {processId}");
            // If we are not downloading any preview documents, start execution of communication
            if (!configuration.DownloadPreview)
            {
                // Non-preview path: the process is started with FastClose and then closed as
                // Completed. The two out values are only needed for preview, so they are discarded
                // here.
                if (_composerService.StartCommunication(accessToken, processId, StartCommand.FastClose, out _, out _))
                {
                    args.WorkflowTrace.Write($"Sucessfully started process {processId} with command {StartCommand.FastClose}");
                    // A failed close after a successful start is only logged with WriteAlways; the
                    // action still ends as Success.
                    if (_composerService.CloseCommunication(accessToken, processId, CommunicationStatus.Completed))
                    {
                        args.WorkflowTrace.Write($"Sucessfully closed process {processId} with value {CommunicationStatus.Completed}");
                    }
                    else
                    {
                        args.WorkflowTrace.WriteAlways($"Failed to close process {processId} with value {CommunicationStatus.Completed}");
                    }
                }
                else
                {
                    // A failed start first tries to abort and delete the remote process, then
                    // throws, so the status stays Failure.
                    MarkProcessFailed(_composerService, processId, accessToken);
                    throw new ApplicationException("Failed to start Content Composer process");
                }
            }
            else
            {

                // If we are downloading documents, we first need to prepare execution
                if (_composerService.StartCommunication(accessToken, processId, StartCommand.StartPreview,
                        out var documentFiles, out var orderStatusDescriptor))
                {
                    args.WorkflowTrace.Write($"Successfully created process with id {processId}");
                    // StartPreview returned the generated file list and an order status
                    // descriptor, whose Index is stored on this process record. The record is
                    // persisted before any download, so each archived document can reference its
                    // ID and a failure below can delete it.
                    var composerProcess = _composerProcessProvider.Create(processId, item, orderStatusDescriptor.Index);
                    composerProcess.Persist(session);
                    // Download each generated document
                    var extensionsAndFileTypeMimeTypes = _extensionToFileTypeMimeTypeProvider
                        .GetExtensionToFileTypeMimeTypeMap(session.DataSourceName);
                    // Archive privilege checks on the document type are overridden for the whole
                    // download loop.
                    using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Archive))
                    {
                        // The storage provider, document type, date and keyword types are resolved
                        // once and shared by every downloaded file, so all files get the same
                        // document date.
                        var storageProvider = _storageProviderProvider.Create(session);
                        var docType = _documentTypeProvider.GetDocumentTypes(session.DataSourceName)
                            .Find(configuration.TempDocumentID);
                        var documentDate = _dataSourceProvider.GetDataSourceTime(session.DataSourceName);
                        // Get references to system keyword types
                        var titleKeywordType =
                            _keywordTypeProvider.GetSystemKeywordType(session.DataSourceName,
                                SystemKeywordTypes.Name);
                        // Stays null when no related keyword type is configured or the ID is not
                        // found; in that case only the title keyword is attached.
                        IKeywordType relatedKeywordType = null;
                        if (configuration.RelatedKeywordTypeID > 0)
                        {
                            relatedKeywordType =
                                _keywordTypeProvider.GetKeywordType(session.DataSourceName,
                                    configuration.RelatedKeywordTypeID);

                            if (relatedKeywordType is null)
                            {
                                args.WorkflowTrace.Write(
                                    $"Keyword Type with ID {configuration.RelatedKeywordTypeID} not found");
                            }
                        }

                        // An empty file list skips the loop; the process is then still closed and
                        // the action succeeds.
                        foreach (var mwsObject in documentFiles)
                        {
                            // Entries without a file name are skipped and do not count as
                            // failures.
                            if (string.IsNullOrEmpty(mwsObject.FileName))
                            {
                                args.WorkflowTrace.Write(
                                    $"No file name returned for {mwsObject.Name}, it is likely disabled or deactivated");
                                continue;
                            }
                            // Download document
                            var downloadAndArchiveSuccess = false;
                            // The success flag stays false unless every step up to persisting the
                            // document record completes. An exception, an unknown extension or a
                            // false return from DownloadDocument each leave it false and abort the
                            // whole preview.
                            try
                            {
                                // Example: "letter.pdf" gives ".pdf" and then "pdf", which is the
                                // key looked up next. A name without an extension gives an empty
                                // string, Substring(1) throws, and the catch below sends that file
                                // down the abort path.
                                var extension = Path.GetExtension(mwsObject.FileName).Substring(1);
                                if (!extensionsAndFileTypeMimeTypes.ContainsKey(extension))
                                {
                                    throw new ApplicationException(
                                        $"File extension .{extension} not recognized as a valid file type");
                                }

                                // The map entry supplies the file type ID used to resolve the file
                                // type that the document is stored with.
                                var extToFileTypeMimeType = extensionsAndFileTypeMimeTypes[extension];
                                var fileType = _fileTypeProvider.GetFileType(session.DataSourceName,
                                    extToFileTypeMimeType.FileTypeID);
                                // Get document from MWS
                                if (_composerService.DownloadDocument(accessToken, processId, mwsObject.FileName,
                                        out documentBytes))
                                {
                                    // Reached only when the download returned true; a false return
                                    // skips archiving and leaves the success flag false.
                                    args.WorkflowTrace.Write(
                                        $"Sucessfully downloaded document {mwsObject.Name} {mwsObject.FileName} from Content Composer");
                                    // Archive to OnBase
                                    // We need to explicitly set a file type when storing a document with byte data, otherwise, onbase will not know the format
                                    var documentStorageProperties = _storagePropertiesProvider.Create();
                                    documentStorageProperties.DocumentType = docType;
                                    documentStorageProperties.FileType = fileType;
                                    // Set document date
                                    documentStorageProperties.DocumentDate = documentDate;
                                    // Set keywords
                                    var keywords = new List<IKeyword>();
                                    // Set title
                                    var titleKeyword = titleKeywordType.CreateKeyword(session);
                                    // Every stored document gets the file's title as its name
                                    // keyword value.
                                    titleKeyword.SetValue(mwsObject.Title);
                                    keywords.Add(titleKeyword);
                                    if (relatedKeywordType is not null)
                                    {
                                        var processIdKeyword = relatedKeywordType.CreateKeyword(session);
                                        // If a keyword instance cannot be created, the document is
                                        // still stored without it and a trace records the keyword
                                        // type ID.
                                        if (processIdKeyword is not null)
                                        {
                                            // The keyword value is the process record's
                                            // ComposerProcessID, the same value later written to
                                            // the property bag.
                                            processIdKeyword.SetValue(composerProcess.ComposerProcessID);
                                            keywords.Add(processIdKeyword);
                                        }
                                        else
                                        {
                                            args.WorkflowTrace.Write(
                                                $"Could not create keyword instance for keyword type ID {relatedKeywordType.ID}");
                                        }
                                    }

                                    // Keyword records for the configured document type are built
                                    // from the title keyword and the optional process keyword.
                                    documentStorageProperties.KeywordRecords =
                                        _keywordRecordProvider.CreateRecordListFromKeywordListFillRecordsWithBlankKeywords(
                                            session,
                                            docType, keywords);
                                    IDocument archivedDocument;
                                    // The page data wraps the downloaded bytes together with the
                                    // extension and is disposed as soon as the document has been
                                    // stored.
                                    using (var pageData =
                                           _pageDataProvider.CreatePageDataOnBytes(documentBytes, extension))
                                    {
                                        archivedDocument = storageProvider.StoreNewDocument(pageData,
                                            documentStorageProperties);
                                    }

                                    args.WorkflowTrace.Write(
                                        $"Successfully archived onbase document ({archivedDocument.ID}) {archivedDocument.NameLocalized}");
                                    // Add to dataset of generated documents
                                    _composerDocumentProvider
                                        .Create(archivedDocument.ID, mwsObject.FileName, composerProcess.ID)
                                        .Persist(session);
                                    // Set only after the record linking the archived document, the
                                    // file name and the process record ID has been persisted.
                                    downloadAndArchiveSuccess = true;
                                }
                            }
                            catch (Exception e)
                            {
                                // Errors are logged and not rethrown, so the check below decides
                                // the outcome and does the cleanup.
                                ErrorViewerWriter.Write(e, null, Microsoft.Extensions.Logging.LogLevel.Error);
                            }

                            // If we were unable to archive any document, abort the entire preview
                            if (!downloadAndArchiveSuccess)
                            {
                                // Remove downloaded file data
                                composerProcess.Delete(session);
                                // Cleanup order: the local process record is deleted first, then
                                // the remote process is aborted and deleted, then the exception
                                // ends the loop and leaves the status at Failure.
                                MarkProcessFailed(_composerService, processId, accessToken);
                                throw new ApplicationException(
                                    $"Failed to download and archive bundle document {mwsObject.Name} ({mwsObject.FileName})");
                            }
                        }
                    }

                    // Close MWS process
                    if (_composerService.CloseCommunication(accessToken, processId,
                            CommunicationStatus.UserAbort)) // Use user abortion because we don't necessarily want to follow the Output Actions defined in MWS
                    {
                        // The close result only affects the trace; both outcomes continue to the
                        // property-bag step and finish with Success.
                        args.WorkflowTrace.Write(
                            $"Successfully closed process {processId} with status {CommunicationStatus.UserAbort}");
                    }
                    else
                    {
                        args.WorkflowTrace.Write(
                            $"Failed to close process {processId} with status {CommunicationStatus.UserAbort}");
                    }

                    // The process id is written to the property bag only when a property name is
                    // configured; a blank name skips this step.
                    if (!string.IsNullOrWhiteSpace(configuration.DownloadPropertyName))
                    {
                        // Set the variable
                        propertyBag.Set(configuration.DownloadPropertyName, composerProcess.ComposerProcessID);
                    }
                }
                else
                {
                    // When StartPreview fails, the remote process is cleaned up as on the
                    // fast-close path, and the method throws before any local record is persisted.
                    MarkProcessFailed(_composerService, processId, accessToken);
                    throw new ApplicationException("Failed to start Content Composer process.");
                }
            }

            // Reached only when nothing above has thrown, on either the fast-close or the preview
            // path.
            args.LastExecutionStatus = LastExecutionStatus.Success;

            // Both successful paths return None; results are passed on through args and the
            // property bag.
            return ExecutionResult.None;
        }

        /// <summary>
        /// Cleanup helper: it closes the process as Aborted and then deletes it, logging each
        /// failure instead of throwing, so the caller's own exception is the one that propagates.
        /// The delete is attempted even when the close fails.
        /// </summary>
        private void MarkProcessFailed(IContentComposerService service, string processId, string accessToken)
        {
            // deleting is only supported on completed and aborted processes, so just abort
            if (!service.CloseCommunication(accessToken, processId, CommunicationStatus.Aborted))
            {
                ErrorViewerWriter.WriteMessage(
                    Microsoft.Extensions.Logging.LogLevel.Error,
                    $"Failed to close process {processId} with status {CommunicationStatus.Aborted}");
            }
            if (!service.DeleteCommunication(accessToken, processId))
            {
                ErrorViewerWriter.WriteMessage(
                    Microsoft.Extensions.Logging.LogLevel.Error,
                    $"Failed to delete process {processId}");
            }
        }
    }
}
