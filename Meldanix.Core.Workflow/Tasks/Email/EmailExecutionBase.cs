/*
 * Shared machinery for email workflow tasks. It gates a work item on being a writable MSG or EML
 * document and then stores new message content as a new document, a revision, a rendition or an
 * overwrite. Derived Execute methods are expected to call ValidateEmailContent first and then one
 * Store*Impl helper with a stream they have produced. Each helper fills a
 * DocumentStorageProperties, wraps the stream in PageData under the extension from
 * GetDefaultExtension, and hands both to a new StorageProvider for the session. Because
 * GetDefaultExtension throws for anything but the two email file types, every store helper only
 * accepts MSG or EML file types unless a subclass overrides it.
 */
using System;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.Email.Formatting;
using Meldanix.Core.PlatterManagement;
using Meldanix.Keywords;
using Meldanix.Logging.Legacy;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Logging.Abstractions;

namespace Meldanix.Core.Workflow.Tasks.Email
{
    /// <summary>
    /// Base class for all email tasks that require message data manipulation.
    /// </summary>
    /// <typeparam name="Tconfig">The type of the configuration.</typeparam>
    /// <typeparam name="Tworkitem">The type of the workitem.</typeparam>
    abstract class EmailExecutionBase<Tconfig, Tworkitem> : ExecutionBase<Tconfig, Tworkitem>
        where Tconfig : class, ITaskTypeConfiguration
        where Tworkitem : class, IWorkItem
    {
        #region Private Fields

        /// <summary>
        /// Gives access to keyword helpers used for validation and for linking documents.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an email execution task with the specified task execution utils.
        /// </summary>
        /// <param name="taskExecutionUtils">The task execution utils.</param>
        protected EmailExecutionBase(
            ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Stores the stream as a new document of the type configured by DocTypeID, optionally
        /// copying notes, some or all keywords, and cross-linking handles between source and copy.
        /// Returns the document from StoreNewDocument. A missing or unresolvable document type
        /// throws before anything is stored.
        /// </summary>
        protected Document StoreNewDocumentImpl(
            Session session,
            ITaskConfiguration configuration,
            ITaskExecutionArgs args,
            Document sourceDocument,
            FileType newDocumentFileType,
            Stream newDocumentPageData)
        {
            Document newDocument = null;
            var defaultRendition = sourceDocument.DefaultRenditionOfLatestRevision;
            DocumentType newDocumentType = null;
            // A DatabaseID of 0 or below is treated the same as a missing setting.
            if (configuration.TryGetValue("DocTypeID", out Meldanix.Common.Core.Configuration.ItemID docType) &&
                docType.DatabaseID > 0)
            {
                newDocumentType = DocumentType.FromID(session.DataSourceName, docType.DatabaseID);
            }
            if (newDocumentType == null)
            {
                throw new TaskTypeConfigurationException("The new Document Type is not configured correctly.");
            }
            
            // These three flags are optional. Their TryGetValue results are ignored and the out
            // values are used as they are.
            configuration.TryGetValue("InheritKeywords", out bool inheritKeywords);
            configuration.TryGetValue("InheritNotes", out bool inheritNotes);
            configuration.TryGetValue("FillDocumentHandle", out bool fillDocHandle);

            var storageProperties = new DocumentStorageProperties();
            //default rendition must be set first. it overrides set document type
            storageProperties.DocumentProperties.Rendition = defaultRendition;
            // The new type is set after the rendition to keep the order that the comment above
            // requires.
            storageProperties.DocumentProperties.DocumentType = newDocumentType;
            storageProperties.DocumentProperties.StorageType = StorageType.Primary;
            storageProperties.SystemProperties.FileType = newDocumentFileType;
            storageProperties.StorageOptions = StorageOptions.DateLocked | StorageOptions.ApplyDocTypeHookup |
                                               StorageOptions.Unlocked| StorageOptions.InvokeTrigger;
            storageProperties.DocumentProperties.CopyNotes = inheritNotes;
            // The new document goes into the same batch as its source.
            storageProperties.BatchProperties.BatchID = sourceDocument.BatchID;
            //If Inherit Keywords is true, inherit all keywords
            if (inheritKeywords)
            {
                // Keywords get a list only when inheriting. Without InheritKeywords the keyword
                // properties stay untouched.
                storageProperties.KeywordProperties.Keywords = new KeywordList();

                configuration.TryGetValue("InheritAllKeywords", out bool inheritAllKeywords);
                if (inheritAllKeywords)
                {
                    // Only source keywords whose types belong to the new document type are taken.
                    // Each one is cloned and flagged new and dirty before being added, so the
                    // source document's own keyword objects are not placed in the new list.
                    foreach (var kw in sourceDocument.GetKeywordsOfType(newDocumentType.KeywordTypes))
                    {
                        var clonedKeyword = kw.Clone() as Meldanix.Common.Core.Keywords.Keyword;
                        clonedKeyword.IsDirty = true;
                        clonedKeyword.IsNew = true;
                        storageProperties.KeywordProperties.Keywords.Add(clonedKeyword);
                    }
                }
                // If Inherit Keywords is false, inherit only the configured keyword types
                else
                {
                    // When SelectedKeywordTypes is absent or empty, the list stays empty even
                    // though InheritKeywords is true.
                    if (configuration.TryGetValue("SelectedKeywordTypes", out Meldanix.Common.Core.Configuration.ItemID[] keywordTypes) &&
                        keywordTypes.Length > 0)
                    {
                        // The configured IDs are resolved to keyword types in the session's data
                        // source, then matched against the source document's keywords.
                        var parentKeywords = _taskExecutionUtils.Keywords.GetKeywordTypesForIDs(
                            session.DataSourceName, keywordTypes.Select(x => x.DatabaseID));

                        foreach (var kw in sourceDocument.GetKeywordsOfType(parentKeywords))
                        {
                            var clonedKeyword = kw.Clone() as Meldanix.Common.Core.Keywords.Keyword;
                            clonedKeyword.IsDirty = true;
                            clonedKeyword.IsNew = true;
                            storageProperties.KeywordProperties.Keywords.Add(clonedKeyword);    
                        }
                    }
                }
            }

            // The PageData wrapper is disposed once StoreNewDocument returns.
            using (var pageData = new PageData(
                newDocumentPageData,
                GetDefaultExtension(newDocumentFileType.FileTypeID)))
            {
                var storageProvider = new StorageProvider(session);
                newDocument = storageProvider.StoreNewDocument(pageData, storageProperties);
            }

            // If the general keyword(19) exists on the document type we are creating and the fill document handle individually is true, wire-up document handles
            if (newDocument != null && fillDocHandle)
            {
                // The general keyword lookup uses the source document's type keyword list.
                var keywordTypes = sourceDocument.DocumentType.KeywordTypes;
                var generalKeywordId = Convert.ToInt64(SystemKeywordTypes.GeneralKeyword);
                if (keywordTypes.Find(generalKeywordId) != null)
                {
                    var saveOptions = StorageOptions.DocTypeHookup |
                        StorageOptions.Unlocked |
                        StorageOptions.InvokeTrigger;

                    // Each document receives the other's ID as a general keyword value. For
                    // example, with source ID 100 and new ID 200, the new document gets 100 and
                    // the source gets 200. Each is stored as an update right after its keyword is
                    // added.
                    _taskExecutionUtils.Keywords.TryAddKeywordToDocument(
                        session,
                        args.WorkflowTrace,
                        newDocument,
                        generalKeywordId,
                        Convert.ToDecimal(sourceDocument.ID));
                    WorkflowServerUtils.StoreDocument(session, newDocument, StorageType.Update, saveOptions, true);

                    // Keywords need to be updated on the source if it is not read only
                    if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(sourceDocument, args))
                    {
                        _taskExecutionUtils.Keywords.TryAddKeywordToDocument(
                            session,
                            args.WorkflowTrace,
                            sourceDocument,
                            generalKeywordId,
                            Convert.ToDecimal(newDocument.ID));
                        WorkflowServerUtils.StoreDocument(session, sourceDocument, StorageType.Update, saveOptions, true);
                    }
                }
            }

            return newDocument;
        }

        /// <summary>
        /// Adds the stream as a new revision of parentDocument. This happens only when its document
        /// type is revisable. Otherwise the method writes a trace message and returns null without
        /// storing anything.
        /// </summary>
        protected Revision StoreRevisionImpl(
            Session session,
            IWorkflowTrace trace,
            Document parentDocument,
            FileType revisionFileType,
            Stream revisionPageData)
        {
            Revision newRevision = null;
            if (parentDocument.DocumentType.Options.Revisable)
            {
                var storageProperties = new DocumentStorageProperties();
                storageProperties.DocumentProperties.Document = parentDocument;
                storageProperties.DocumentProperties.DocumentType = parentDocument.DocumentType;
                storageProperties.SystemProperties.FileType = revisionFileType;

                var storageProvider = new StorageProvider(session);
                using (var pageData = new PageData(
                    revisionPageData,
                    GetDefaultExtension(revisionFileType.FileTypeID)))
                {
                    newRevision = storageProvider.StoreRevision(pageData, storageProperties);                    
                }
            }
            else
            {
                trace.Write("Invalid document type detected. Task is attempting to create a revision of a document type is not Revisable.");
            }

            return newRevision;
        }

        /// <summary>
        /// Adds the stream as a rendition of parentDocument when its type allows renditions, and
        /// returns null with a trace message when it does not. Unlike the other helpers, it does
        /// not set the document type in the storage properties.
        /// </summary>
        protected Rendition StoreRenditionImpl(
            Session session,
            IWorkflowTrace trace,
            Document parentDocument,
            FileType renditionFileType,
            Stream renditionPageData)
        {
            Rendition newRendition = null;
            if (parentDocument.DocumentType.Options.Renditionable)
            {
                var storageProperties = new DocumentStorageProperties();
                storageProperties.DocumentProperties.Document = parentDocument;
                storageProperties.SystemProperties.FileType = renditionFileType;

                var storageProvider = new StorageProvider(session);
                using (var pageData = new PageData(
                    renditionPageData,
                    GetDefaultExtension(renditionFileType.FileTypeID)))
                {
                    newRendition = storageProvider.StoreRendition(pageData, storageProperties);
                }
            }
            else
            {
                trace.Write("Invalid document type detected. Task is attempting to create a rendition of a document type is not renditionable.");
            }

            return newRendition;
        }

        /// <summary>
        /// Overwrites the document's content in place, but only for document types that are not
        /// revisable. This is the opposite condition to StoreRevisionImpl, so for any document type
        /// only one of the two can store anything. A revisable type gets a trace message and a null
        /// result.
        /// </summary>
        protected Rendition StoreOverwriteImpl(
            Session session,
            IWorkflowTrace trace,
            Document parentDocument,
            FileType renditionFileType,
            Stream renditionPageData)
        {
            Rendition newRendition = null;
            if (!parentDocument.DocumentType.Options.Revisable)
            {
                var storageProperties = new DocumentStorageProperties();
                storageProperties.DocumentProperties.Document = parentDocument;
                storageProperties.DocumentProperties.DocumentType = parentDocument.DocumentType;
                storageProperties.SystemProperties.FileType = renditionFileType;

                var storageProvider = new StorageProvider(session);
                using (var pageData = new PageData(
                    renditionPageData,
                    GetDefaultExtension(renditionFileType.FileTypeID)))
                {
                    newRendition = storageProvider.StoreDocumentOverwrite(pageData, storageProperties);
                }
            }
            else
            {
                trace.Write("Invalid document type detected. Task is attempting to overwrite a revisable document type.");
            }

            return newRendition;
        }

        /// <summary>
        /// Both checks always run, so a read-only document of the wrong file type writes two trace
        /// messages. The method returns false if either check fails.
        /// </summary>
        protected bool ValidateEmailContent(
            Session session,
            IWorkflowTrace trace,
            Document sourceDocument,
            ITaskExecutionArgs args)
        {
            var isValid = true;

            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(sourceDocument, args))
            {
                isValid = false;
                trace.Write("Invalid document state. Document is locked by records management.");
            }

            // Reading the rendition's file type needs view rights, which this override supplies
            // for the duration of the check only.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(
                DocumentPrivilege.ExpandedViewAnnotationHistory | DocumentPrivilege.ViewPages))
            {
                var sourceFileTypeId = sourceDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID;
                if (sourceFileTypeId != FileTypes.MessageEMail &&
                    sourceFileTypeId != FileTypes.OutlookMessageFile)
                {
                    isValid = false;
                    trace.Write("Invalid file type detected. Only MSG and EML files are supported by this task.");
                }
            }
            return isValid;
        }

        #endregion

        #region Protected Methods for Overriding

        /// <summary>
        /// Gets the default extension for a specified file type from the <see cref="ExtensionString"/> class.
        /// </summary>
        /// <param name="fileType">The file type to get the extension for.</param>
        /// <returns>The default extension for the specified file type.</returns>
        protected virtual string GetDefaultExtension(FileTypes fileType)
        {
            switch (fileType)
            {
                case FileTypes.OutlookMessageFile:
                    return ExtensionString.msg;
                case FileTypes.MessageEMail:
                    return ExtensionString.eml;
                default:
                    throw new InvalidOperationException(
                        $"File type '{fileType}' is not supported by this task.");
            }
        }

        #endregion
    }
}
