using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Security;
using System.Diagnostics.CodeAnalysis;

using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Forms.Data;
using Meldanix.Core.Forms.Signatures;
using Meldanix.Core.UnityForms;
using Meldanix.Core.Forms.Translations;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Common.Core.Signatures;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Localization;
using FenteLor;
using Meldanix.StateStore.Abstractions;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Forms
{
    using Guard = Meldanix.Common.Guard;
    using SelectFieldsSignatureHashAlgorithm = Meldanix.Common.Forms.Signatures.SelectFieldsSignatureHashAlgorithm;

    public class UnityFormDocumentDataAdapter
        : UnityFormDocumentDataAdapterBase, IDisposable
    {
        /// <summary>
        /// Name of the assembly needed to fire Workflow Events
        /// </summary>
        private const string _workflowAssemblyName = "Meldanix.Workflow.Core.dll";

        /// <summary>
        /// Retrieve an existing Unity Form from the specified document id
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use to validate form data</param>
        /// <param name="documentID">The document ID</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            long documentID,
            bool overrideModifyRights)
            : this(session, unityForm, documentID, -1, -1, overrideModifyRights)
        {
        }

        /// <summary>
        /// Retrieve an existing Unity Form from the specified document id
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use to validate form data</param>
        /// <param name="document">The existing unity form document</param>
        /// <param name="documentRevID">The document revision that is requested.</param>
        /// <param name="documentRendID">The document rendition that is requested.</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            Document document,
            long documentRevID,
            long documentRendID,
            bool overrideModifyRights)
            : this(session, unityForm, document, documentRevID, documentRendID, overrideModifyRights,
                   new CoreSignatureArchiver(session))
        {
        }


        internal UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            Document document,
            long documentRevID,
            long documentRendID,
            bool overrideModifyRights,
            ISignatureArchiver signatureArchiver)
        {
            Guard.VerifyArgumentNotNull(document, "document");
            _document = document;
            _signatureArchiver = signatureArchiver;
            // A revision ID of -1 means "use the latest revision", so later reads and the
            // read-only check work against a concrete revision number.
            _documentRevisionRequested = documentRevID == -1 ? _document.LatestRevisionID : documentRevID;
            _documentRenditionRequested = documentRendID;
            _documentType = _document.DocumentType;
            // The document's keyword records are cloned, so edits made through the form only reach
            // the document when StoreDocument applies them.
            Initialize(session, unityForm, (KeywordRecordList)_document.KeywordRecords.Clone(), overrideModifyRights);
            // This must run after Initialize, because it compares the stored instance against
            // _unityForm. It throws when the document has no form instance or belongs to another
            // form or form revision, so nothing below runs for a mismatched document.
            ValidateInstanceTemplate();
            // This is decided once at construction from the requested revision. Storing a revision
            // later does not recompute it.
            _isreadonly = CalculateIsReadonly(_document, _documentRevisionRequested);
            _getAllFieldsFromXML = CalculateGetAllFieldsFromXML(_document, _documentRevisionRequested);
            // The logger is created up front for existing documents so field changes made while
            // loading or editing can be recorded. New documents get one lazily through InitLogger.
            _logger = new UnityFormFieldLogger(_session, _unityForm);
            // This runs last because reading the XML relies on the document, the requested
            // revision and rendition, and the logger set above.
            InitializeExistingXmlDocument();
        }

        /// <summary>
        /// -1 selects the revision's default rendition in GetDocumentPageData. Any other value is
        /// looked up by ID.
        /// </summary>
        private long _documentRenditionRequested = -1;

        /// <summary>
        /// Construct an unpopulated Unity Form with the specified inputs
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use to validate form data</param>
        /// <param name="documentID">The existing unity form document id</param>
        /// <param name="documentRevID">The document revision that is requested.</param>
        /// <param name="documentRendID">The document rendition that is requested.</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            long documentID,
            long documentRevID,
            long documentRendID,
            bool overrideModifyRights)
            : this(session, unityForm, Document.FromID(session, documentID), documentRevID, documentRendID, overrideModifyRights,
                    new CoreSignatureArchiver(session))
        {
        }

        /// <summary>
        /// Construct an unpopulated Unity Form with the specified inputs
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use when creating a new unity form document</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            bool overrideModifyRights)
            : this(session, unityForm, (KeywordRecordList) null, null, overrideModifyRights)
        {
        }

        /// <summary>
        /// This creates a new, unsaved form that uses the given signature archiver instead of a
        /// CoreSignatureArchiver.
        /// </summary>
        internal UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            bool overrideModifyRights,
            ISignatureArchiver signatureArchiver)
            : this(session, unityForm, (KeywordRecordList)null, null, overrideModifyRights, signatureArchiver)
        {
        }

        /// <summary>
        /// Construct an unpopulated Unity Form with the specified inputs
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use to validate form data</param>
        /// <param name="keywordRecords">The preferred keyword records to apply to the created document</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(Session session,
                                             UnityForm unityForm,
                                             KeywordRecordList keywordRecords,
                                             bool overrideModifyRights)
            : this(session, unityForm, keywordRecords, null, overrideModifyRights)
        {
        }

        /// <summary>
        /// Construct an unpopulated Unity Form with the specified inputs
        /// </summary>
        /// <param name="session">The OnBase session object to use for procedural calls</param>
        /// <param name="unityForm">The unity form to use to validate form data</param>
        /// <param name="keywordRecords">The preferred keyword records to apply to the created document</param>
        /// <param name="optionalStorageProperties">An optional DocumentStorageProperties to specify options for new document creation</param>
        /// <param name="overrideModifyRights">Whether or not this form will override default modify rights</param>
        public UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            KeywordRecordList keywordRecords,
            DocumentStorageProperties optionalStorageProperties,
            bool overrideModifyRights)
            : this(
                session, unityForm, keywordRecords, optionalStorageProperties, overrideModifyRights,
                new CoreSignatureArchiver(session))
        {
        }

        /// <summary>
        /// This path creates a new form. _document stays null until StoreDocument stores it, and
        /// every "_document == null" check in this class relies on that.
        /// </summary>
        private UnityFormDocumentDataAdapter(
            Session session,
            UnityForm unityForm,
            KeywordRecordList keywordRecords,
            DocumentStorageProperties optionalStorageProperties,
            bool overrideModifyRights,
            ISignatureArchiver signatureArchiver)
        {
            _optionalStorageProperties = optionalStorageProperties;
            _signatureArchiver = signatureArchiver;

            // With the override, the document type is resolved by data source name, so the user's
            // own rights to the type are not needed. Without it, the lookup goes through the
            // session and returns null when the user cannot see the type. That is why the two
            // error messages differ.
            if (overrideModifyRights)
            {
                _documentType = DocumentType.FromID(session.DataSourceName, unityForm.ObjectTypeID);
                if (_documentType == null)
                {
                    throw new ArgumentException(
                        String.Format("Failed to locate DocumentType '{0}'.  " +
                                    "Ensure the Unity Form is configured correctly.",
                                    unityForm.ObjectTypeID));
                }
            }
            else
            {
                _documentType = DocumentType.FromID(session, unityForm.ObjectTypeID);
                if (_documentType == null)
                {
                    throw new ArgumentException(
                        String.Format("Failed to locate DocumentType '{0}'.  " +
                                      "Ensure the user has permissions to this DocumentType.",
                                    unityForm.ObjectTypeID));
                }
            }

            // The document type must be resolved before Initialize, because Initialize passes it
            // to the base class together with the keyword records.
            Initialize(session, unityForm, keywordRecords, overrideModifyRights);
            InitializeNewXmlDocument();
        }

        #region Public Properties

        public override DataSourceIdentifier DataSourceID
        {
            get
            {
                // A stored document reports its ID and the revision currently requested. After a
                // revision is stored, that is the new latest revision.
                if (_document != null)
                {
                    return new DocumentDataSourceIdentifier(_document.ID, _documentRevisionRequested);
                }

                // An unsaved form reports document 0 and revision 0.
                return new DocumentDataSourceIdentifier(0, 0);
            }
        }

        #region Public Core Properties

        /// <summary>
        /// The OnBase document if one is known. Null otherwise.
        /// </summary>
        public Document Document => _document;

        #endregion
        #endregion

        #region Accessors

        /// <summary>
        /// Returns true when the current Unity Form document should be prompted after save
        /// </summary>
        public override bool PromptAfterCreate => _documentType.Options.PromptCreateNewElectronicForm;

        protected override KeywordTypeList KeywordTypes => _documentType.KeywordTypes;

        protected override KeywordRecordTypeList KeywordRecordTypes => KeywordRecordType.GetKeywordRecordTypes(_session.DataSourceName, _documentType);

        /// <summary>
        /// The OnBase session
        /// </summary>
        protected override Meldanix.ISession Session => _session;

        #endregion

        #region Initialization

        /// <summary>
        /// Prepare the object for use
        /// </summary>
        private void Initialize(Session session, UnityForm unityForm, KeywordRecordList keywordRecordList, bool overrideModifyRights)
        {
            _session = session;
            Initialize(unityForm, _document == null ? 0 : _document.ID, _documentType, keywordRecordList, overrideModifyRights);
        }

        #endregion

        #region Source XML

        /// <summary>
        /// A form is writable only on its maximum revision, and then only when modify rights are
        /// overridden or the user holds ModifyIndexValues. Any older revision is always read-only.
        /// </summary>
        private bool CalculateIsReadonly(Document document, long documentRevID)
        {
            // grab configured privileges
            document.DocumentType.GetDocumentTypePrivileges(_session);
            bool isreadonly = true;

            // Check for override or master role and latest revision
            if (_overrideModifyRights &&
                document.MaximumRevisionID == documentRevID)
            {
                isreadonly = false;
            }
            else if (User.GetDocumentTypePrivileges(_session, DocumentPrivilege.ModifyIndexValues, document) &&
                     document.MaximumRevisionID == documentRevID)
            {
                isreadonly = false;
            }

            return isreadonly;
        }

        /// <summary>
        /// This returns true for any revision other than the maximum one. Such a revision is read
        /// entirely from its stored XML.
        /// </summary>
        private bool CalculateGetAllFieldsFromXML(Document document, long documentRevID)
        {
            if ((document.MaximumRevisionID == documentRevID))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #endregion

        private Dictionary<string, AttachmentCollection> _attachmentsByFieldID;
        private Document _document = null;
        private readonly DocumentType _documentType = null;
        private readonly DocumentStorageProperties _optionalStorageProperties = null;
        private Session _session;
        private ISignatureArchiver _signatureArchiver;
        private UnityFormFieldLogger _logger;
        private long _documentRevisionRequested;

        /// <summary>
        /// Lets go of the attachments read from the database; they are read again if the adapter
        /// is used after.
        /// </summary>
        public void Dispose()
        {
            _attachmentsByFieldID = null;
        }

        #region Storage

        /// <summary>
        /// Commits the populated fields to a document
        /// </summary>
        /// <returns>Updated set of keyword records</returns>
        protected override KeywordRecordList StoreDocument(
            List<Tuple<string, RepeaterFieldChangeTracker>> newMikgTrackers,
            bool initiateWorkflow,
            FormInstance formInstance)
        {
            // StoreDocument has three paths: create a new document, store a new revision when the
            // type is revisable, or overwrite the current document. Each path clones the stored
            // keyword records afterwards, so values set by workflow or keyword macros during
            // storage are returned to the caller.
            StorageProvider storageProvider = new StorageProvider(_session);

            bool updateExistingDocument = false;

            KeywordRecordList storedKeywordRecords;

            if (_document == null)
            {
                // Create the document
                DocumentStorageProperties props = new DocumentStorageProperties();

                // Set the document property values based on the values we've already gathered:
                // Given via constructor:
                props.DocumentProperties.DocumentType = _documentType;
                props.DocumentProperties.UnityForm = _unityForm;
                // Gathered elsewhere:
                if (_optionalStorageProperties != null)
                {
                    // Only these fields are copied from the caller's storage properties. The
                    // document type, form, file type and keyword records always come from this
                    // adapter.
                    props.SystemProperties.AllowLogging = _optionalStorageProperties.SystemProperties.AllowLogging;
                    props.SystemProperties.DocumentDate = _optionalStorageProperties.SystemProperties.DocumentDate;
                    props.DocumentProperties.Comment = _optionalStorageProperties.DocumentProperties.Comment;
                    props.KeywordProperties.ExpandKeywordSets = _optionalStorageProperties.KeywordProperties.ExpandKeywordSets;
                    props.StorageOptions = _optionalStorageProperties.StorageOptions;
                    props.SystemProperties.DiskgroupID = _optionalStorageProperties.SystemProperties.DiskgroupID;
                }
                else
                {
                    // When the caller gives no storage properties, the document date is taken from
                    // the data source clock rather than the local machine.
                    props.SystemProperties.DocumentDate = DataSource.GetDataSourceTime(_session.DataSourceName);
                }
                if (!initiateWorkflow)
                {
                    // The flag is ORed in, so options copied from the caller above are kept.
                    props.StorageOptions |= StorageOptions.SkipWorkflow;
                }
                // Used to be gathered from the Session, but now the original requestor provides this value:
                props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, _filetype);

                // Given via constructor:
                props.KeywordProperties.KeywordRecords = _keywordRecordList;

                // This is the same form as _unityForm, read back from the properties it was just
                // assigned to.
                UnityForm unityForm = props.DocumentProperties.UnityForm;

                MemoryStream tiffMemoryStream = null;
                try
                {
                    if (unityForm.StoreImageCopyOnSubmit)
                    {
                        // The image is rendered before the form document is stored, so a failure
                        // can stop the submit before anything is written. CreateDocumentImage
                        // returns null instead of throwing. Submission continues without an image
                        // unless StopSubmitOnImageConvertFail is set.
                        tiffMemoryStream = this.CreateDocumentImage(props, formInstance);
                        if (tiffMemoryStream == null && unityForm.StopSubmitOnImageConvertFail)
                        {
                            throw new InvalidOperationException("The Unity Form cannot be submitted: Failed to generate image document.");
                        }
                    }

                    using (PageData pageData = PageData.CreatePageDataOnBytes(Encoding.UTF8.GetBytes(_xmlProcessor.GetXmlString()), "xml"))
                    {
                        // This stays null unless rights are overridden. Disposing the returned
                        // scope in the finally block ends the privilege override even when storing
                        // throws.
                        IDisposable systemadmin = default(IDisposable);
                        try
                        {
                            if (_overrideModifyRights)
                            {
                                systemadmin = _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocument);
                            }

                            // _document is assigned here. From now on the adapter treats the form
                            // as stored, and a second call to StoreDocument takes the update path.
                            _document = storageProvider.StoreNewDocument(pageData, props);

                            // The image copy is stored after the form document because
                            // ArchiveImage receives _document and needs its stored ID.
                            if (tiffMemoryStream != null)
                            {
                                // The stream is rewound so the archive reads the image from its
                                // first byte.
                                if (tiffMemoryStream.CanSeek)
                                {
                                    tiffMemoryStream.Position = 0;
                                }

                                StoreImageDocument(tiffMemoryStream, storageProvider, props);
                            }
                        }
                        finally
                        {
                            systemadmin?.Dispose();
                        }
                    }
                }
                finally
                {
                    // StoreImageDocument also disposes the stream. Disposing a MemoryStream more
                    // than once has no further effect, and this call covers the paths where the
                    // image was never handed over.
                    tiffMemoryStream?.Dispose();
                }

                // Request any keywords set during workflow/keywordmacros
                storedKeywordRecords = (KeywordRecordList)_document.KeywordRecords.Clone();

                //Create auto fill Keyset values
                CreateAutoFillRecords();
            }
            else
            {
                updateExistingDocument = true;
                using (PageData pageData = PageData.CreatePageDataOnBytes(Encoding.UTF8.GetBytes(_xmlProcessor.GetXmlString()), "xml"))
                {
                    // Update the existing document.
                    if (_document.DocumentType.Options.Revisable)
                    {
                        //still apply keyword records locally if new ones are specified
                        _document.ApplyKeywordRecords(_keywordRecordList, KeywordCopyOptions.ApplyInsertDeleteChanges | KeywordCopyOptions.AddRecordsWithMatchingKeywords);

                        DocumentStorageProperties props = new DocumentStorageProperties();
                        props.DocumentProperties.Document = _document;
                        // Set the file type based on the session specified fileformat
                        props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, _filetype);
                        props.KeywordProperties.KeywordRecords = _keywordRecordList;
                        // A using block accepts null. When rights are not overridden and the user
                        // lacks StoreRevision, no override scope is opened and the revision is
                        // stored under the normal checks.
                        using (!_overrideModifyRights && !User.GetDocumentTypePrivileges(_session, DocumentPrivilege.StoreRevision, _document) ? null
                                : _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreRevision))
                        {
                            storageProvider.StoreRevision(pageData, props);
                        }
                        // Request any keywords set during workflow/keywordmacros
                        storedKeywordRecords = (KeywordRecordList)_document.KeywordRecords.Clone();
                        // The adapter now points at the revision it just stored, so DataSourceID
                        // and signature lookups use it.
                        _documentRevisionRequested = _document.LatestRevisionID;
                    }
                    else
                    {
                        DocumentStorageProperties props = new DocumentStorageProperties();
                        props.DocumentProperties.Document = _document;
                        props.DocumentProperties.DocumentType = _documentType;
                        // Set the file type based on the session specified fileformat
                        props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, _filetype);
                        props.KeywordProperties.KeywordRecords = _keywordRecordList;
                        // we need to merge the keyword records, not overwrite with what the engine specifies
                        _document.ApplyKeywordRecords(_keywordRecordList, KeywordCopyOptions.ApplyInsertDeleteChanges | KeywordCopyOptions.AddRecordsWithMatchingKeywords | KeywordCopyOptions.SystemClassification);
                        // The override scope is opened only when rights are overridden or the user
                        // already holds ModifyIndexValues. Otherwise the value is null and the
                        // normal checks apply.
                        using (!_overrideModifyRights &&
                            !User.GetDocumentTypePrivileges(_session, DocumentPrivilege.ModifyIndexValues, _document)
                            ? null
                            : _session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ModifyIndexValues))
                        {
                            storageProvider.StoreDocumentOverwrite(pageData, props);
                        }

                        // Request any keywords set during workflow/keywordmacros
                        storedKeywordRecords = (KeywordRecordList)_document.KeywordRecords.Clone();
                    }
                }
            }

            // Record IDs are reconciled before change tracking is finalized, so any
            // unique-occurrence rows created by this store carry their stored IDs. A false result,
            // meaning some rows got no ID, is ignored.
            TryReconcileKeywordRecordIds();
            FinalizeChangeTracking(updateExistingDocument, _document, newMikgTrackers);

            return storedKeywordRecords;
        }

        /// <summary>
        /// Any exception from rendering is logged and swallowed, so callers see only a null stream.
        /// </summary>
        private MemoryStream CreateDocumentImage(DocumentStorageProperties props, FormInstance formInstance)
        {
            // Try to generate the Tiff as a memory Stream
            MemoryStream tiffMemoryStream = null;
            try
            {
                MemoryStream tiff = StoreFormAsImageUtility.GenerateTiffMemoryStream(_session, formInstance);
                tiffMemoryStream = tiff;
            }
            catch (Exception err)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Failed to generate the tiff memory stream: {0}", err.Message), LogLevel.Error);
            }
            return tiffMemoryStream;
        }

        /// <summary>
        /// If the configured image document type cannot be found, the image is skipped with a log
        /// entry and the form store still succeeds. The stream is disposed only on the path that
        /// archives it.
        /// </summary>
        private void StoreImageDocument(MemoryStream tiffMemoryStream, StorageProvider storageProvider, DocumentStorageProperties props)
        {
            Guard.VerifyArgumentNotNull(tiffMemoryStream, "tiffMemoryStream");
            // Make sure we have a valid destination image type
            long convertDocTypeID = props.DocumentProperties.UnityForm.ConvertToImageDocumentTypeID;
            DocumentType convertToDocType = DocumentType.GetDocumentTypes(_session.DataSourceName).Find(convertDocTypeID);
            if (convertToDocType == null)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0, "Unable to access configured document type for 'Store Copy as Image'.", LogLevel.Error);
                return; // Skip out of here, since we're not configured correctly for this step.
            }
            // Now try to store the image portion
            using (tiffMemoryStream)
            {
                // A null result is logged but not raised, so a failed image archive never fails
                // the form submit.
                var storedDoc = StoreFormAsImageUtility.ArchiveImage(_session, _document, tiffMemoryStream, storageProvider, convertToDocType);
                if (storedDoc == null)
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(0, "Failed to store the generated tiff memeory stream into OnBase", LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// This needs the form already stored, because it uses _document.ID and commits logs
        /// against the current maximum revision. Locally uploaded files are stored first, then
        /// existing documents, and both batches of log entries are committed together.
        /// </summary>
        public override List<string> StoreAttachments(
            FormInstance instance,
            string instanceID,
            Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            // For a new document the logger is created here, since the creating constructors do
            // not create one.
            InitLogger();

            if (_attachmentsByFieldID == null)
            {
                // The cache starts empty for a new form. GetNextSequenceNumberForAttachmentType
                // and AddAttachmentToLocalValueCollection both read it without a null check.
                _attachmentsByFieldID = new Dictionary<string, AttachmentCollection>();
            }

            List<string> warningMessages = new List<string>();
            TranslationProvider translation = new TranslationProvider(_session, _unityForm,
                    CultureInfo.CurrentUICulture.LCID, true);

            if (StringUtils.IsNotNullOrEmpty(instanceID))
            {
                // Local uploads are looked up by instance ID in the session cache, so they are
                // stored only when an instance ID is given. Each stored upload is passed to
                // AddDocumentToWorkflow, which does nothing when SkipWorkflow was requested.
                this.StoreNewAttachedFiles(instance, instanceID, attachedFilesByField, translation,
                                           warningMessages, this.AddDocumentToWorkflow);
            }

            StoreOnBaseAttachments(instance, attachedFilesByField, translation, warningMessages);

            // Commit semi-pending logs
            _logger.CommitPendingFieldChanges(_session.DataSourceName, _document.ID, _document.MaximumRevisionID);

            // Files whose source is None are not stored by either path above. They only produce a
            // warning here, after the logs are committed.
            this.LogAttachmentSourceNone(attachedFilesByField, translation, warningMessages);
            return warningMessages;
        }

        public override StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return Utility.VerifyAttachmentsAreOnFormInstance(_session, instanceID, attachedFilesByField);
        }

        /// <summary>
        /// Stores new attachments from a specified form instance
        /// </summary>
        /// <param name="instance">The form instance containing attachment files</param>
        /// <param name="instanceID">The system-generated id of the form instance</param>
        /// <param name="attachedFilesByField">The attached files to store</param>
        /// <param name="translation">The translation provider based on the current language</param>
        /// <param name="warnings">The list of any warnings generated when storing attachments</param>
        /// <param name="onDocumentStored">The callback invoked when an attachment was saved into OnBase</param>
        private void StoreNewAttachedFiles(FormInstance instance, string instanceID, IDictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField,
                                           TranslationProvider translation, List<string> warnings, Action<Document> onDocumentStored)
        {
            // Grab the locally-stored files from the Unity Forms service
            AttachmentFileCollection attachmentFiles = null;
            // The cache entry may be missing. In that case attachmentFiles stays null and no local
            // uploads are stored.
            _session.Cache.TryGetItem(CacheKey.UnityFormsAttachments, out CacheMap attachmentMap);
            attachmentMap?.TryGetValue(instanceID, out attachmentFiles);

            if (attachmentFiles != null)
            {
                // The collection is disposed when this block ends, whether or not each file was
                // stored.
                using (attachmentFiles)
                {
                    // Store all locally-uploaded attachments by looping over each files
                    foreach (var attachFile in attachedFilesByField)
                    {
                        AttachmentFormField attachmentField = attachFile.Key;
                        foreach (AttachedFile attachedFile in this.GetAttachedFiles(
                            instance, attachFile.Value, attachmentField, AttachmentSourceType.LocalUploaded, translation, warnings))
                        {
                            Document storedAttachment = StoreNewAttachment(instance, attachmentField,
                                    (AttachedFile)attachedFile, attachmentFiles, translation, warnings);
                            if (storedAttachment != null)
                            {
                                onDocumentStored(storedAttachment);
                            }
                        }
                    }
                }
            }

            // Remove references from Unity Forms Service for the uploaded attachments - we're done with them
            attachmentMap?.Remove(instanceID);
        }

        /// <summary>
        /// Stores an attachment and sets relationships to it from the form document.
        /// </summary>
        /// <param name="instance">The form instance containing the local file.</param>
        /// <param name="attachmentField">The attachment field related to the file.</param>
        /// <param name="attachedFile">The file to be attached.</param>
        /// <returns>The document that was attached to the form - null if unsuccessful.</returns>
        private Document StoreNewAttachment(FormInstance instance, AttachmentFormField attachmentField,
                                            AttachedFile attachedFile, AttachmentFileCollection attachmentfiles,
                                            TranslationProvider translation, List<string> warnings)
        {
            Guard.VerifyArgumentNotNull(instance);
            Guard.VerifyArgumentNotNull(attachmentField);
            Guard.VerifyArgumentNotNull(attachedFile);

            AttachmentType attachmentType = attachedFile.Type;

            // Add the document as an attachment from the local copy
            Document storedAttachment = null;
            // A file whose type forbids local uploads produces a warning and is not stored.
            if (!attachmentType.AllowSourceLocal)
            {
                this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                    "The attachment type " + GetAttachmentTypeTranslatedDisplayName(attachmentType, translation) + " cannot have local files attached to it");
                return storedAttachment;
            }

            // A file ID that is not in the uploaded collection is skipped with no warning and
            // returns null.
            if (attachmentfiles.TryGetAttachment(attachedFile.ID, out TemporaryAttachmentFile file))
            {
                try
                {
                    storedAttachment = StoreAttachmentInSystem(instance, attachmentType, file, Path.GetFileName(attachedFile.Path));
                    if (storedAttachment != null)
                    {
                        // The relationship is recorded only when the attachment document was
                        // actually stored.
                        StoreAttachmentRelationshipInDB(attachmentField, attachmentType, storedAttachment, attachedFile.Source, translation, attachedFile.Sequence);
                    }
                }
                catch (UnityFormKeywordMappingException ex)
                {
                    // A keyword mapping failure shows its own message to the user. Any other error
                    // shows only the generic failure warning, and the details go to the error log.
                    this.LogFailedAttach(attachmentField, attachedFile, translation, warnings, ex.Message);
                    Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    storedAttachment = null;
                }
                catch (Exception ex)
                {
                    this.LogFailedAttach(attachmentField, attachedFile, translation, warnings);
                    Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                    storedAttachment = null;
                }
            }

            return storedAttachment;
        }

        /// <summary>
        /// Stores the local files as an OnBase document and creates the link between form document and attachment document.
        /// </summary>
        /// <param name="instance">The form instance containing the local file.</param>
        /// <param name="attachmentType">The attachment type for the file.</param>
        /// <param name="file">The temporary uploaded file to store into OnBase.</param>
        /// <param name="origfilename">The original path of the file to be attached.</param>
        /// <returns>The document that was attached to the form - null if unsuccessful.</returns>
        private Document StoreAttachmentInSystem(FormInstance instance, AttachmentType attachmentType, TemporaryAttachmentFile file, string origfilename)
        {
            Document storedAttachment;
            var storageProvider = new StorageProvider(_session);
            var props = new DocumentStorageProperties();
            // Attachments are stored with SkipWorkflow. Workflow is started separately through the
            // callback in StoreNewAttachedFiles.
            props.StorageOptions |= StorageOptions.SkipWorkflow;

            DocumentType destType = DocumentType.FromID(_session.DataSourceName, attachmentType.DocumentTypeID);
            props.DocumentProperties.DocumentType = destType;
            props.SystemProperties.DocumentDate = DataSource.GetDataSourceTime(_session.DataSourceName);
            if (attachmentType.InheritCommonKeywords)
            {
                // With InheritCommonKeywords the attachment copies the form document's common
                // keywords. Otherwise it gets only the configured mappings, which replace its
                // keyword records.
                Utility.CopyCommonKeywords(props, _document);
            }
            else
            {
                this.CopyMappedValues(props, attachmentType.MappedKeywords, instance, origfilename);
            }

            ExtensionToFileTypeMimeType fileTypeMimeType = ExtensionToFileTypeMimeTypeMap
                .GetFileTypeToExtensionMimeType(_session.DataSourceName, file.Extension);
            long fileTypeID;
            string fileTypeExtension;
            // The file type is chosen in three steps. If the upload's extension matches the
            // destination type's extension (ignoring case), the destination type's file type is
            // used. Otherwise a file type mapped to that extension is used. If there is no
            // mapping, the destination type's file type is used anyway. For example, a ".docx"
            // upload into a type whose file type extension is ".pdf" uses the mapping for ".docx"
            // if one exists.
            if (file.Extension.Equals(destType.FileType.Extension, StringComparison.CurrentCultureIgnoreCase))
            {
                fileTypeID = destType.FileTypeID;
                fileTypeExtension = destType.FileType.Extension;
            }
            else if (fileTypeMimeType != null)
            {
                fileTypeID = fileTypeMimeType.FileTypeID;
                fileTypeExtension = fileTypeMimeType.Extension;
            }
            else
            {
                fileTypeID = destType.FileTypeID;
                fileTypeExtension = destType.FileType.Extension;
            }
            props.SystemProperties.FileType = FileType.FromID(_session.DataSourceName, fileTypeID);
            var pages = new PageDataList();
            // Each stream from the temporary file becomes one page, in the order the file returns
            // them.
            foreach (var stream in file.GetStreams())
                pages.Add(PageData.CreatePageDataOnStream(stream, fileTypeExtension));
            // Storing the attachment always bypasses the user's StoreDocument privilege check on
            // the destination type, whatever _overrideModifyRights is.
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.StoreDocument))
                storedAttachment = storageProvider.StoreNewDocument(pages, props);
            return storedAttachment;
        }

        /// <summary>
        /// Stores an attachment and sets relationships to it from the form document.
        /// </summary>
        /// <param name="instance">The form instance containing the attachment id</param>
        /// <param name="attachedFilesByField">The attached files in the OnBase document library</param>
        /// <param name="translation">The translation provider based on the current language</param>
        /// <param name="warnings">The list of warnings to display</param>
        /// <returns>The documents that attached to the form</returns>
        private IEnumerable<Document> StoreOnBaseAttachments(FormInstance instance, IDictionary<AttachmentFormField,
                    IList<AttachedFile>> attachedFilesByField, TranslationProvider translation, List<string> warnings)
        {
            // Store all local documents by looping over each document
            var attachedDocuments = new List<Document>();
            // The returned list is not used by StoreAttachments. Failures show up only as
            // warnings.
            foreach (var attachFile in attachedFilesByField)
            {
                AttachmentFormField attachmentField = attachFile.Key;
                foreach (AttachedFile attachedFile in GetAttachedFiles(instance, attachFile.Value, attachmentField, AttachmentSourceType.OnBase, translation, warnings))
                {
                    Document storedAttachment = this.StoreOnBaseAttachment(
                        attachmentField, (AttachedFile)attachedFile, translation, warnings);
                    if (storedAttachment != null)
                    {
                        attachedDocuments.Add(storedAttachment);
                    }
                }
            }

            return attachedDocuments;
        }

        /// <summary>
        /// Stores an attachment and sets relationships to it from the form document.
        /// </summary>
        /// <param name="attachmentField">The attachment field related to the attachment.</param>
        /// <param name="attachedFile">The attached file on OnBase metadata.</param>
        /// <param name="translation">The translation provider based on the current language</param>
        /// <param name="warnings">The list of warnings to display</param>
        /// <returns>The document that was attached to the form - null if unsuccessful.</returns>
        private Document StoreOnBaseAttachment(AttachmentFormField attachmentField, AttachedFile attachedFile, TranslationProvider translation, List<string> warnings)
        {
            Guard.VerifyArgumentNotNull(attachedFile);

            AttachmentType attachmentType = attachedFile.Type;
            // The AllowSourceOnBase check applies only to newly selected documents. Documents
            // already attached are processed even if the type no longer allows existing documents.
            if (!attachmentType.AllowSourceOnBase && attachedFile.IsNew)
            {
                this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                    "The attachment type " + GetAttachmentTypeTranslatedDisplayName(attachmentType, translation) + " cannot have Existing Documents attached to it");
                return null;
            }

            // Attempt to find the selected document
            var attachmentID = long.Parse(attachedFile.ID);
            // This lookup goes through the session, so a document the user cannot see comes back
            // null and is reported as a failed attachment.
            Document documentToAttach = Document.FromID(_session, attachmentID);

            if (documentToAttach != null)
            {
                if (attachedFile.Type.IsDocumentTypeRestricted && documentToAttach.DocumentTypeID != attachedFile.Type.DocumentTypeID)
                {
                    this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                                        Strings.GetString("STR_UC_UFORMS_ATTACHFAILED_RESTRICTDOCUMENT", GetAttachmentTypeTranslatedDisplayName(attachmentType, translation)));
                    return null;
                }

                // For sortable fields, an attachment that already exists only has its sequence
                // updated. A new one, or any attachment on a non-sortable field, gets a new
                // relationship row.
                if (attachmentField.ShouldRenderAsSortable && !attachedFile.IsNew)
                {
                    this.UpdateAttachmentRelationShipSequence(attachmentField, attachmentType, documentToAttach, attachedFile.Source, translation, attachedFile.Sequence);
                }
                else
                {
                    this.StoreAttachmentRelationshipInDB(attachmentField, attachmentType, documentToAttach, attachedFile.Source, translation, attachedFile.Sequence);
                }
            }
            else
            {
                this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                    Strings.GetString("STR_UC_UFORMS_ATTACHFAILED_NULLDOCUMENT"));
            }

            // This is null when the document was not found, and the document itself when it was
            // attached or re-sequenced.
            return documentToAttach;
        }

        /// <summary>
        /// Stores the relationship data between the form document and the attachment specified.
        /// </summary>
        /// <param name="attachmentField">The form attachment field that contains the attachment that will be stored.</param>
        /// <param name="attachmentType">The attachment type for the attachment.</param>
        /// <param name="storedAttachment">The stored document that is being attached.</param>
        /// <param name="source">Whether or not this is a local, uploaded document or an OnBase stored document.</param>
        /// <param name="translation">The translation provider based on the current language</param>
        private void StoreAttachmentRelationshipInDB(AttachmentFormField attachmentField,
                                                     AttachmentType attachmentType,
                                                     Document storedAttachment,
                                                     AttachmentSourceType source,
                                                     TranslationProvider translation,
                                                     long attachmentSequence)
        {
            Guard.VerifyArgumentNotNull(storedAttachment);

            // The sequence must be computed before AddAttachmentToLocalValueCollection adds this
            // attachment to the cache, otherwise it would count itself.
            var attachmentSequenceNumber = GetNextSequenceNumberForAttachmentType(attachmentField, attachmentType, attachmentSequence);
            this.AddAttachment(attachmentType.AttachedDocTypeNum, _document.ID, storedAttachment.ID, attachmentSequenceNumber);
            this.LogAttachedFile(attachmentField, attachmentType, storedAttachment.ID, translation);
            this.AddAttachmentToLocalValueCollection(attachmentField, attachmentType, storedAttachment, attachmentSequenceNumber, source);
        }

        private void UpdateAttachmentRelationShipSequence(AttachmentFormField attachmentField,
                                                            AttachmentType attachmentType,
                                                            Document storedAttachment,
                                                            AttachmentSourceType source,
                                                            TranslationProvider translation,
                                                            long attachmentSequence)
        {
            Guard.VerifyArgumentNotNull(storedAttachment);

            var attachmentSequenceNumber = GetNextSequenceNumberForAttachmentType(attachmentField, attachmentType, attachmentSequence);
            // The argument order differs from AddAttachment: the document ID comes first, then the
            // attachment type number.
            this.UpdateAttachmentSequence(_document.ID, attachmentType.AttachedDocTypeNum, storedAttachment.ID, attachmentSequenceNumber);

            this.AddAttachmentToLocalValueCollection(attachmentField, attachmentType, storedAttachment, attachmentSequenceNumber, source);
        }

        /// <summary>
        /// Stores the attachment information to a list of translated string to be logged when this document is stored on submission
        /// </summary>
        /// <param name="instance">The instance of the Unity Form that contains the attachments</param>
        /// <param name="files">The list of files sent to be stored</param>
        /// <param name="attachmentField">The Unity Form field related to the attachment type</param>
        /// <param name="source">The type of attachment being stored</param>
        /// <param name="translation">The translation provider based on the current language.</param>
        /// <param name="warnings">The list of warnings to be displayed in the TAB after submission</param>
        private IEnumerable<AttachedFile> GetAttachedFiles(FormInstance instance, IList<AttachedFile> files, AttachmentFormField attachmentField,
                                                           AttachmentSourceType source, TranslationProvider translation, List<string> warnings)
        {
            // Attaching is allowed on a new form. After submission it is allowed only when the
            // field has AllowAttach.
            bool isAttachmentFieldWritable = instance.IsNew || attachmentField.AllowAttach;

            IEnumerable<AttachedFile> attachmentFiles = Utility.GetAttachedFiles(files, source);

            // When attaching is blocked, every file gets a warning and none is returned, so
            // nothing from this field is stored.
            if (!isAttachmentFieldWritable && attachmentFiles.Any())
            {
                foreach (var attachedFile in attachmentFiles)
                {
                    this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                                        "Files are not allowed to be attached to the attachment field '" + attachmentField.ID +
                                        "' after submission.");
                }

                attachmentFiles = Enumerable.Empty<AttachedFile>();
            }

            return attachmentFiles;
        }

        /// <summary>
        /// Adds the attachment to the caching variable used for accessing attachements after they have been stored.
        /// </summary>
        /// <param name="attachmentField">The form attachment field that contains the attachment that will be stored.</param>
        /// <param name="attachmentType">The attachment type for the attachment.</param>
        /// <param name="storedAttachment">The stored document that is being attached.</param>
        private void AddAttachmentToLocalValueCollection(AttachmentFormField attachmentField,
                                                        AttachmentType attachmentType,
                                                        Document storedAttachment,
                                                        long attachmentSequenceNumber,
                                                        AttachmentSourceType source)
        {
            // The cache is updated after each store, so later sequence numbers and
            // TryGetAttachments include this attachment without reloading from the database.
            AttachmentFieldValue attachment = new AttachmentFieldValue(attachmentType, storedAttachment.ID,
                                                storedAttachment.NameLocalized, AttachmentDocumentStatus.Ok,
                                                attachmentSequenceNumber, source);

            AttachmentCollection collection;
            if (!_attachmentsByFieldID.TryGetValue(attachmentField.ID, out collection))
            {
                collection = new AttachmentCollection();
                _attachmentsByFieldID.Add(attachmentField.ID, collection);
            }

            collection.Add(attachment);
        }
        #endregion

        #region Removal

        /// <summary>
        /// Removes attachments from the document or Unity Form.
        /// </summary>
        /// <param name="instance">The form instance from the TAB control.</param>
        /// <returns>A list of warnings encountered when adding attachments.</returns>
        public override List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            InitLogger();
            // Initialize our translation in order to write to Log system in English.
            TranslationProvider translation = new TranslationProvider(_session, _unityForm,
                    CultureInfo.CurrentUICulture.LCID, true);

            List<string> warningMessages = new List<string>();
            // The new form has no attachments
            if (!instance.IsNew)
            {
                Dictionary<AttachedFile, AttachmentFormField> deletedFilePerField = new Dictionary<AttachedFile, AttachmentFormField>();
                foreach (var attachFile in attachedFilesByField)
                {
                    AttachmentFormField attachmentField = attachFile.Key;
                    IEnumerable<AttachedFile> removedFiles = GetRemovedFiles(attachFile.Value, attachmentField, translation, warningMessages);

                    // GetRemovedFiles already returns an empty list when AllowRemove is off. This
                    // check repeats that rule.
                    if (attachmentField.AllowRemove)
                    {
                        foreach (var removedFile in removedFiles)
                        {
                            // Dictionary.Add throws if the same AttachedFile instance appears
                            // under two fields.
                            deletedFilePerField.Add(removedFile, attachmentField);
                        }
                    }
                }

                this.SetAttachmentsToInactive(deletedFilePerField, translation);
                // Commit semi-pending logs
                _logger.CommitPendingFieldChanges(_session.DataSourceName, _document.ID, _document.MaximumRevisionID);
            }

            return warningMessages;
        }

        /// <summary>
        /// Gets the files (and associated ids) for deleted files.
        /// </summary>
        /// <param name="files">The list of files on the form attachment field.</param>
        /// <param name="attachmentField">The attachment field on the Unity Form.</param>
        /// <param name="translation">The transaltion provider for the requested LCID.</param>
        /// <param name="warnings">The list of warnings related to deleted files.</param>
        /// <returns>The list of files (and IDs) that are being marked as inactive. Returns an empty list when no files are removed or the attachment field disallows remove activity.</returns>
        private IEnumerable<AttachedFile> GetRemovedFiles(IList<AttachedFile> files, AttachmentFormField attachmentField, TranslationProvider translation, List<string> warnings)
        {
            // This is a lazy query over the caller's list. It is evaluated again each time it is
            // enumerated.
            IEnumerable<AttachedFile> deletedFiles = files.Where(attachedFile => attachedFile.IsBeingDeleted);

            if (!attachmentField.AllowRemove && deletedFiles.Any())
            {
                foreach (var deletedFile in deletedFiles)
                {
                    this.LogFailedDetach(attachmentField, deletedFile, translation, warnings,
                                        "Files are not allowed to be removed from the attachment field '" + attachmentField.ID +
                                        "' after submission.");
                }

                deletedFiles = Enumerable.Empty<AttachedFile>();
            }

            return deletedFiles;
        }

        /// <summary>
        /// Marks the storage of files in this adapter as inactive.
        /// </summary>
        /// <param name="deletedFilePerField">The list of files and their associated field to be removed.</param>
        /// <param name="translation">The translation provider for the requested LCID.</param>
        private void SetAttachmentsToInactive(Dictionary<AttachedFile, AttachmentFormField> deletedFilePerField, TranslationProvider translation)
        {
            // Get files to be marked as inactive and remove them from cache
            UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
            // Removed attachments are marked inactive, not deleted. They are not taken out of
            // _attachmentsByFieldID.
            access.SetAttachmentsToInactive(_document, deletedFilePerField.Keys);

            this.LogDetachedFiles(deletedFilePerField, translation);
        }
        #endregion

        #region Attachment Helpers

        /// <summary>
        /// Logs the addition of an attachment to this document.
        /// </summary>
        /// <param name="attachmentField">The form attachment field that contains the attachment.</param>
        /// <param name="attachmentType">The type of attachment.</param>
        /// <param name="documentID">The ID of the document being added.</param>
        /// <param name="translation">The translation provider for the requested LCID.</param>
        private void LogAttachedFile(AttachmentFormField attachmentField, AttachmentType attachmentType,
                                     long documentID, TranslationProvider translation)
        {
            _logger.AddPendingAttachmentFieldChange(attachmentField.ID, attachmentType, translation,
                                                                documentID, Common.Forms.Actions.FormDocumentAttachmentAdded);
        }

        /// <summary>
        /// Logs the removal of an attachment.
        /// </summary>
        /// <param name="deletedFilePerField">The list of files and their associated field to be removed.</param>
        /// <param name="translation">The translation provider for the requested LCID.</param>
        private void LogDetachedFiles(Dictionary<AttachedFile, AttachmentFormField> deletedFilePerField, TranslationProvider translation)
        {
            foreach (var deletedFile in deletedFilePerField)
            {
                var file = deletedFile.Key;
                var attachmentField = deletedFile.Value;

                // The file ID must be numeric, or long.Parse throws.
                long fileID = long.Parse(file.ID);
                _logger.AddPendingAttachmentFieldChange(attachmentField.ID, file.Type, translation, fileID,
                                                                    Common.Forms.Actions.FormDocumentAttachmentRemoved);
            }
        }

        /// <summary>
        /// Logs the failure to attach an attachment.
        /// </summary>
        /// <param name="attachmentField">The attachment field from the form.</param>
        /// <param name="attachedFile">The file that was attempted to be attached.</param>
        /// <param name="translation">The translation provider for the requested language.</param>
        /// <param name="warnings">The list of messages to display on only form storage.</param>
        /// <param name="optionalMessage">An optional additional message to display in the TAB</param>
        private void LogFailedAttach(AttachmentFormField attachmentField, AttachedFile attachedFile, TranslationProvider translation,
                                     List<string> warnings, string optionalMessage = null)
        {
            LogWarning(_logger.AddAttachmentStorageError(attachmentField.ID, attachedFile.Path, attachedFile.Type, translation), warnings);
            LogWarning(optionalMessage, warnings);
        }

        /// <summary>
        /// Logs attachments which have source none.
        /// </summary>
        /// <param name="attachedFilesByField">List of files grouped by their attachment field.</param>
        /// <param name="translation">The translation provider for the requested LCID.</param>
        /// <param name="warnings">The list of messages to display on only form storage.</param>
        private void LogAttachmentSourceNone(Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField, TranslationProvider translation, List<string> warnings)
        {
            foreach (var attachFile in attachedFilesByField)
            {
                AttachmentFormField attachmentField = attachFile.Key;
                foreach (var attachedFile in attachFile.Value)
                {
                    if (attachedFile.Source == AttachmentSourceType.None)
                    {
                        this.LogFailedAttach(attachmentField, attachedFile, translation, warnings,
                                       "The file " + attachedFile.Path + " cannot be saved, as the configuration of it's attachment field is invalid.");
                    }
                }
            }
        }

        /// <summary>
        /// Logs the failure to detach an attachment.
        /// </summary>
        /// <param name="attachmentField">The attachment field from the form.</param>
        /// <param name="attachedFile">The file that was attempted to be detached.</param>
        /// <param name="translation">The translation provider for the requested language.</param>
        private void LogFailedDetach(AttachmentFormField attachmentField, AttachedFile attachedFile, TranslationProvider translation,
                                     List<string> warnings, string optionalMessage = null)
        {
            LogWarning(_logger.AddDetachmentError(attachmentField.ID, attachedFile.ID, attachedFile.Type, translation), warnings);
            LogWarning(optionalMessage, warnings);
        }

        /// <summary>
        /// An empty or null message is skipped. Each added message is followed by a separate "\n"
        /// entry, so the warnings list holds two entries per message.
        /// </summary>
        private static void LogWarning(string message, List<string> warnings)
        {
            if (StringUtils.IsNotNullOrEmpty(message))
            {
                warnings.Add(message);
                warnings.Add("\n");
            }
        }

        /// <summary>
        /// Instantiates the field logger
        /// </summary>
        private void InitLogger()
        {
            // The logger is created only once. It is kept across calls so pending changes from
            // several operations can be committed together.
            _logger = _logger ?? new UnityFormFieldLogger(_session, _unityForm);
        }

        private static string GetAttachmentTypeTranslatedDisplayName(AttachmentType attachmentType, TranslationProvider translation)
        {
            return translation.ResolveString(attachmentType.DisplayName,
                                             UnityFormStringType.AttachmentDisplayName,
                                             attachmentType.AttachedDocTypeNum);
        }

        /// <summary>
        /// For sortable fields the caller's sequence is used unchanged. Otherwise the result is the
        /// highest cached sequence for this field and type, plus one. For example, cached sequences
        /// 0 and 2 give 3, and no cached attachments give -1 + 1 = 0.
        /// </summary>
        private long GetNextSequenceNumberForAttachmentType(AttachmentFormField field, AttachmentType type, long suggestedSortableSequence)
        {
            long sequenceNumber = -1;
            if (field.ShouldRenderAsSortable)
            {
                sequenceNumber = suggestedSortableSequence;
            }
            else
            {
                AttachmentCollection collection;
                if (_attachmentsByFieldID.TryGetValue(field.ID, out collection))
                {
                    IList<AttachmentFieldValue> attachments = collection.GetAttachmentsForType(type);
                    if (attachments != null)
                    {
                        foreach (var attachment in attachments)
                        {
                            sequenceNumber = Math.Max(attachment.SequenceNumber, sequenceNumber);
                        }
                    }
                }

                sequenceNumber++;
            }

            return sequenceNumber;
        }

        /// <summary>
        /// check to see if we need to add the document to a workflow
        /// </summary>
        public override void AddDocumentToWorkflow()
        {
            // Only SkipWorkflow in the caller's storage properties blocks this. The
            // initiateWorkflow flag passed to StoreDocument is not consulted here.
            if (!IsSkipWorkflowSet())
                AddDocumentToWorkflow(_document);
        }

        /// <summary>
        /// Calls the ExecuteSystemEvent method from the WorkflowEvent class in the Workflow assembly
        /// </summary>
        public override void ExecuteWorkflowEvent(WorkflowEventSource eventsource, long eventcategory, TryGetWorkflowEventProperties callback)
        {
            // The workflow assembly is loaded from a file next to this assembly, so this class
            // needs no compile-time reference to it.
            Assembly workflowAssembly = this.getWorkflowAssembly();
            if (workflowAssembly == null)
            {
                throw new InvalidOperationException(string.Format("No Workflow Assembly '{0}' found", _workflowAssemblyName));
            }

            // Passing true makes GetType throw when the class is missing. The null check below is
            // only a second guard.
            Type workflowEventClass = workflowAssembly.GetType("Meldanix.Workflow.Core.Events.WorkflowEvent", true);
            if (workflowEventClass == null)
            {
                throw new InvalidOperationException(string.Format("No Class '{0}' found", "Meldanix.Workflow.Core.Events.WorkflowEvent"));
            }

            // The exact parameter list must match, otherwise GetMethod returns null and the call
            // fails with InvalidOperationException.
            MethodInfo executeEvent = workflowEventClass.GetMethod("ExecuteSystemEvent", new Type[] { typeof(Session), typeof(IWorkItem), typeof(TaskExecutorSettings), typeof(WorkflowEventSource), typeof(long), typeof(TryGetWorkflowEventProperties) });
            if (executeEvent == null)
            {
                throw new InvalidOperationException(string.Format("No Method '{0}' found", "ExecuteSystemEvent"));
            }

            // The stored document is passed in the IWorkItem argument position, so it must be
            // stored before this is called.
            executeEvent.Invoke(workflowEventClass, new Object[] { _session, _document, new TaskExecutorSettings(), eventsource, eventcategory, callback });
        }

        /// <summary>
        /// Loads the assembly containing the Workflow Events extension so we can fire Unity Form Submit/Saved events
        /// </summary>
        /// <returns>The assembly of all workflow events</returns>
        private Assembly getWorkflowAssembly()
        {
            // Workflow is built into this assembly where it is no file of its own.
            string path = this.GetAssemblyPath() + _workflowAssemblyName;
            return System.IO.File.Exists(path) ? Assembly.LoadFrom(path) : typeof(UnityFormDocumentDataAdapter).Assembly;
        }

        private bool IsSkipWorkflowSet()
        {
            if (_optionalStorageProperties != null)
            {
                if (OnBaseUtility.IsFlagSet(_optionalStorageProperties.StorageOptions, StorageOptions.SkipWorkflow))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Keyword Mapping

        public void CopyMappedValues(DocumentStorageProperties props, List<AttachmentMapping> mappings, FormInstance instance, string filename)
        {
            // The mapped keywords replace any records already in the properties, so mappings are
            // the only keywords the attachment gets.
            props.KeywordProperties.KeywordRecords = new KeywordRecordList();
            foreach (AttachmentMapping mapping in mappings)
            {
                switch (mapping.Source.Type)
                {
                    case AttachmentKeywordMappingType.OnBaseKeyword:
                        // Source.ID must be numeric for Convert.ToInt64.
                        Utility.CopyKeywordToDSP(_document, props, Convert.ToInt64(mapping.Source.ID), mapping.KeyTypeNum);
                        break;

                    case AttachmentKeywordMappingType.OnBaseKeywordSet:
                        Utility.CopyMIKGToDSP(_document, props, mapping.KeyTypeNum);
                        break;

                    case AttachmentKeywordMappingType.FormField:
                        this.CopyFieldToAttachment(props, mapping, instance);
                        break;

                    case AttachmentKeywordMappingType.StaticValue:
                        this.CopyStaticValueToAttachment(props, mapping);
                        break;

                    case AttachmentKeywordMappingType.DocumentProperty:
                        this.CopySystemPropertyToAttachment(props, mapping);
                        break;
                    case AttachmentKeywordMappingType.FileName:
                        this.CopyFilenameToAttachment(props, mapping, filename);
                        break;
                }
            }
        }

        public void CopyFieldToAttachment(DocumentStorageProperties props, AttachmentMapping map, FormInstance instance)
        {
            KeywordType destKeyType = KeywordType.FromID(_session.DataSourceName, map.KeyTypeNum);

            FormFieldBase field;
            if (_unityForm.TryGetFieldByID(map.Source.Field.ID, out field))
            {
                FieldValue fieldValue;
                if (instance.TryGetFieldValue(field, out fieldValue))
                {
                    // A missing value or a value the keyword type rejects both raise
                    // UnityFormKeywordMappingException. StoreNewAttachment turns that into a
                    // warning and skips the attachment.
                    if (fieldValue == null ||
                        !this.CreateKeywordAndApplyKeywordRecord(props, destKeyType, fieldValue.GetLocalizedString(ValueFormat.UnityFormStorageFormat)))
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Unable to get localized value for field '{0}'", map.Source.Field.ID), LogLevel.Error);
                        throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
                    }
                }
                else
                {
                    Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Failed to get field value for FieldID '{0}'.  Ensure this Field appears on the Form or remove this field from the form.  The value will not be saved.", map.Source.Field.ID), LogLevel.Error);
                    throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
                }
            }
            else
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Failed to locate Field for FieldID '{0}'.  Ensure this Field appears on the Form or remove this field from the form.  The value will not be saved.", map.Source.Field.ID), LogLevel.Error);
                throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
            }
        }

        public void CopyFilenameToAttachment(DocumentStorageProperties props, AttachmentMapping map, string filename)
        {
            KeywordType destKeyType = KeywordType.FromID(_session.DataSourceName, map.KeyTypeNum);
            if (!this.CreateKeywordAndApplyKeywordRecord(props, destKeyType, filename))
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0,
                    string.Format("Unable to use attachment's original filename value '{0}' for this keyword", filename),
                    LogLevel.Error);
                throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
            }
        }

        public void CopyStaticValueToAttachment(DocumentStorageProperties props, AttachmentMapping map)
        {
            KeywordType destKeyType = KeywordType.FromID(_session.DataSourceName, map.KeyTypeNum);
            if (!this.CreateKeywordAndApplyKeywordRecord(props, destKeyType, map.Source.StaticValue))
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0,
                                    string.Format("Unable to use suggested static value '{0}' for this keyword", map.Source.StaticValue),
                                    LogLevel.Error);
                throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
            }
        }

        private void CopySystemPropertyToAttachment(DocumentStorageProperties props, AttachmentMapping map)
        {
            KeywordType destKeyType = KeywordType.FromID(Session.DataSourceName, map.KeyTypeNum);
            // Source.ID must name a DocumentProperty member, otherwise Enum.Parse throws
            // ArgumentException.
            var docProperty = (DocumentProperty)Enum.Parse(typeof(DocumentProperty), map.Source.ID);
            if (!this.CreateKeywordAndApplyKeywordRecord(props, destKeyType, GetDocumentPropertyValue(docProperty)))
            {
                Meldanix.Logging.ErrorViewerWriter.Write(0,
                                    string.Format("Unable to use the document handle '{0}' for this keyword", map.Source.StaticValue),
                                    LogLevel.Error);
                throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", destKeyType.NameLocalized));
            }
        }

        protected void AddAttachment(long attachDocTypeNum, long itemNum, long attachmentItemNum, long attachmentSequenceNumber)
        {
            UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
            access.InsertDocumentAttachmentControl(attachDocTypeNum, itemNum, attachmentItemNum, attachmentSequenceNumber);
        }

        protected void UpdateAttachmentSequence(long itemNum, long attachmentTypeId, long attachmentItemNum, long attachmentSequenceNumber)
        {
            UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
            access.SetAttachmentsSequence(itemNum, attachmentTypeId, attachmentItemNum, attachmentSequenceNumber);
        }

        #endregion

        #region Workflow

        private void AddDocumentToWorkflow(Document document)
        {
            var workflowService = ServiceProvider.GetRequiredService<IWorkflowService>();
            workflowService.AddWorkItemToLifeCycles(_session, document, null);
        }

        /// <summary>
        /// Gets the path to this executing assembly (no filename attached)
        /// </summary>
        /// <returns>The directory where this assembly is located, ending with a slash</returns>
        private string GetAssemblyPath()
        {
            string codeBasePath = Assembly.GetExecutingAssembly().CodeBase.Substring(8);
            int lastSlashIndex = codeBasePath.LastIndexOf('/');
            return codeBasePath.Substring(0, lastSlashIndex + 1);
        }

        #endregion Workflow

        #region Autofill records

        /// <summary>
        /// Only OccurrenceCanChange and SingleOccurrence records feed top-level fields. Each row of
        /// a static repeater's group is processed on its own.
        /// </summary>
        private void CreateAutoFillRecords()
        {
            //Get all the new keyword records
            KeywordRecordList recordList = new KeywordRecordList(_keywordRecordList.GetRecordsOfType(KeywordStorageType.OccurrenceCanChange));
            recordList.AddRange(_keywordRecordList.GetRecordsOfType(KeywordStorageType.SingleOccurrence));

            //get all the new values
            KeywordList indexValues = recordList.Keywords;

            //Loop through the form fields
            foreach (FormField field in _unityForm.Fields)
            {
                if (field.CreateAutoFillRecordOnCreate)
                {
                    CreateAutoFillRecord(field, indexValues);
                }
            }

            //Loop through repeaters
            foreach (RepeaterFormField repeater in _unityForm.Repeaters)
            {
                //Loop through static only
                if (repeater.FieldSource == FormFieldSource.Static)
                {
                    List<FormField> fields = new List<FormField>();
                    foreach (FormField field in repeater.Fields)
                    {
                        if (field.CreateAutoFillRecordOnCreate)
                        {
                            fields.Add(field);
                        }
                    }

                    if (fields.Count > 0)
                    {
                        // For a static repeater, FieldSourceParameter holds the keyword group ID
                        // and must be numeric.
                        long groupID = Convert.ToInt64(repeater.FieldSourceParameter);
                        foreach (KeywordRecord record in _keywordRecordList.GetRecordsForGroup(groupID))
                        {
                            foreach (FormField field in fields)
                            {
                                CreateAutoFillRecord(field, record.Keywords);
                            }
                        }
                    }
                }
            }
        }

        private void CreateAutoFillRecord(FormField field, KeywordList indexValues)
        {
            //Skip over fields bound to other sources
            if (field.FieldSource != Common.Forms.FormFieldSource.Static)
            {
                return;
            }

            //Check to see if this field has autofill actions
            FormSystemAction action = null;
            // Only the first auto-fill action is used. The others are ignored.
            action = field.AutoFillActions.FirstOrDefault();

            if (action == null)
            {
                return;
            }

            //if it does check if its a Keyset Expand
            //Chances are only a single keyset autofill will ever execute, but lets be designed for the future
            Keyset keyset = Keyset.GetKeysets(_session.DataSourceName).Find(Convert.ToInt64(action.SystemActionParameter));
            // A missing keyset throws. This happens after the document is already stored, so the
            // exception escapes StoreDocument with the document in place.
            if (keyset == null)
            {
                throw new InvalidOperationException(string.Format("Failed to find Keyset ({0}) associated with Field '{1}'.", action.SystemActionParameter, field.ID));
            }
            else
            {
                //if it is, create a keyset off the keywords
                //check it it has a values
                if (keyset.Standard) //No autofill for Unity Form Keysets right now
                {
                    KeysetData keysetData = keyset.CreateKeysetData(_session);
                    // A row is written only when the keywords produce a non-blank primary value
                    // that is not already in the keyset. Existing rows are never updated here.
                    if (keysetData.SetKeysetValuesFromKeywords(indexValues))
                    {
                        if (!keysetData.PrimaryValue.IsBlank)
                        {
                            //search to see if the keyword already exists
                            using (KeysetDataResults results = keyset.FindData(_session, keysetData.PrimaryValue.CreateKeyword()))
                            {
                                if (results.MoveNext()) // Found a keyset matching the primary value
                                {
                                    return;
                                }
                            }

                            keyset.StoreData(_session, keysetData, Keyset.StoreDataType.RowUpdate);
                        }
                    }
                }
            }
        }

        #endregion

        #region KeywordCreation

        /// <summary>
        /// Returns false when the value cannot be parsed for the destination keyword type, and true
        /// once it is applied. A record that rejects the keyword throws instead of returning false.
        /// </summary>
        private bool CreateKeywordAndApplyKeywordRecord(DocumentStorageProperties props, KeywordType destType, string value)
        {
            bool foundValue = false;
            KeywordRecord rec;
            Utility.GetKeywordRecordForKeywordCopy(_session, props, destType, out rec);
            Keyword keyword = KeywordType.CreateKeyword(Session, destType);
            if (keyword.TrySetLocalizedString(value))
            {
                foundValue = true;
                // Multi-value records get the keyword added. Other record types have the existing
                // value replaced.
                if (rec.Type == KeywordStorageType.OccurrenceCanChange)
                {
                    if (!rec.AddKeyword(keyword))
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Unable to add the keyword record for '{0}'", keyword.KeywordType.NameLocalized), LogLevel.Error);
                        throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", keyword.KeywordType.NameLocalized));
                    }
                }
                else
                {
                    if (!rec.SetKeyword(keyword))
                    {
                        Meldanix.Logging.ErrorViewerWriter.Write(0, string.Format("Unable to set the keyword record for '{0}'", keyword.KeywordType.NameLocalized), LogLevel.Error);
                        throw new UnityFormKeywordMappingException(Strings.GetString("STR_RC_UFORMS_KEYWORDMAPPINGFAILED_WARNING", keyword.KeywordType.NameLocalized));
                    }
                }
            }

            return foundValue;
        }

        /// <summary>
        /// Unique-occurrence rows added through the form have no stored ID yet. This matches each
        /// of them to the stored row with equal values and copies that row's ID, so later edits
        /// update the right row.
        /// </summary>
        private bool TryReconcileKeywordRecordIds()
        {
            if (_document == null ||
                _keywordRecordList == null)
            {
                return false;
            }

            bool success = true;

            foreach (KeywordRecordType keywordRecordType in _document.DocumentType.KeywordRecordTypes)
            {
                if (keywordRecordType.Type == KeywordStorageType.UniqueOccurrence)
                {
                    KeywordRecordList localRows =
                        _keywordRecordList.GetRecordsForGroup(keywordRecordType);
                    KeywordRecordList storedRows =
                        _document.KeywordRecords.GetRecordsForGroup(keywordRecordType);

                    if (!this.TryReconcileKeywordRecordIds(localRows, storedRows))
                    {
                        success = false;
                    }
                }
            }

            return success;
        }

        private bool TryReconcileKeywordRecordIds(KeywordRecordList localRows, KeywordRecordList storedRows)
        {
            bool success = true;

            foreach (KeywordRecord localRecord in localRows)
            {
                // Only rows without an ID, that is IDs of zero or less, are matched. Rows that
                // already have an ID are left alone.
                if (localRecord.ID <= 0)
                {
                    foreach (KeywordRecord storedRecord in storedRows)
                    {
                        long localMetaFieldID = localRecord.ID;
                        // The stored ID is assigned before comparing, since Equals takes the ID
                        // into account. The local row is also padded with blank values for keyword
                        // types it lacks, so it has the same shape as the stored row. The ID is
                        // restored if the rows differ. The blank keywords stay on the local row
                        // either way.
                        localRecord.ID = storedRecord.ID;
                        foreach (Keyword k in storedRecord.Keywords)
                        {
                            if (!localRecord.IsKeywordOfTypePresent(k.KeywordType))
                            {
                                Keyword blankKeyword = KeywordType.CreateKeyword(_session, k.KeywordType);
                                blankKeyword.SetBlank();
                                localRecord.SetKeyword(blankKeyword);
                            }
                        }

                        if (localRecord.Equals(storedRecord))
                        {
                            break;
                        }

                        localRecord.ID = localMetaFieldID;
                    }

                    if (localRecord.ID <= 0)
                    {
                        success = false;
                    }
                }
            }

            return success;
        }

        private void FinalizeChangeTracking(
            bool updatedExistingDocument,
            Document storedDocument,
            IEnumerable<Tuple<string, RepeaterFieldChangeTracker>> newMikgTrackersByRepeater)
        {
            Guard.VerifyArgumentNotNull(storedDocument, "storedDocument");
            Guard.VerifyArgumentNotNull(newMikgTrackersByRepeater, "newMikgTrackersByRepeater");

            // A tracker that fails to commit is traced and skipped. The rest are still committed
            // and logged.
            foreach (Tuple<string, RepeaterFieldChangeTracker> trackerInfo in newMikgTrackersByRepeater)
            {
                try
                {
                    trackerInfo.Item2.CommitPendingMikgRepeaterValues();
                }
                catch (UnityFormStateException e)
                {
                    TraceLogWriter.Write(e.Message);
                    continue;
                }

                bool dummy;
                this.OnBeforeSetRepeater(out dummy);
                OnAfterSetRepeater(trackerInfo.Item2.FieldChanges);
            }

            // For a new document no logs are committed here. Its pending changes are committed by
            // StoreAttachments or RemoveAttachments.
            if (updatedExistingDocument && _logger != null)
            {
                _logger.CommitPendingFieldChanges(_session.DataSourceName, storedDocument.ID, storedDocument.MaximumRevisionID);
            }
        }
        #endregion

        #region Protected Data Source Methods

        /// <summary>
        /// Called when the document is retrieved
        /// </summary>
        protected override PageData GetDocumentPageData()
        {
            DocumentDataProvider Provider = new DocumentDataProvider(_session);
            GetPageProperties Props = new GetPageProperties();
            Props.GeneralProperties.ContentType = ContentType.NativeFormat;

            Revision documentRev;
            // The revision is read under a GetNativeFormat override, so users who can open the
            // form can load its XML without that right.
            using (this._session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.GetNativeFormat))
            {
                documentRev = _document.Revisions[_documentRevisionRequested];
            }

            if (documentRev == null)
            {
                throw new InvalidFormRevisionException(_document.ID, _documentRevisionRequested);
            }

            Rendition documentRend;
            try
            {
                if (_documentRenditionRequested == -1)
                {
                    documentRend = documentRev.DefaultRendition;
                }
                else
                {
                    documentRend = documentRev.GetRendition(_documentRenditionRequested);
                }

                // This is the ID of an XML Unity Form (with page data) and the ID of a PDF Unity Form (without page data)
                // Reject any other document types
                if (documentRend.FileTypeID != 57 && documentRend.FileTypeID != 58)
                {
                    throw new RetrievedDocumentNotFormException(_document.ID, documentRev.ID, documentRend.ID);
                }
            }
            catch(RetrievedDocumentNotFormException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InvalidFormRenditionException(_document.ID, documentRev.ID, _documentRenditionRequested, e);
            }

            return Provider.GetPage(documentRend, 0, Props);
        }

        #endregion

        #region Field Logging

        protected override void OnBeforeSetField(out bool preserveOldValue)
        {
            // Old values are kept only while a logger exists, because they are needed only to log
            // the change.
            preserveOldValue = (_logger != null);
        }

        protected override void OnAfterSetField(bool setSuccessful, FieldChangeInfo changeInfo)
        {
            Guard.VerifyArgumentNotNull(changeInfo, "changeInfo");

            // Changes are logged only when the set succeeded and the value actually changed. They
            // stay pending until a commit.
            if (setSuccessful && _logger != null && changeInfo.GetHasValueChanged())
            {
                _logger.AddPendingFieldChange(changeInfo.Field.ID, changeInfo.GetOldLocalizedValue(), changeInfo.GetNewLocalizedValue(), Actions.FormDocumentFieldValueChanged);
            }
        }

        protected override void OnBeforeSetRepeater(out bool preserveOldValue)
        {
            preserveOldValue = (_logger != null);
        }

        protected override void OnAfterSetRepeater(IEnumerable<RepeaterFieldChangeInfo> changeInfo)
        {
            Guard.VerifyArgumentNotNull(changeInfo, "changeInfo");

            if (_logger != null)
            {
                foreach (RepeaterFieldChangeInfo info in changeInfo)
                {
                    if (info.GetHasValueChanged())
                    {
                        _logger.AddPendingFieldChange(info.RepeaterID, info.LogInstanceID, info.Field.ID,
                                                      info.GetOldLocalizedValue(), info.GetNewLocalizedValue(),
                                                      info.ActionId);
                    }
                }
            }
        }

        /// <summary>
        /// This fills empty auto-increment keywords with the next number. On an existing document,
        /// standard and single-instance records are skipped, and so are stored multi-instance rows
        /// that have an ID above zero. As a result, only new rows and new documents get numbers.
        /// </summary>
        protected override void SetAutoIncrementingValuesForUnsetKeywords()
        {
            KeywordRecordTypeList localKeyRecTypes = new KeywordRecordTypeList();

            //For all locally configured keyword records ensure they are valid
            foreach (KeywordRecord record in _keywordRecordList)
            {
                //track the auto increment keywords
                localKeyRecTypes.Add(record.KeywordRecordType);

                //if we're updating an existing document, and this is a standard or single instance keyword record
                //don't perform the default autoincrement work
                if (_document != null && (record.Type == KeywordStorageType.OccurrenceCanChange || record.Type == KeywordStorageType.SingleOccurrence))
                {
                    continue;
                }

                //if it's a metafield keyword record do nothing (if it's a new one we'll manually apply it)
                if (record.Type == KeywordStorageType.MetaField && record.ID > 0)
                {
                    continue;
                }

                //check for an autoincrement on each keyword type in a keyword record
                foreach (KeywordType keywordType in record.KeywordRecordType.KeywordTypes)
                {
                    if (!keywordType.IsAutoIncrement)
                    {
                        continue;
                    }

                    bool setDefaultValue = false;
                    //if the keyword value isn't set we need to set a default value
                    if (!record.IsKeywordOfTypePresent(keywordType))
                    {
                        setDefaultValue = true;
                    }
                    else
                    {
                        //if the keyword is present, verify the value is set & not blank (which fails for both DocuSign & Impact downstream Workflow states)
                        //retrieve the keywords for this keyword type
                        KeywordList checkValues = record.Keywords.GetKeywordsOfType(keywordType);
                        //loop thru the keyword values - if __any__ are not blank, don't set the value
                        bool foundNotBlank = false;
                        foreach (Keyword kw in checkValues)
                        {
                            if (!kw.IsBlank)
                            {
                                foundNotBlank = true;
                                break;
                            }
                        }

                        // A value is generated only if every value of this type is blank. A single
                        // non-blank value keeps the caller's input.
                        if (!foundNotBlank)
                        {
                            setDefaultValue = true;
                        }
                    }

                    if (setDefaultValue)
                    {
                        //Apply the next number to the keyword, if we're not overriding one that was passed in
                        Keyword nextKeyValue = AutoIncrementKeywordManager.GetNextKeyword(_session, keywordType);
                        if (record.Type == KeywordStorageType.OccurrenceCanChange)
                        {
                            record.AddKeyword(nextKeyValue);
                        }
                        else //not OccurrenceCanChange, is Single or MetaField (Multiple keyword records)
                        {
                            record.SetKeyword(nextKeyValue);
                        }
                    }
                }
            }

            //For all the configured record types, make sure there's at lesat a single
            //auto-increment keyword with an auto-increment value.
            //Ensures there's a value for autoincrement keywords that were not passed in
            //in *any* keyword record
            foreach (KeywordRecordType type in _documentType.KeywordRecordTypes)
            {
                //If a keyword of this type is on none of the new records
                if (localKeyRecTypes.Find(type.ID) == null)
                {
                    //If this record type isn't unique type
                    if (type.Type != KeywordStorageType.UniqueOccurrence)
                    {
                        foreach (KeywordType keywordType in type.KeywordTypes)
                        {
                            //and if that keyword is configured to autoincrement
                            if (keywordType.IsAutoIncrement)
                            {
                                //get or create the record and set the value
                                KeywordRecordList typeRecords = _keywordRecordList.GetRecordsForGroup(type.ID);
                                KeywordRecord rec;
                                // An existing record of the type is reused. Only when none exists
                                // is a new one created and added to the list.
                                if (typeRecords.Count == 0)
                                {
                                    rec = type.CreateKeywordRecord(_session);
                                    _keywordRecordList.Add(rec);
                                }
                                else
                                {
                                    rec = typeRecords[0];
                                }
                                Keyword nextKeyValue = AutoIncrementKeywordManager.GetNextKeyword(_session, keywordType);
                                if (rec.Type == KeywordStorageType.OccurrenceCanChange)
                                {
                                    rec.AddKeyword(nextKeyValue);
                                }
                                else //not OccurrenceCanChange, is Single or MetaField (Multiple keyword records)
                                {
                                    rec.SetKeyword(nextKeyValue);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Signatures

        protected override SignatureFieldValue GetSignatureValueCore(SignatureFormField field)
        {
            // An unsaved form has no signatures.
            if (_document == null)
            {
                return null;
            }

            Revision rev;
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.GetNativeFormat))
            {
                rev = _document.Revisions.Find(_documentRevisionRequested);
            }

            // The rendition is chosen by this adapter's file type, not by the requested rendition
            // ID.
            Rendition rend = rev.Renditions.Find(_filetype);

            SignatureInstance signature = _signatureArchiver.GetSignature(rend, field.SignatureDefinition);

            SignatureFieldValue value = null;
            if (signature != null)
            {
                value = new PageDataSignatureFieldValue(rend, field, _signatureArchiver);
                value.Hash = signature.Hash;
                value.HashAlgorithm = new SelectFieldsSignatureHashAlgorithm();
                value.SignatureImageDocumentID = signature.SignatureImageDocumentID;
            }

            return value;
        }

        /// <summary>
        /// Sets the signature value of this
        /// <see cref="UnityFormDocumentDataAdapter"/>
        /// </summary>
        /// <param name="field"> The signature field whose value is being set.</param>
        /// <param name="value"> The value to set. If the specified value is <see langword="null"/>,
        /// the value for the specified signature field will be cleared.</param>
        /// <returns> Returns <see langword="true"/> if the value was successfully set; otherwise
        /// <see langword="false"/>.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="field"/> cannot be <see langword="null"/>.</exception>
        /// <exception cref="Meldanix.Common.Forms.Signatures.SignatureFieldDataTooLargeException">The image contained in <paramref name="value"/> is too large.</exception>
        /// <seealso cref="Meldanix.Common.Forms.Signatures.SignatureFieldValue" />
        /// <seealso cref="Meldanix.Common.Forms.Signatures.SignatureFormField" />
        public override bool TrySetSignatureValue(SignatureFormField field, SignatureFieldValue value)
        {
            if (field == null)
            {
                throw new ArgumentNullException("field");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Signatures are tied to a stored document ID, so StoreDocument must have run first.
            if (_document == null)
            {
                throw new InvalidOperationException("The form must be stored (Commit called) prior to saving signature values.");
            }

            SignatureInstance signature = new SignatureInstance(_session.DataSourceName, new signatureinstance())
            {
                SignedDocumentID = _document.ID,
                SignedDocumentFileType = this._filetype,
                SignatureDefinition = field.SignatureDefinition,
                Hash = value.Hash,
                Date = DataSource.GetDataSourceTime(_session.DataSourceName),
                SignedByUserID = _session.User.ID,
                SignatureDefinitionFlags = field.SignatureDefinition.Flags,
                SignatureDefinitionHashType = field.SignatureDefinition.HashType,
                SignatureDefinitionSignatureType = field.SignatureDefinition.SignatureType,
            };

            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.GetNativeFormat))
            {
                // The signature is tied to the latest revision, even when an older revision was
                // opened.
                signature.SignedDocumentRevisionNumber = _document.LatestRevision.ID;
            }

            try
            {
                // If archiving the image fails, the error is logged and false is returned, and
                // nothing is added to the signature values.
                _signatureArchiver.ArchiveSignatureImage(signature, value.ImageStream);
                value.SignatureImageDocumentID = signature.SignatureImageDocumentID;
            }
            catch (Exception ex)
            {
                Meldanix.Logging.ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                return false;
            }

            _signatureValuesByField.Add(field, value);

            return true;
        }

        #endregion

        #region Attachments

        public override bool TryGetAttachments(AttachmentFormField attachmentField, out AttachmentCollection value)
        {
            if (this._document == null)
            {
                value = null;
                return false;
            }

            // Attachments are loaded from the database on first use and then served from the
            // cache, which the store methods keep up to date.
            if (_attachmentsByFieldID == null)
            {
                UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
                _attachmentsByFieldID = access.GetAttachments(_session, _unityForm, _document.ID);
            }

            return _attachmentsByFieldID.TryGetValue(attachmentField.ID, out value);
        }

        public override void TryFetchMissingAttachments(AttachmentCollection attachmentCollection)
        {
            // The collection is copied to a list first because entries are replaced while
            // iterating.
            foreach (var attachmentFieldValue in attachmentCollection.ToList())
            {
                if (attachmentFieldValue.DocumentStatus == AttachmentDocumentStatus.ErrorMissingDocument)
                {
                    var missingAttachment = UnityFormDataAccess.CreateAttachmentFieldValue(_session, attachmentFieldValue.AttachmentType,
                                                                                            attachmentFieldValue.DocumentID,
                                                                                            attachmentFieldValue.SequenceNumber);
                    // An entry is replaced only when its document can now be found. Entries that
                    // are still missing stay as they are.
                    if (missingAttachment.DocumentStatus != AttachmentDocumentStatus.ErrorMissingDocument)
                    {
                        attachmentCollection.Remove(attachmentFieldValue);
                        attachmentCollection.Add(missingAttachment);
                    }
                }
            }
        }
        
        protected override string GetDocumentPropertyValue(DocumentProperty prop)
        {
            return Utility.GetDocumentProperty(prop, _session, _document, _unityForm, null);
        }

        #endregion
        #region Unity Forms Instances

        private void ValidateInstanceTemplate()
        {
            if (this._document != null)
            {
                UnityFormDataAccess access = new UnityFormDataAccess(_session.DataSourceName);
                ufforminstance instance = access.GetFormInstanceByDocumentID(_document.ID);
                if (instance == null)
                {
                    throw new InvalidOperationException(string.Format("Failed to locate instance data for the specified document '{0}'.", _document.ID));
                }

                if (instance.ufformnum != _unityForm.ID ||
                    instance.formrevnum != _unityForm.RevisionNum)
                {
                    throw new InvalidOperationException(string.Format("The specified document '{0}' is not associated with the specified form revision.", _document.ID));
                }
            }
            else
            {
                // Only the constructors for existing documents call this, and they always have a
                // document at this point.
                throw new InvalidOperationException("This operation only validates when a valid document has been set.");
            }
        }

        #endregion

        #region Privilege Helpers
        
        public override bool VerifyKeywordUniqueness(Keyword keyword)
        {
            // This is expensive, but will guarantee that we wont grab similar matches.
            // This is necessary in the instances where we have keywords that contain spaces.
            // Since these keywords are queried with no field or type restrictions and they implicitly
            // add wildcards, we will have to evaluate all results later.
            if (!keyword.KeywordType.MustBeUnique)
                return true;

            // caveat is that when we go to break the results out here, there could be recurring trouble
            // Now grab results again
            KeywordQuery query = new KeywordQuery(this._session);
            query.SetKeywordType(keyword.KeywordType);
            query.Value = keyword.GetNormalizedString();

            // This is important. GetResults when DataSet is TRUE returns a DataTable where results are
            // limited by the table's specified limit if that is set. Furthermore, if the MaxRowsToFetch
            // is set less than the limit, the MaxRowsToFetch is acted on rather than the Limit. Specifically,
            // when setting Top to that Limit.
            query.UseDataSet = false;

            using (KeywordResults results = query.Execute())
            {
                foreach (Keyword result in results)
                {
                    // This is the case where the Text doesnt exactly match within the collection of keywords.
                    // As an example, if Workflow Name = "Unity Form Approval" and we perform this keyword query
                    // with the value "Unity Form", we will GetResults containing both "Unity Form" and "Unity Form Approval".
                    // This should effectively eliminate that scenario.
                    if (result.Equals(keyword))
                        return false;
                }
            }

            return true;
        }
        #endregion
    }
}
