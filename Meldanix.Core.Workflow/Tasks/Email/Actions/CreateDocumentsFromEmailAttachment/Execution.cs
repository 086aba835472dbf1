/*
 * Creates one new document per attachment of an email document, and/or copies attachment details
 * into a workflow property bag, driven by mappings in the task configuration. Execute checks the
 * email, resolves the target document type, and splits the mappings into keyword mappings and
 * attachment mappings. Keyword mappings go through PreBuildKeywords once and then through a
 * per-attachment store in ExecuteKeywordMappingImpl. Attachment mappings go to
 * ExecuteAttachmentMappingImpl, which gathers values across all attachments before writing the
 * bag. Both paths share one opened mail metadata object, and their boolean outcomes are combined
 * into args.LastExecutionStatus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Email.Mapping;
using Meldanix.Core.Email.Metadata;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Workflow.Tasks.Email.Actions.CreateDocumentsFromEmailAttachment
{
    using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments.Configuration;
    using Guard = Meldanix.Common.Guard;
    using Keyword = Meldanix.Common.Core.Keywords.Keyword;

    /// <summary>
    /// Defines a task execution worker that creates new documents from mail attachments.
    /// </summary>
    internal class Execution : EmailExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Used for work item conversion and for fetching the property bag that both mapping paths
        /// read or write.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        /// <summary>
        /// Converts property bag values into keywords of a given keyword type during prebuilding.
        /// </summary>
        private readonly ILegacyWorkflow _legacyWorkflow;
        /// <summary>
        /// Writes gathered attachment values into the property bag.
        /// </summary>
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Instantiates the <see cref="Execution"/> object.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utils object.</param>
        /// <param name="propertyBagService">The property bag service.</param>
        /// <param name="legacyWorkflow">The legacy workflow object.</param>
        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            ILegacyWorkflow legacyWorkflow)
            : base(taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(legacyWorkflow, nameof(legacyWorkflow));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _legacyWorkflow = legacyWorkflow;
        }

        /// <inheritdoc />
        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            Configuration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session) sessionIn;
            // Starts as Error so early returns and exceptions leave a failed status; it is
            // recomputed only at the end of Execute.
            args.LastExecutionStatus = LastExecutionStatus.Error;

            var document = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            if (!ValidateEmailContent(session, args.WorkflowTrace, document, args))
            {
                //document is not an email, or has no attachments
                return ExecutionResult.None;
            }

            DocumentType newDocumentType = null;
            // The target type must be configured with a DatabaseID above zero and must resolve in
            // the data source; a missing key, an ID of 0 and an unknown ID all end in the
            // exception below.
            if (configuration.TaskConfiguration.TryGetValue("DocTypeID", out ItemID itemId)
                && itemId.DatabaseID > 0)
            {
                newDocumentType = DocumentType.FromID(session.DataSourceName, itemId.DatabaseID);
            }

            if (newDocumentType == null)
            {
                throw new TaskTypeConfigurationException($"The Document Type is not configured correctly.");
            }

            var config = MappingConfiguration.FromConfiguration(configuration.TaskConfiguration);
            // With no mappings there is nothing to do; the task returns with the status still
            // Error.
            if (!config.PropertyMappings.HasItems())
            {
                args.WorkflowTrace.Write("No keyword or attachment mapping could be found.");
                return ExecutionResult.None;
            }

            // These Where/Cast queries are lazy, so each HasItems check and each later loop
            // re-filters config.PropertyMappings.
            IEnumerable<KeywordPropertyMapping> keywordMappings = config.PropertyMappings
                .Where(x => x.MappingType == MappingType.Keyword)
                .Cast<KeywordPropertyMapping>();

            IEnumerable<AttachmentPropertyMapping> attachmentMappings = config.PropertyMappings
                .Where(x => x.MappingType == MappingType.Attachment)
                .Cast<AttachmentPropertyMapping>();

            // Combined with &=, so either path failing gives Error; the attachment path still runs
            // after the keyword path fails. For example, keyword true and attachment false give
            // false.
            bool successful = true;
            using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ReadDocument | DocumentPrivilege.CreateDocument))
            {
                using (IMailMetadata metadata = MailMetadataHelper.ToMailMetadata(document.DefaultRenditionOfLatestRevision, session))
                {
                    if (keywordMappings.HasItems())
                    {
                        // The extra read and client overrides cover only the keyword path, which
                        // creates documents and copies keywords from the source document.
                        using (session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.Read))
                        {
                            using (session.Security.OverrideClientPrivilegeChecks(ClientPrivilege.DocumentView | ClientPrivilege.DocumentModify))
                            {
                                successful &= ExecuteKeywordMappingImpl(
                                    session,
                                    document,
                                    configuration,
                                    args,
                                    metadata,
                                    newDocumentType,
                                    keywordMappings);
                            }
                        }
                    }

                    if (attachmentMappings.HasItems())
                    {
                        successful &= ExecuteAttachmentMappingImpl(
                            session,
                            document,
                            configuration,
                            args,
                            metadata,
                            attachmentMappings);
                    }
                }
            }

            args.LastExecutionStatus = successful ? LastExecutionStatus.Normal : LastExecutionStatus.Error;

            return ExecutionResult.None;
        }

        /// <summary>
        /// Stores one new document per attachment, each carrying the prebuilt keywords plus the
        /// keywords taken from that attachment's metadata. Processing stops at the first attachment
        /// that fails and returns false; documents already stored for earlier attachments remain.
        /// </summary>
        private bool ExecuteKeywordMappingImpl(
            Session session,
            Document sourceDocument,
            Configuration configuration,
            ITaskExecutionArgs args,
            IMailMetadata mailMetdata,
            DocumentType documentType,
            IEnumerable<KeywordPropertyMapping> keywordMappings)
        {
            bool successful = true;

            // Prebuild keywords that can normally be setup with BuildDocument because it will not have to be 
            // created many times.
            List<Tuple<KeywordPropertyMapping, KeywordType>> metadataKeywordMappings;
            // Keywords that do not depend on the attachment are built once here; metadata-based
            // mappings come back separately with their destination keyword types for
            // per-attachment evaluation.
            KeywordList basicMappingKeywords = PreBuildKeywords(session, sourceDocument, configuration, args, documentType, keywordMappings, out metadataKeywordMappings);

            foreach (IAttachmentMetadata attachment in mailMetdata.Attachments)
            {
                // An attachment without an extension cannot be matched to a file type; it is
                // logged, fails the path and stops the loop, so later attachments are not stored.
                if (attachment.FileExtension == null || attachment.FileExtension == "" )
                {
                    ErrorViewerWriter.Write(-1, "Creating document from attachment named - \"" + attachment.FileName + "\" failed because it has no proper file extension", LogLevel.Error);
                    successful = false;
                    break;
                }

                DocumentStorageProperties documentStorageProperties = new DocumentStorageProperties();
                documentStorageProperties.DocumentProperties.DocumentType = documentType;
                documentStorageProperties.DocumentProperties.StorageType = StorageType.Immediate;
                // The extension selects the file type ID; a FileType that does not resolve throws,
                // and nothing in this class catches that exception.
                ExtensionToFileTypeMimeType extension = ExtensionToFileTypeMimeTypeMap.GetFileTypeToExtensionMimeType(session.DataSourceName, attachment.FileExtension);
                FileType type = FileType.FromID(session.DataSourceName, extension.FileTypeID);
                if (type == null)
                {
                    throw new InvalidOperationException("Unable to determine File Type from Attachment: File Type == null");
                }

                documentStorageProperties.SystemProperties.FileType = type;
                // The storage options ask the store to copy document properties and keyword data
                // and to run the index check silently.
                documentStorageProperties.StorageOptions = StorageOptions.CopyDocumentProperties | StorageOptions.CopyKeywordData | StorageOptions.SilentIndexCheck;
                // Each attachment gets its own clone, because the metadata keywords added below
                // would otherwise pile up in the shared prebuilt list across attachments.
                documentStorageProperties.KeywordProperties.Keywords = (KeywordList)basicMappingKeywords.Clone();

                var attachmentMappingFactory = new AttachmentMappingFactory(attachment);
                // Get all the metadata keywords mappings
                // The new document may have a column that maps differently than the source document
                // This loop will ensure keyword mapping is done correctly.

                try
                {
                    foreach (Tuple<KeywordPropertyMapping, KeywordType> map in metadataKeywordMappings)
                    {
                        KeywordPropertyMapping mapping = map.Item1;
                        KeywordType type2 = map.Item2;
                        // Reads this attachment's value for the mapping's metadata type; an empty
                        // or whitespace result is traced and that keyword is skipped.
                        string metadataKeyword = attachmentMappingFactory.Execute(mapping.MetadataType);
                        if (!string.IsNullOrWhiteSpace(metadataKeyword))
                        {

                            Keyword value = type2.CreateKeyword(session);

                            // A value that the keyword type cannot accept is dropped without a
                            // trace entry.
                            if (value.TrySetNormalizedString(metadataKeyword))
                            {
                                documentStorageProperties.KeywordProperties.Keywords.Add(value);
                            }
                        }
                        else
                        {
                            args.WorkflowTrace.Write("Unable to map '{0}' to Keyword '{1}'.", mapping.MetadataType, type2);
                        }
                    }
                }
                catch (InvalidOperationException ex)
                {
                    args.WorkflowTrace.Write(ex.Message);
                    successful = false;
                    break;
                }

                Document doc = null;
                using (Stream fileStream = new MemoryStream())
                {
                    attachment.Save(fileStream);
                    // Saving leaves the position at the end of the stream, so it is rewound before
                    // PageData reads the content.
                    fileStream.Seek(0, SeekOrigin.Begin);
                    using (PageData pageData = new PageData(fileStream, attachment.FileExtension))
                    {
                        doc = new StorageProvider(session).StoreNewDocument(pageData, documentStorageProperties);
                    }
                }

                // A null document from the store is treated as failure and ends the loop.
                if (doc == null)
                {
                    args.WorkflowTrace.Write("Unable to create document from '{0}'.", attachment.FileName);
                    successful = false;
                    break;
                }

                args.WorkflowTrace.Write("Successfully created document from '{0}'.", attachment.FileName);
            }

            return successful;
        }

        /// <summary>
        /// Sorts keyword mappings by source. Property bag values are converted through the legacy
        /// workflow utility, and source document keywords are copied from the first keyword of the
        /// inherited type. Metadata mappings are deferred into the out list for per-attachment
        /// evaluation. A mapping whose keyword type is not on the target document type, or whose
        /// source value is missing, is traced and skipped rather than failing the task.
        /// </summary>
        private KeywordList PreBuildKeywords(
            Session session,
            Document sourceDocument,
            Configuration configuration,
            ITaskExecutionArgs args,
            DocumentType newDocumentType,
            IEnumerable<KeywordPropertyMapping> keywordMappings,
            out List<Tuple<KeywordPropertyMapping, KeywordType>> metadataKeywordMappings)
        {
            var basicMappingKeywords = new KeywordList();
            // This session-level trace is the one passed to the legacy conversion; the messages in
            // this method go to args.WorkflowTrace.
            IWorkflowTrace workflowTrace = WorkflowTrace.GetWorkflowTrace(session);
            metadataKeywordMappings = new List<Tuple<KeywordPropertyMapping, KeywordType>>();

            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                sourceDocument,
                args);

            foreach (KeywordPropertyMapping mapping in keywordMappings)
            {
                // Destination keyword types are matched by the mapping's PropertyID against the
                // target document type's keyword types only.
                KeywordType destinationKeywordType = System.Linq.Enumerable.FirstOrDefault<KeywordType>(newDocumentType.KeywordTypes, x => x.ID == mapping.PropertyID);

                if (destinationKeywordType == null)
                {
                    args.WorkflowTrace.Write("Destination keyword type '{0}' does not exist on the target document type.",
                        mapping.PropertyID);
                    continue;
                }

                object value;

                switch (mapping.SourceType)
                {
                    case Source.PropertyBag:
                        if (!propertyBag.TryGetValue(mapping.PropertyNameKey, out value))
                        {
                            args.WorkflowTrace.Write("Property '{0}' does not exist in the property bag.", mapping.PropertyNameKey);
                            continue;
                        }

                        Keyword keyword = (Keyword)_legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, workflowTrace, destinationKeywordType, value);

                        if (keyword != null)
                        {
                            basicMappingKeywords.Add(keyword);
                        }
                        else
                        {
                            args.WorkflowTrace.Write(
                                "Unable to set Keyword '{0}' value from property '{1}'.",
                                destinationKeywordType.Name,
                                mapping.PropertyNameKey);
                        }

                        break;

                    case Source.SourceDocument:
                        KeywordType sourceKeywordType = KeywordType.FromID(session.DataSourceName, mapping.InheritedKeywordID);

                        if (sourceKeywordType == null)
                        {
                            args.WorkflowTrace.Write("Source Keyword type '{0}' does not exist on the source document.", mapping.InheritedKeywordID);
                            continue;
                        }

                        // A source document without that keyword is skipped silently, with no
                        // trace entry.
                        if (!sourceDocument.TryGetFirstKeyword(sourceKeywordType, out var sourceKeyword))
                        {
                            continue;
                        }

                        // A fresh keyword of the destination type is created, so source and
                        // destination types may differ; only the value is copied.
                        var newValueKeyword = destinationKeywordType.CreateKeyword(session);

                        if (newValueKeyword.TryCopyValueFrom(sourceKeyword))
                        {
                            basicMappingKeywords.Add(newValueKeyword);
                        }
                        else
                        {
                            args.WorkflowTrace.Write("Attempt to Copy Source Keyword: {0}, to the destionation Value -{1}- failed", sourceKeyword.KeywordType.Name, newValueKeyword.KeywordType.Name);
                        }

                        break;

                    // Metadata mappings are kept with their resolved destination type so the
                    // per-attachment loop does not look the type up again. A SourceType not
                    // handled by any case adds nothing.
                    case Source.Metadata:
                        metadataKeywordMappings.Add(new Tuple<KeywordPropertyMapping, KeywordType>(mapping, destinationKeywordType));
                        break;
                }
            }

            return basicMappingKeywords;
        }

        /// <summary>
        /// Collects mapped values from every attachment into one list per property name, then
        /// writes each non-empty set to the property bag as an array. For example, a file-name
        /// mapping over two attachments yielding "a.pdf" and "" writes a one-element array holding
        /// "a.pdf". A property whose values are all empty is removed from the bag instead.
        /// </summary>
        private bool ExecuteAttachmentMappingImpl(
            Session session,
            Document sourceDocument,
            Configuration configuration,
            ITaskExecutionArgs args,
            IMailMetadata mailMetdata,
            IEnumerable<AttachmentPropertyMapping> attachmentMappings)
        {
            bool successful = true;

            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                args.Session,
                configuration.PropertyBagType,
                sourceDocument,
                args);

            // Keyed by property name, so two mappings naming the same property append into the
            // same list.
            var tempOutputResult = new Dictionary<string, List<string>>();

            foreach (IAttachmentMetadata attachment in mailMetdata.Attachments)
            {
                var attachmentProvider = new AttachmentMappingFactory(attachment);

                try
                {
                    foreach (AttachmentPropertyMapping mapping in attachmentMappings)
                    {
                        string result = attachmentProvider.ExecuteMapping(mapping);

                        if (!tempOutputResult.ContainsKey(mapping.PropertyName))
                        {
                            tempOutputResult[mapping.PropertyName] = new List<string>();
                        }

                        tempOutputResult[mapping.PropertyName].Add(result);
                    }
                }
                catch (InvalidOperationException ex)
                {
                    args.WorkflowTrace.Write(ex.Message);
                    successful = false;
                    break;
                }
            }

            var workflowTrace = WorkflowTrace.GetWorkflowTrace(session);
            foreach (KeyValuePair<string, List<string>> result in tempOutputResult)
            {
                // Null and empty results are filtered out here, so a property set by only some
                // attachments receives just their values.
                var values = result.Value.Where(r => !string.IsNullOrEmpty(r));

                if (values.Any())
                {
                    Array valueArr = values.ToArray();
                    args.WorkflowTrace.Write("Setting property {0} to {1}.", result.Key, valueArr);
                    _propertyBagService.SetProperty(propertyBag, workflowTrace, result.Key, valueArr);
                }
                else if (propertyBag.Remove(result.Key))
                {
                    args.WorkflowTrace.Write("Removing property {0} from property bag because metadata does not exist.", result.Key);
                }
            }

            return successful;
        }
    }
}
