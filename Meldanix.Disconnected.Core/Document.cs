/*
 * Wraps one document record from the local database and exposes it through the document,
 * keyword-container and auto-name interfaces. Most properties read or write fields of the wrapped
 * data object directly. Document type, icon and file type are found through IDs stored on that
 * object. Keyword storage is handled by the base container, which is built from a private data
 * provider; that provider creates package callbacks over a second Document sharing the same data
 * object. UpdateKeywordRecords merges incoming keyword records into the current ones before
 * applying them, and StoreKeywords validates, saves and submits keyword changes. Members needing
 * features this class does not support throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility;
using Meldanix.Core;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// Represents an OnBase document.
    /// </summary>
    public sealed class Document : KeywordContainerCommon, IDocument, IAutoNameable
    {
        /// <summary>
        /// Every property reads from or writes to this object, so two Document instances built over
        /// the same data object see each other's changes.
        /// </summary>
        private readonly DocumentDataObject _dataObject;
        /// <summary>
        /// Lazily filled cache for the FileType property; it stays null until that getter first
        /// runs.
        /// </summary>
        private FileType _fileType;

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Document"/> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public Document(DocumentDataObject dataObject)
            : base(DisconnectedSession.Current, new PrivateKeywordContainerDataProvider(dataObject))
        {
            // The base constructor has already received a provider holding the same data object,
            // so this field and the provider refer to one shared record.
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            _dataObject = dataObject;
        }

        #endregion

        #region Static constructors

        internal static Document FromID(long id)
        {
            // The lookup is made in the current data context; if no record has this ID, the lookup
            // result is null and an ArgumentException naming the ID is thrown, so callers never
            // get a Document over a null record.
            DocumentDataObject dataObject = OnBaseDataContext.Current.GetByID<DocumentDataObject>(id);
            if (dataObject == null)
                throw new ArgumentException(string.Format("Failed to locate Document with the specified ID '{0}'.", id));

            return new Document(dataObject);
        }

        #endregion

        #region IDocument properties

        /// <summary>
        /// Returns the name of the document (not including the extension).
        /// </summary>
        public string DecoratedName
        {
            get { return _dataObject.Name; }
        }

        /// <summary>
        /// Returns the stored name as is; no localization is applied, so this always matches
        /// DecoratedName and Name.
        /// </summary>
        public string NameLocalized
        {
            get { return _dataObject.Name; }
        }

        /// <summary>
        /// Returns the ID of the document's icon.
        /// </summary>
        public long IconID
        {
            // Each read looks up the document type again by its ID and takes the icon from it.
            get { return DocumentType.IconID; }
        }

        /// <summary>
        /// Returns the max revision ID for this document's revision.
        /// </summary>
        public long MaximumRevisionID
        {
            // Reads the same field as LatestRevisionID and CurrentRevisionID.
            get { return _dataObject.CurrentRevisionID; }
        }

        /// <summary>
        /// Returns a reference to this document's document type.
        /// </summary>
        public IDocumentType DocumentType
        {
            // Each call resolves a document type through its static FromID lookup with the stored
            // type ID.
            get { return Meldanix.Disconnected.Core.DocumentType.FromID(_dataObject.DocumentTypeID); }
        }

        /// <summary>
        /// Returns or sets the date associated with this document.
        /// </summary>
        /// <remarks>
        /// This setter should only be used before a document is created.
        /// </remarks>
        public DateTime DocumentDate
        {
            get { return _dataObject.DocumentDate; }
            set { _dataObject.DocumentDate = value; }
        }

        /// <summary>
        /// Returns the date and time this document was stored into OnBase.
        /// </summary>
        public DateTime DateStored
        {
            get { return _dataObject.DateStored; }
        }

        /// <summary>
        /// Returns the batch number this document was stored in.
        /// </summary>
        public long BatchID
        {
            get { return _dataObject.BatchID; }
        }

        /// <summary>
        /// Returns a reference to this document's default FileType.
        /// </summary>
        public IFileType FileType
        {
            // The first read builds the FileType from the item whose ID is the current rendition
            // ID, and later reads reuse it. A later change to CurrentRenditionID does not replace
            // the cached value on this instance.
            get
            {
                if (_fileType == null)
                    _fileType = new FileType(OnBaseDataContext.GetItemByID<FileTypeDataObject>(_dataObject.CurrentRenditionID));
                return _fileType;
            }
        }

        /// <summary>
        /// Gets or sets the ID of this document's current (latest) revision.
        /// </summary>
        /// <value>The latest revision ID.</value>
        public long LatestRevisionID
        {
            get { return _dataObject.CurrentRevisionID; }
            // Writes straight into the data object, so the new value is persisted only when the
            // data context is later submitted.
            set { _dataObject.CurrentRevisionID = value; }
        }

        /// <summary>
        /// Gets the latest allowed revision of the document.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IRevision IDocument.LatestAllowedRevision
        {
            // A new Revision over this document is created on every read, so callers should not
            // rely on reference equality between results.
            get { return new Revision(this); }
        }

        /// <summary>
        /// Gets the id of the user as maintained locally in the database, 0 if current user not same as the document creator
        /// </summary>
        public long UserID
        {
            get
            {
                // Compares the current user's login with the creator login using invariant culture
                // and ignoring case. For example, a current user "JSmith" and creator "jsmith"
                // give the current user's local ID; any other creator, including a null one, gives
                // 0.
                return OnBaseDataContext.Current.CurrentUser.Name.Equals(CreatedByUserName, StringComparison.InvariantCultureIgnoreCase)
                           ? OnBaseDataContext.Current.CurrentUser.LocalID
                           : 0;
            }
        }

        /// <summary>
        /// Returns a collection of documents referenced by this document.
        /// </summary>
        public IEnumerable<Document> CrossReferences
        {
            // Deferred projection: each enumeration creates fresh Document wrappers over the
            // referenced data objects, so use Comparer to match them by ID.
            get { return _dataObject.CrossReferences.Select(x=>new Document(x)); }
        }

        /// <summary>
        /// Exposes the data object's page collection itself rather than a copy; FirstPage and
        /// GetPage read through it.
        /// </summary>
        public IEnumerable<DocumentPageDataObject> Pages
        {
            get { return _dataObject.Pages; }
        }

        /// <summary>
        /// Gets  the rendition ID of this document.
        /// </summary>
        /// <value>The rendition ID.</value>
        public long CurrentRenditionID
        {
            get { return _dataObject.CurrentRenditionID; }
        }

        internal long CurrentRevisionID
        {
            get { return _dataObject.CurrentRevisionID; }
        }

        /// <summary>
        /// Gets the login of the user who created this document.
        /// </summary>
        /// <value>The created by user name.</value>
        public string CreatedByUserName
        {
            get { return _dataObject.CreatedByUserName; }
        }

        /// <summary>
        /// Gets the real name of the user who created this document.
        /// </summary>
        /// <value>The user real name that created this document.</value>
        public string CreatedByUserRealName
        {
            get { return _dataObject.CreatedByUserRealName; }
        }

        /// <summary>
        /// Gets the email address of the user who created this document.
        /// </summary>
        /// <value>The email address of the user, or <c>null</c> if there is no email address associated with the user.</value>
        public string CreatedByUserEmailAddress
        {
            get { return _dataObject.CreatedByUserEmailAddress; }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        public DocumentStatus Status
        {
            // The stored numeric status is cast to DocumentStatus without range checking, so an
            // unknown stored number yields an undefined enum value.
            get { return (DocumentStatus)_dataObject.Status; }
        }

        /// <summary>
        /// Setting this writes the data object's remote ID, which CreateReferenceRecord later
        /// copies into RemoteItemNum.
        /// </summary>
        public long RemoteID
        {
            get { return _dataObject.RemoteID; }
            set { _dataObject.RemoteID = value; }
        }

        /// <summary>
        /// Maps onto the data object's VersionNum field.
        /// </summary>
        public long SyncVersionNum
        {
            get { return _dataObject.VersionNum; }
            set { _dataObject.VersionNum = value; }
        }

        /// <summary>
        /// Gets the version ID to use for update during a document checkin.
        /// </summary>
        public long CurrentVersionID
        {
            get { return _dataObject.CurrentVersionID; }
            set { _dataObject.CurrentVersionID = value; }
        }

        /// <summary>
        /// Gets the notes that were just added for the current revision as a list of <see cref="NoteDataObject"/>.
        /// </summary>
        public IEnumerable<NoteDataObject> Notes
        {
            // Notes are fetched anew from NoteDataObject on every read; this property and the
            // IDocument.Notes wrapper both go through it.
            get { return NoteDataObject.GetNotes(this); }
        }

        public RemoteType RemoteType
        {
            get { return _dataObject.RemoteType; }
        }

        #endregion IDocument properties

        #region Member methods

        internal ReferenceRecord CreateReferenceRecord()
        {
            // Pairs the local ID with the remote ID and disconnected type, as stored on the data
            // object at the moment of the call.
            return new ReferenceRecord()
            {
                FieldAppID = 4,
                LocalItemNum = this.ID,
                RemoteItemNum = this._dataObject.RemoteID,
                Type = this._dataObject.DisconnectedType
            };
        }

        /// <summary>
        /// Entry point for merging incoming keyword records; the merge itself is done in
        /// UpdateKeywordRecordsCore.
        /// </summary>
        internal void UpdateKeywordRecords(KeywordRecordList keywordRecordList)
        {
            UpdateKeywordRecordsCore(keywordRecordList);
        }

        /// <summary>
        /// Merges incoming records into a working copy of the current ones, then applies that copy.
        /// Records present only in the current set stay unchanged, records present only in the
        /// incoming set are appended, and records present in both are merged keyword by keyword.
        /// </summary>
        private void UpdateKeywordRecordsCore(KeywordRecordList newKeywordRecordList)
        {
            // Works on a new list so the container's records are not modified before the final
            // apply.
            KeywordRecordList allKeywordRecords = new KeywordRecordList(KeywordRecords);
            // Both sides are keyed by KeyPair so incoming records can be matched to current
            // records of the same key.
            KeywordRecordMapping incomingRecordMapping = KeywordRecordMapping.CreateMapping(newKeywordRecordList);
            KeywordRecordMapping currentRecordMapping = KeywordRecordMapping.CreateMapping(allKeywordRecords);

            foreach (KeyValuePair<KeyPair, KeywordRecord> pair in incomingRecordMapping )
            {
                KeywordRecord allKeywordRecord;
                if (currentRecordMapping.TryGetItem(pair.Key, out allKeywordRecord))
                {
                    KeywordMapping newRecordKeywordMapping = KeywordMapping.CreateMapping(pair.Value.Keywords);
                    KeywordMapping allRecordKeywordMapping = KeywordMapping.CreateMapping(allKeywordRecord.Keywords); ;
                                                       
              
                    // For a stand-alone record type, every current keyword whose keyword type
                    // matches some incoming keyword's type is blanked first. Example: current
                    // values A=1, A=2, B=3 and incoming A=5 keyed like the current A=1 leave A=5,
                    // A blank, B=3.
                    if (pair.Value.KeywordRecordType.IsStandAlone())
                    {
                        foreach ( Keyword newKey in newRecordKeywordMapping.Select(x=>x.Value))
                        {
                            foreach (Keyword allKey in allRecordKeywordMapping.Select(x => x.Value))
                            {
                                if (newKey.KeywordType.ID == allKey.KeywordType.ID)
                                {
                                    // Blanking happens before the copy loop below, so only
                                    // keywords that match an incoming key get a value back.
                                    allKey.SetBlank();
                                }
                            }
                        }
                    }
                    foreach (KeyValuePair<KeyPair, Keyword> incomingAttributePair in newRecordKeywordMapping)
                    {
                        Keyword allAttribute;

                        // A key match overwrites the current keyword's value in place; otherwise
                        // the incoming keyword is added to the matched record.
                        if (allRecordKeywordMapping.TryGetItem(incomingAttributePair.Key, out allAttribute))
                        {
                            allAttribute.CopyValueFrom(incomingAttributePair.Value);
                        }
                        else
                        {
                            allKeywordRecord.AddKeyword(incomingAttributePair.Value);
                        }
                    }
                }
                else
                {
                    // The whole incoming record is added when no current record has its key.
                    allKeywordRecords.Add(pair.Value);
                }
            }

            // The merged list replaces the container's records through the base class apply.
            ApplyKeywordRecords(allKeywordRecords);
        }

        #endregion

        #region Private types

        /// <summary>
        /// Gives the keyword package what it needs about this document: the keyword types of its
        /// document type, the session, ID and date. It also returns a new disconnected keyword
        /// data-access object on each request.
        /// </summary>
        private class DocumentKeywordPackageCallback : IKeywordPackageCallback
        {
            private readonly Document _document;
            internal DocumentKeywordPackageCallback(Document document)
            {
                _document = document;
            }

            public KeywordTypeList KeywordTypes
            {
                get { return (KeywordTypeList)_document.KeywordTypeContainer.KeywordTypes; }
            }

            public KeywordRecordTypeList KeywordRecordTypes
            {
                get { return (KeywordRecordTypeList)_document.KeywordTypeContainer.KeywordRecordTypes; }
            }

            public IKeywordTypeContainer KeywordTypeContainer
            {
                get{ return _document.KeywordTypeContainer; }
            }

            public string ContainerName
            {
                get { return "Document"; }
            }

            public ISession Session
            {
                get { return DisconnectedSession.Current; }
            }

            public long ID
            {
                get { return _document.ID; }
            }

            public DateTime ModifiedDate
            {
                // The document date also serves as the keyword modification date here and in the
                // provider.
                get { return _document.DocumentDate; }
            }

            public KeyQueryType QueryType
            {
                // The package always queries keywords with the Firm query type.
                get { return KeyQueryType.Firm; }
            }

            /// <summary>
            /// Intentionally empty, matching LogHistory returning false: keyword history is not
            /// recorded here.
            /// </summary>
            public void LogKeywordHistory(KeywordHistory history)
            {
            }

            public bool LogHistory
            {
                get { return false; }
            }

            public bool CanLoadTypes
            {
                get { return true; }
            }

            public bool IsNew
            {
                // A document whose local ID is still 0 is treated as new by the keyword package.
                get { return _document.ID == 0; }
            }

            public IKeywordDataAccess NewKeywordDataAccess()
            {
                return new Meldanix.Disconnected.Core.Data.KeywordDataAccessDisconnected();
            }
        }

        /// <summary>
        /// Handed to the base constructor, which runs before Document assigns its own field, so the
        /// provider keeps its own reference to the data object.
        /// </summary>
        private sealed class PrivateKeywordContainerDataProvider : IKeywordContainerDataProvider
        {
            private readonly DocumentDataObject _dataObject;

            public PrivateKeywordContainerDataProvider(DocumentDataObject dataObject)
            {
                _dataObject = dataObject;
            }

            public long ID
            {
                // Uses the local ID, the same value Document.ID returns.
                get { return _dataObject.LocalID; }
            }

            public string Name
            {
                get { return _dataObject.Name; }
            }

            public IKeywordTypeContainer KeywordTypeContainer
            {
                // Resolves the document type again on each read, like
                // Document.KeywordTypeContainer.
                get { return Meldanix.Disconnected.Core.DocumentType.FromID(_dataObject.DocumentTypeID); }
            }

            public DateTime KeywordModifiedDate
            {
                get { return _dataObject.DocumentDate; }
            }

            /// <summary>
            /// Auto-property with its own storage; it is not linked to the Document's explicit
            /// LogKeywordChanges field.
            /// </summary>
            public bool LogKeywordChanges
            {
                get;
                set;
            }

            #region IKeywordContainerDataProvider Members
            /// <summary>
            /// The new Document wraps the same data object, so the callback reads the same name, ID
            /// and dates as this instance.
            /// </summary>
            public IKeywordPackageCallback CreateNewCallbackInstance()
            {
                // Note: we use a different Document object for the keyword container
                return new DocumentKeywordPackageCallback(new Document(_dataObject));
            }

            #endregion
        }

        #endregion

        #region Comparer

        /// <summary>
        /// The <see cref="System.Collections.Generic.IEqualityComparer{T}"/> instance representing this type.
        /// </summary>
        /// <value>The comparer.</value>
        public static IEqualityComparer<Document> Comparer
        {
            // Shared single instance; equality is by local ID only.
            get { return _comparer; }
        }
        private class DocumentComparer : IEqualityComparer<Document>
        {
            #region IEqualityComparer<Document> Members

            /// <summary>
            /// Matching IDs mean equal, so two unsaved documents, both with ID 0, compare equal.
            /// </summary>
            public bool Equals(Document x, Document y)
            {
                return x.ID == y.ID;
            }

            public int GetHashCode(Document document)
            {
                return document.ID.GetHashCode();
            }

            #endregion
        }

        private static readonly DocumentComparer _comparer = new DocumentComparer();

        /// <summary>
        /// Gets the first page record of this document, if one exists.
        /// </summary>
        internal DocumentPageDataObject FirstPage
        {
            // Returns null when the document has no pages.
            get { return this.Pages.FirstOrDefault(); }
        }

        public string DisplayType
        {
            get { return _dataObject.DisplayType; }
        }

        #endregion Comparer

        /// <summary>
        /// Treats pageId as a zero-based position in Pages: 0 gives the first page, and a position
        /// past the end gives null. Convert.ToInt32 throws OverflowException when pageId lies
        /// outside the int range.
        /// </summary>
        public DocumentPageDataObject GetPage(long pageId)
        {
            return Pages.Skip(Convert.ToInt32(pageId)).FirstOrDefault();
        }

        public string RenditionComment
        {
            // Always empty, as is AutoDisplayKeywords below.
            get { return string.Empty; }
        }

        public long DocumentTypeRevisionID
        {
            get { return 1; }
        }

        /// <summary>
        /// Exposes the wrapped record itself, so changes made through it bypass this class but are
        /// seen by every wrapper over it.
        /// </summary>
        public DocumentDataObject DataObject
        {
            get { return _dataObject; }
        }

        #region IAutoNameable Members

        /// <summary>
        /// Generates a new name for the document based on the document type's
        /// default autoname string.
        /// </summary>
        internal void AutoName()
        {
            // Real-time symbols are not interpreted on the client.
            string autoname = AutoNameUtility.Generate(this);
            // A null result from the generator leaves the current name untouched.
            if (autoname != null)
            {
                _dataObject.Name = autoname;
            }
        }

        /// <summary>
        /// Assigns a new name to this instance.
        /// </summary>
        /// <param name="name">The new name.</param>
        internal void SetName(string name)
        {
            _dataObject.Name = name;
        }

        /// <summary>
        /// Maps the regex's "token" group to a value. Both D1 and I1 format DateStored, in
        /// ShortDateAndTime and MonthYear formats, while D2 formats DocumentDate. "%" gives a
        /// literal percent sign, and any other token returns null.
        /// </summary>
        string IAutoNameable.GetAutoNameSymbolMember(AutoNameUtility.AutoNameSymbolExpansionOptions options)
        {
            switch (options.Match.Groups["token"].Value)
            {
                case "#": return ID.ToString();
                case "BN": return BatchID.ToString();
                case "C": return CreatedByUserName;
                case "D1": return Meldanix.Common.DateTimeFormatUtility.ToString(CultureInfo.CurrentUICulture, DateStored, DateTimeFormat.ShortDateAndTime);
                case "I1": return Meldanix.Common.DateTimeFormatUtility.ToString(CultureInfo.CurrentUICulture, DateStored, DateTimeFormat.MonthYear);
                case "D2": return Meldanix.Common.DateTimeFormatUtility.ToString(CultureInfo.CurrentUICulture, DocumentDate, DateTimeFormat.ShortDateAndTime);
                // Keyword tokens are expanded from the current keyword records through the shared
                // utility.
                case "%K": return AutoNameUtility.ExpandStandardKeyword(options.Match, KeywordRecords.Keywords, DisconnectedSession.Current);
                case "N": return DocumentType.Name;
                case "R":
                    {
                        UserInfoDataObject user = OnBaseDataContext.Current.CurrentUser;
                        // Falls back to the login name when the current user's real name is null
                        // or empty.
                        return string.IsNullOrEmpty(user.RealName) ? user.Name : user.RealName;
                    }
                case "U": return OnBaseDataContext.Current.CurrentUser.Name;
                case "%": return "%";
                default: return null;
            }
        }

        string IAutoNameable.AutoNameString
        {
            get { return DocumentType.AutoNameString; }
        }

        string IAutoNameable.AutoNameStringLocalized
        {
            // Returns the same auto-name string as AutoNameString; no localized variant is read.
            get { return DocumentType.AutoNameString; }
        }

        Regex IAutoNameable.AutoNameRegex
        {
            get { return AutoNameUtility.RegEx.DocumentAutoName; }
        }
        #endregion

        /// <summary>
        /// Saves the keyword changes of this document and submits them to the local database.
        /// </summary>
        /// <param name="refreshKeywords">Whether the keyword package is reloaded afterwards.</param>
        public void StoreKeywords(bool refreshKeywords)
        {
            // Validation uses every storage validation option before the keyword changes are
            // saved.
            KeywordValidationProperties validationProperties = new KeywordValidationProperties();
            validationProperties.KeywordStorageValidationOptions = KeywordStorageValidationOptions.All;
            SaveKeywordPackageChanges(validationProperties);
            // Runs after SaveKeywordPackageChanges so that the submit writes what the save
            // produced to the current data context.
            OnBaseDataContext.Current.SubmitChanges();
            // When false, the loaded keyword package is kept as is after the submit.
            if (refreshKeywords)
            {
                InvalidatePackage();
            }
        }

        #region IDocument Members

        public IEnumerable<IKeyword> AutoDisplayKeywords
        {
            // An empty sequence is returned on every read.
            get { return Enumerable.Empty<IKeyword>(); }
        }

        /// <summary>
        /// The local ID of the document, as its keyword container reports it; 0 for a new document.
        /// </summary>
        public long ID
        {
            get { return _dataObject.LocalID; }
        }

        public string Name
        {
            get { return _dataObject.Name; }
        }

        public IKeywordTypeContainer KeywordTypeContainer
        {
            // Same lookup as the provider's KeywordTypeContainer, so both give a document type for
            // the same stored type ID.
            get { return Meldanix.Disconnected.Core.DocumentType.FromID(_dataObject.DocumentTypeID); }
        }

        bool IDocument.IsDeleted
        {
            // Derived from the status; no separate deleted flag is kept.
            get { return Status == DocumentStatus.Deleted; }
        }

        bool IDocument.IsCoreDocument
        {
            get { throw new NotSupportedException(); }
        }

        long IDocument.HighestVersion
        {
            get { throw new NotSupportedException(); }
        }

        ICoreObjectList<INote> IDocument.Notes
        {
            // Each note record is wrapped in a Note and collected into a new list on every read.
            get { return new CoreObjectList<INote>(Notes.Select(note => (INote)new Note(note))); }
        }

        IFileType IDocument.DefaultFileType
        {
            get { return FileType; }
        }

        IRendition IDocument.DefaultRenditionOfLatestRevision
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The offline core holds only the current revision of a document.
        /// </summary>
        IRevision IDocument.LatestRevision
        {
            get { return new Revision(this); }
        }

        ICoreObjectList<IRevision> IDocument.Revisions
        {
            // The list always holds exactly one revision, built from this document.
            get { return new CoreObjectList<IRevision> { new Revision(this) }; }
        }

        IEnumerable<IDocumentDisplayItem> IDocument.DisplayItems
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Storage with properties, deletion, locking, retention checks and note editing are not
        /// available here; each of these members throws NotSupportedException.
        /// </summary>
        bool IDocument.StoreKeywords(IDocumentStorageKeywordProperties properties)
        {
            throw new NotSupportedException();
        }

        void IDocument.Delete()
        {
            throw new NotSupportedException();
        }

        bool IDocument.IsLocked(LockTypes lockType, DocLockLockTypes doclockTypes)
        {
            throw new NotSupportedException();
        }

        void IDocument.Lock(LockTypes lockTypes)
        {
            throw new NotSupportedException();
        }

        bool IDocument.TryLock(LockTypes lockTypes, out IDocumentLockStatus documentLockStatus)
        {
            throw new NotSupportedException();
        }

        void IDocument.Unlock(LockTypes lockTypes)
        {
            throw new NotSupportedException();
        }

        bool IDocument.TryUnlock(LockTypes lockTypes)
        {
            throw new NotSupportedException();
        }

        bool IDocument.HasRetentionExpired()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Drops the loaded keyword package, so the keywords are read again on next use.
        /// </summary>
        void IDocument.RefreshKeywords()
        {
            // The same call StoreKeywords makes when asked to refresh.
            InvalidatePackage();
        }

        IDocument IDocument.RemoveNote(INote note)
        {
            throw new NotSupportedException();
        }

        IDocument IDocument.AddNote(INote note)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region IKeywordContainer Members

        /// <summary>
        /// Backing field for the explicit LogKeywordChanges property; it defaults to false.
        /// </summary>
        private bool _logKeywordChanges;

        ICoreObjectList<Meldanix.Keywords.IKeywordRecord> IKeywordContainer.KeywordRecords
        {
            get { return KeywordRecords; }
        }

        DateTime IKeywordContainer.KeywordModifiedDate
        {
            get { return _dataObject.DocumentDate; }
        }

        bool IKeywordContainer.LogKeywordChanges
        {
            get { return _logKeywordChanges; }
            set { _logKeywordChanges = value; }
        }

        void IKeywordContainer.AddKeyword(IKeyword keyword)
        {
            // The Guard check rejects null first; ThrowException then makes any other add failure
            // raise instead of returning false.
            Guard.VerifyArgumentNotNull(keyword, "keyword");
            TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.ThrowException);
        }

        bool IKeywordContainer.TryAddKeyword(IKeyword keyword)
        {
            Guard.VerifyArgumentNotNull(keyword, "keyword");
            // FailureOptions.None lets a failed add be reported through the return value.
            return TryAddKeyword(keyword, KeywordCopyOptions.Default, FailureOptions.None);
        }

        void IKeywordContainer.ApplyKeywordRecords(IEnumerable<Meldanix.Keywords.IKeywordRecord> keywordRecords)
        {
            ApplyKeywordRecords(keywordRecords, KeywordCopyOptions.Default);
        }

        void IKeywordContainer.AddKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord)
        {
            TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.ThrowException);
        }

        void IKeywordContainer.AddKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord, KeywordCopyOptions options)
        {
            TryAddKeywordRecord(keywordRecord, options, FailureOptions.ThrowException);
        }

        bool IKeywordContainer.TryAddKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord)
        {
            return TryAddKeywordRecord(keywordRecord, KeywordCopyOptions.Default, FailureOptions.ThrowException);
        }

        bool IKeywordContainer.TryAddKeyword(IKeyword keyword, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            return TryAddKeyword(keyword, options, failureOptions);
        }

        bool IKeywordContainer.TryAddKeywordRecord(Meldanix.Keywords.IKeywordRecord keywordRecord, KeywordCopyOptions options, FailureOptions failureOptions)
        {
            return TryAddKeywordRecord(keywordRecord, options, failureOptions);
        }

        bool IKeywordContainer.TryGetKeywords(IKeywordType keywordType, out IEnumerable<IKeyword> keywordList)
        {
            // Uses FailureOptions.None, the default for the short overload.
            return ((IKeywordContainer)this).TryGetKeywords(keywordType, FailureOptions.None, out keywordList);
        }

        bool IKeywordContainer.TryGetKeywords(IKeywordType keywordType, FailureOptions options, out IEnumerable<IKeyword> keywordList)
        {
            IEnumerable<Keyword> keywords;
            bool found = TryGetKeywords(keywordType, options, out keywords);
            // On failure the out list is set to null rather than to an empty sequence.
            keywordList = found ? keywords : null;
            return found;
        }

        bool IKeywordContainer.TryGetKeywordRecord(IKeywordRecordType keywordRecordType, long instanceID, out Meldanix.Keywords.IKeywordRecord keywordRecord)
        {
            KeywordRecord record;
            bool found = TryGetKeywordRecord(keywordRecordType, instanceID, out record);
            keywordRecord = record;
            return found;
        }

        bool IKeywordContainer.TryGetFirstKeyword(IKeywordType keywordType, out IKeyword keyword)
        {
            Keyword first;
            // Only the first non-blank keyword of the given type counts; blank keywords of that
            // type alone give false.
            bool found = TryGetFirstNonBlankKeyword(GetKeywordsOfType(new[] { keywordType }), out first);
            keyword = first;
            return found;
        }

        ICoreObjectList<Meldanix.Keywords.IKeywordRecord> IKeywordContainer.GetKeywordRecordsOfType(IKeywordRecordType keywordRecordType)
        {
            return GetKeywordRecordsOfType(keywordRecordType);
        }

        IEnumerable<IKeyword> IKeywordContainer.GetKeywordsOfType(IEnumerable<IKeywordType> requestedKeywordTypes)
        {
            return GetKeywordsOfType(requestedKeywordTypes);
        }

        IEnumerable<IKeyword> IKeywordContainer.GetKeywordsOfType(IKeywordType requestedKeywordType)
        {
            // The single type is wrapped in a one-element array so the multi-type lookup can be
            // reused.
            Guard.VerifyArgumentNotNull(requestedKeywordType, "KeywordType");
            return GetKeywordsOfType(new[] { requestedKeywordType });
        }

        #endregion
    }
}
