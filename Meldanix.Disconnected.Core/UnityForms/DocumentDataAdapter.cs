/*
 * Moves data between a Unity Form and a disconnected document. The constructors either start a new
 * document or attach to an existing one, which may come with a preloaded page, keyword records and
 * signatures. Each passes the document type and keyword records to the base Initialize and then
 * sets up the XML. The base class runs the transfer and calls these overrides for keyword types,
 * the session, page data, document properties and signatures. StoreDocument writes the form's XML
 * as UTF-8, either into the existing document or into a newly stored one that is linked to the
 * form. The attachment and workflow members do nothing or return empty results.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Forms;
using Meldanix.Common.Forms.Services;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Disconnected.Core.Storage.Wizard;
using Meldanix.Common.Core;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Core.UnityForms.Attachments;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using System.IO;
using Meldanix.Workflow;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Signatures;
using Meldanix.Disconnected.Core.Data;
using DataObjectLoader = Meldanix.Disconnected.Core.Data.DataObjectLoader;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using Meldanix.Common.Diagnostics;

namespace Meldanix.Disconnected.Core.UnityForms
{
    /// <summary>
    /// Transfers data from a Unity Form to a document.
    /// </summary>
    public sealed class DocumentDataAdapter : UnityFormDocumentDataAdapterBase
    {
        /// <summary>
        /// When true, StoreDocument writes the XML over the existing first-page file instead of
        /// storing a new file. Only the three-argument constructor sets it.
        /// </summary>
        private readonly bool _overwritePageData;
        /// <summary>
        /// Null for a new document until StoreDocument stores one, so several property and
        /// signature paths check it before use.
        /// </summary>
        Document _document;
        /// <summary>
        /// A preloaded page; when null, GetDocumentPageData falls back to the document's first
        /// page.
        /// </summary>
        private readonly DocumentPageDataObject _documentPage;
        private readonly DocumentType _documentType;
        /// <summary>
        /// Filled lazily on the first read of KeywordRecordTypes and reused afterwards.
        /// </summary>
        private KeywordRecordTypeList _keywordRecordTypes;
        /// <summary>
        /// When non-null, signature lookup searches only this list instead of querying the data
        /// context. Only the five-argument constructor sets it.
        /// </summary>
        private readonly List<SignatureInstanceDataObject> _signatures;

        /// <summary>
        /// Creates a new <see cref="DocumentDataAdapter"/> for the given <see cref="UnityForm"/>
        /// when a new document is being created.
        /// </summary>
        /// <param name="form">The <see cref="UnityForm"/> to transfer data to or from.</param>
        public DocumentDataAdapter(UnityForm form)
        {
            // For a new document, the form's object type ID is read as a document type ID.
            // Initialize receives item ID 0 and no keyword records.
            _documentType = DocumentType.FromID(form.ObjectTypeID);
            Initialize(form, 0, _documentType,
                       null, false);
            // Starts an empty XML document rather than loading one from a stored page.
            InitializeNewXmlDocument();
        }

        /// <summary>
        /// Creates a new <see cref="DocumentDataAdapter"/> for the given <see cref="UnityForm"/> and
        /// <see cref="Document"/>.
        /// </summary>
        /// <param name="form">The <see cref="UnityForm"/> to transfer data to or from.</param>
        /// <param name="document">
        /// The <see cref="Document"/> to transfer data from or to.
        /// </param>
        public DocumentDataAdapter(UnityForm form, Document document)
            : this(form, document, false)
        {

        }

        public DocumentDataAdapter(UnityForm form, Document document, bool overwritePageData)
        {
            _document = document;
            _overwritePageData = overwritePageData;
            _documentType = _document.DocumentType as DocumentType;
            // The document's current keyword records seed the transfer.
            Initialize(form, _document.ID, _documentType,
                       _document.KeywordRecords, false);
            InitializeExistingXmlDocument();
        }

        /// <summary>
        /// Used by callers that already have the page, keyword records and signatures in hand. The
        /// record list is wrapped in a KeywordRecordList, and _overwritePageData keeps its default
        /// of false.
        /// </summary>
        public DocumentDataAdapter(UnityForm form, Document document, DocumentPageDataObject page, List<KeywordRecord> keywordRecords, List<SignatureInstanceDataObject> signatures)
        {
            _document = document;
            _documentType = _document.DocumentType as DocumentType;
            _documentPage = page;
            _signatures = signatures;

            Initialize(form, _document.ID, _documentType,
                       new KeywordRecordList(keywordRecords), false);
            InitializeExistingXmlDocument();
        }

        #region Overridden Members

        /// <summary>
        /// Gets a <see cref="DataSourceIdentifier"/> that identifies the data that is being transferred.
        /// </summary>
        public override DataSourceIdentifier DataSourceID
        {
            get
            {
                // Without a document, an identifier with ID 0 and revision 0 is returned, so a
                // form for a not-yet-stored document still gets an identifier.
                return _document != null ? new Meldanix.Core.Forms.DocumentDataSourceIdentifier(_document.ID, _document.LatestRevisionID) : new Meldanix.Core.Forms.DocumentDataSourceIdentifier(0,0);
            }
        }

        /// <summary>
        /// Gets a flag that indicates whether the user should be prompted to verify the creation of
        /// the <see cref="Document"/>. False is always returned.
        /// </summary>
        public override bool PromptAfterCreate
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the list of <see cref="KeywordType"/>s that are to be used when transferring the 
        /// keyword data.
        /// </summary>
        protected override KeywordTypeList KeywordTypes
        {
            // The explicit cast throws InvalidCastException if the document type's keyword list is
            // not a KeywordTypeList.
            get { return (KeywordTypeList)_documentType.KeywordTypes; }
        }

        /// <summary>
        /// Gets the list of <see cref="KeywordRecordType"/>s that are to be used when transferring the 
        /// keyword data.
        /// </summary>
        protected override KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                // Fetched once per adapter for the current session's data source and document
                // type. Later reads return the cached list.
                if (_keywordRecordTypes == null)
                {
                    _keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(DisconnectedSession.Current.DataSourceName,
                                                                                  _documentType);
                }
                return _keywordRecordTypes;
            }
        }

        /// <summary>
        /// Gets the session that data is being transferred against.
        /// </summary>
        protected override ISession Session
        {
            get { return DisconnectedSession.Current; }
        }

        protected override SignatureFieldValue GetSignatureValueCore(SignatureFormField field)
        {
            // A document with neither a local nor a remote ID has not been stored, so there is no
            // signature to find and null is returned.
            if (_document == null || (_document.ID == 0 && _document.RemoteID == 0))
            {
                return null;
            }

            SignatureInstanceDataObject signature=null;
            if (_signatures != null)
            {
                // In the preloaded list only the signature definition ID is matched, not revision
                // or rendition, and the first match wins.
                signature = _signatures.FirstOrDefault(s => s.sigdefnum == field.SignatureDefinition.ID);
            }
            else
            {
                // Matches the document, its latest revision, its current rendition and the field's
                // definition. SingleOrDefault gives null for no match and throws if more than one
                // record matches.
                signature = OnBaseDataContext.Current.SignatureInstances
                        .Where(signatures => signatures.SignedDocumentID == _document.ID &&
                                             signatures.docrevnum == _document.LatestRevisionID &&
                                             signatures.filetypenum == _document.CurrentRenditionID &&
                                             signatures.sigdefnum == field.SignatureDefinition.ID)
                        .SingleOrDefault();
            }


            SignatureFieldValue valueToReturn = null;
            if (signature != null)
            {

                // The loader copies the data object's values into a signatureinstance; both
                // objects are then handed to SignatureInstance.
                DataObjectLoader loader = new DataObjectLoader(signature.AsEnumerable());
                var sig = new FenteLor.signatureinstance();
                loader.Load(sig);


                var signatureInstance = new SignatureInstance(DisconnectedSession.Current.DataSource.Name,
                                                          sig, signature);

                // Hash and image document ID come from the loaded instance, while the hash
                // algorithm is always a new SelectFieldsSignatureHashAlgorithm.
                valueToReturn = new DisconnectedSignatureFieldValue(signatureInstance)
                {
                    Hash = signatureInstance.Hash,
                    HashAlgorithm = new Meldanix.Common.Forms.Signatures.SelectFieldsSignatureHashAlgorithm(),
                    SignatureImageDocumentID = signatureInstance.SignatureImageDocumentID,
                };
            }
            return valueToReturn;
        }

        public override bool TrySetSignatureValue(SignatureFormField field, SignatureFieldValue value)
        {
            // The signature image is stored as its own document of type 72. It has a PNG page
            // built from the value's image stream, no keywords, and no update event.
            var sigimgdocumenttype = DocumentType.FromID(72);
            var sigimgpage = new PageData(value.ImageStream, "png");
            var sigimg = DocumentStorageWizard.StoreNewDocument().WithDocumentType(sigimgdocumenttype).WithFileTypeFromDocumentType.WithNoKeywords.
                UsingPageData(sigimgpage).PreventUpdateEventCreation().Execute();


            // The record ties the image document (sigitemnum) to the signed document's latest
            // revision and the adapter's file type. It is stamped with the local clock and the
            // current user's local ID.
            var sign = new SignatureInstanceDataObject()
            {
                itemnum = _document.ID,
                docrevnum = _document.LatestRevisionID,
                filetypenum = (long)_filetype,
                sigdefnum = field.SignatureDefinition != null ? field.SignatureDefinition.ID : 0,
                sigitemnum = sigimg.ID,
                sighash = value.Hash,
                sigdate = DateTime.Now,
                usernum = OnBaseDataContext.Current.CurrentUser.LocalID,
                sigdefflags = field.SignatureDefinition.Flags,
                hashtype = (long)field.SignatureDefinition.HashType,
                signaturetypenum = (long)field.SignatureDefinition.SignatureType
            };

            // The record goes through two Persist and SubmitChanges pairs, first with status
            // Unchanged and then with New, each submitted before the next.
            OnBaseDataContext.Current.Persist(sign, RecordStatus.Unchanged);
            OnBaseDataContext.Current.SubmitChanges();
            OnBaseDataContext.Current.Persist(sign, RecordStatus.New);
            OnBaseDataContext.Current.SubmitChanges();
            // The image document ID is set on the value before it is cached, so later readers of
            // the cached value see it.
            value.SignatureImageDocumentID = sigimg.ID;
            _signatureValuesByField.Add(field, value);
            return true;
        }

        #endregion

        /// <summary>
        /// A preloaded page takes precedence over the document's first page. Either way, its stream
        /// and extension become the PageData.
        /// </summary>
        protected override PageData GetDocumentPageData()
        {
            if (_documentPage == null)
            {
                return new PageData(_document.FirstPage.Stream, _document.FirstPage.Extension);
            }
            else
            {
                return new PageData(_documentPage.Stream, _documentPage.Extension);
            }
        }

        protected override void OnBeforeSetRepeater(out bool preserveOldValue)
        {
            // Reports false, so the base is told not to keep the old value when a repeater is set.
            preserveOldValue = false;
        }

        protected override void OnAfterSetRepeater(IEnumerable<RepeaterFieldChangeInfo> changeInfo)
        {
        }

        /// <summary>
        /// Builds the string for one document property. Properties describing the stored document
        /// yield an empty string when no document exists, though the CreatedBy cases return the
        /// document's value directly. Creator values come from the data context's current user, not
        /// the document. Locale is the current culture's name, and any property not listed gives an
        /// empty string.
        /// </summary>
        protected override string GetDocumentPropertyValue(DocumentProperty prop)
        {
            var value = string.Empty;

            switch (prop)
            {
                case DocumentProperty.CreatedByID:
                    value = _unityForm.RevisionNum.ToString();
                    break;
                case DocumentProperty.CreatedBy:
                    if (_document != null)
                    {
                        return _document.CreatedByUserName;
                    }

                    break;
                case DocumentProperty.CreatedByRealName:
                    if (_document != null)
                    {
                        return _document.CreatedByUserRealName;
                    }
                    break;
                case DocumentProperty.CreatedByEmailAddress:
                    if (_document != null)
                    {
                        return _document.CreatedByUserEmailAddress;
                    }
                    break;

                case DocumentProperty.Creator:
                    value = OnBaseDataContext.Current.CurrentUser.Name;
                    break;
                    
                case DocumentProperty.CreatorID:
                    value = OnBaseDataContext.Current.CurrentUser.LocalID.ToString();
                    break;

                case DocumentProperty.CreatorRealName:
                    value = OnBaseDataContext.Current.CurrentUser.RealName;
                    break;

                case DocumentProperty.CreatorDisplayName:
                    value = OnBaseDataContext.Current.CurrentUser.DisplayName;
                    break;
                case DocumentProperty.CreatorEmailAddress:
                    value = OnBaseDataContext.Current.CurrentUser.EmailAddress;
                    break;

                case DocumentProperty.DateCreated:
                    if (_document != null)
                    {
                        // DateCreated and FileDate both read DateStored and format it with
                        // ToSafeShortDateString.
                        value = _document.DateStored.ToSafeShortDateString();
                    }
                    break;

                case DocumentProperty.DocumentDate:
                    if (_document != null)
                    {
                        value = _document.DocumentDate.ToSafeShortDateString();
                    }
                    break;

                case DocumentProperty.FileDate:
                    if (_document != null)
                    {
                        value = _document.DateStored.ToSafeShortDateString();
                    }
                    break;
                case DocumentProperty.ID:
                    if (_document != null)
                    {
                        value = _document.ID.ToString();
                    }
                    break;

                case DocumentProperty.Locale:
                    value = System.Globalization.CultureInfo.CurrentCulture.Name;
                    break;
            }

            return value;
        }

        protected override void OnBeforeSetField(out bool preserveOldValue)
        {
            // Reports false, so the base is told not to keep the old value when a field is set.
            preserveOldValue = false;
        }

        protected override void OnAfterSetField(bool setSuccessful, FieldChangeInfo changeInfo)
        {
        }

        protected override void SetAutoIncrementingValuesForUnsetKeywords()
        {
        }

        

        /// <summary>
        /// Both branches serialize the processor's XML as UTF-8 bytes. Both return a clone of the
        /// document's keyword records, so the caller cannot change the document's own list through
        /// the result.
        /// </summary>
        protected override KeywordRecordList StoreDocument(
            List<System.Tuple<string, RepeaterFieldChangeTracker>> newMikgTrackers, bool initiateWorkflow, FormInstance formInstance = null)
        {
            if (_document != null)
            {
                var xmlstring = _xmlProcessor.GetXmlString();
                var fileBytes = Encoding.UTF8.GetBytes(xmlstring);
                if (_overwritePageData)
                {
                    // The overwrite stream is disposed by the using block, and the page keeps its
                    // file ID.
                    using (var stream = StorageProvider.GetOverwriteStream(_document.FirstPage.FileID))
                    {
                        stream.Write(fileBytes, 0, fileBytes.Length);
                    }
                }
                else
                {
                    // The bytes go into a new file, and the first page is re-pointed to its ID.
                    _document.FirstPage.FileID = StorageProvider.StoreFileBytes(fileBytes);
                }

                // Records that the document's page changed, with "0" passed as the last argument.
                var updateEvent = new Meldanix.Disconnected.Core.UpdateEvent(UpdateEventType.ModifiedDocumentPage, _document.ID, "0");

                OnBaseDataContext.Current.DoInsertUpdateEvent(updateEvent);

                // The form's keyword records are applied to the document first and then stored.
                _document.ApplyKeywordRecords(_keywordRecordList);
                _document.StoreKeywords(true);
                return (KeywordRecordList)_document.KeywordRecords.Clone();

            }
            else
            {
                var xmlstring = _xmlProcessor.GetXmlString();
                var fileBytes = Encoding.UTF8.GetBytes(xmlstring);
                var page = PageData.CreatePageDataOnBytes(fileBytes, "xml");
                // Loads the file type record whose ID is _filetype, for the new document's page.
                var ft = OnBaseDataContext.GetItemByID<FileTypeDataObject>((long)_filetype);
                // Assigning _document here means a later StoreDocument call on the same adapter
                // takes the existing-document branch.
                _document = DocumentStorageWizard.StoreNewDocument().WithDocumentType(_documentType).WithFileType(ft).WithKeywordRecords(_keywordRecordList).UsingPageData(page).Execute();

                // Links the new document to this form's ID and revision, with instance type
                // AddDocument and item type Document.
                var unityforInstance = new UnityFormInstanceDataObject
                {
                    itemnum = _document.ID,
                    ufformnum = _unityForm.ID,
                    formrevnum = _unityForm.RevisionNum,
                    ufinstancetype = (long)FormInstanceType.AddDocument,
                    ufitemtype = (long)ItemType.Document
                };

                OnBaseDataContext.Current.Persist(unityforInstance, RecordStatus.New);
                OnBaseDataContext.Current.SubmitChanges();

                return (KeywordRecordList)_document.KeywordRecords.Clone();
            }

           
        }



        /// <summary>
        /// Attachments are not handled by this adapter. Validation returns a new StorageError,
        /// store and remove return empty lists, and TryGetAttachments reports none.
        /// </summary>
        public override StorageError ValidateAttachmentsExistOnServer(string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return new StorageError();
        }

        public override List<string> StoreAttachments(FormInstance instance, string instanceID, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return new List<string>();
        }

        public override List<string> RemoveAttachments(FormInstance instance, Dictionary<AttachmentFormField, IList<AttachedFile>> attachedFilesByField)
        {
            return new List<string>();
        }

        public override bool TryGetAttachments(AttachmentFormField attachmentField, out AttachmentCollection value)
        {
            value = null;
            return false;
        }

        public override void TryFetchMissingAttachments(AttachmentCollection collection)
        {
        }

        /// <summary>
        /// The workflow members have empty bodies, so no workflow action is taken for this
        /// document.
        /// </summary>
        public override void AddDocumentToWorkflow()
        {
        }

        public override void ExecuteWorkflowEvent(WorkflowEventSource eventsource, long eventcategory, TryGetWorkflowEventProperties callback)
        {
        }
    }
}
