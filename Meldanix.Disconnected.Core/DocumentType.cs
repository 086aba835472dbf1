using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;
using Directory = System.IO.Directory;
using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

namespace Meldanix.Disconnected.Core
{
    /// <summary>
    /// A simple wrapper for an OnBase Document Type.
    /// </summary>
    public sealed class DocumentType : IDocumentType
    {
        /// <summary>
        /// The same data object is handed to every DocumentTypeOptions built by Options, so option
        /// reads always see its current RevisionFlags.
        /// </summary>
        private readonly DocumentTypeDataObject _dataObject;
        /// <summary>
        /// Volatile so that a thread which finds the field non-null outside the lock also sees the
        /// fully built list. Each list is loaded at most once per instance and kept for its
        /// lifetime.
        /// </summary>
        private volatile KeywordRecordTypeList _keywordRecordTypes;
        private volatile KeywordTypeList _keywordTypes;
        /// <summary>
        /// One lock guards both lazy lists, so loading keyword types and loading keyword record
        /// types never run at the same time on one instance.
        /// </summary>
        private readonly object _syncObject = new object();

        internal DocumentType(DocumentTypeDataObject dataObject)
        {
            _dataObject = dataObject;
        }

        /// <summary>
        /// The ID of this Document Type.
        /// </summary>
        public long ID => _dataObject.LocalID;

        /// <summary>
        /// The name of this Document Type.
        /// </summary>
        public string Name => _dataObject.Name;

        /// <summary>
        /// The localized name of this Document Type.
        /// </summary>
        public string NameLocalized => Name;

        /// <summary>
        /// The keyword types assigned to this DocumentType.
        /// </summary>
        public ICoreObjectList<IKeywordType> KeywordTypes
        {
            // Double-checked loading. The outer test skips the lock once the list exists. The
            // inner test stops two threads that both saw null from each loading the list.
            get
            {
                if (_keywordTypes == null)
                {
                    lock (_syncObject)
                    {
                        if (_keywordTypes == null)
                        {
                            // The data source comes from the session current at first access. The
                            // cached list is not reloaded if the current session changes later.
                            _keywordTypes = KeywordType.GetKeywordTypes(
                                DisconnectedSession.Current.DataSourceName,
                                this);
                        }
                    }
                }
                return _keywordTypes;
            }
        }

        /// <summary>
        /// The auto-display keywords types.
        /// </summary>
        public ICoreObjectList<IKeywordType> AutoDisplayKeywordTypes =>
            new KeywordTypeList(KeywordTypes.Cast<KeywordType>().Where(kt => kt.AutoDisplay));

        /// <summary>
        /// The keyword record types associated with this DocumentType.
        /// </summary>
        public ICoreObjectList<IKeywordRecordType> KeywordRecordTypes
        {
            // Lazy loading with the same double-checked pattern and lock as KeywordTypes.
            get
            {
                if (_keywordRecordTypes == null)
                {
                    lock (_syncObject)
                    {
                        if (_keywordRecordTypes == null)
                        {
                            _keywordRecordTypes = KeywordRecordType.GetKeywordRecordTypes(
                                DisconnectedSession.Current.DataSourceName,
                                this);
                        }
                    }
                }
                return _keywordRecordTypes;
            }
        }

        /// <summary>
        /// The keyword query type of this DocumentType.
        /// </summary>
        public KeyQueryType KeywordQueryType => KeyQueryType.DocumentType;

        /// <summary>
        /// The read only keyword types.
        /// </summary>
        public ICoreObjectList<IKeywordType> ReadOnlyKeywordTypes =>
            new KeywordTypeList(KeywordTypes.Cast<KeywordType>().Where(kt => kt.IsReadOnly(this)));

        /// <summary>
        /// The hidden keyword types.
        /// </summary>
        public ICoreObjectList<IKeywordType> HiddenKeywordTypes =>
            new KeywordTypeList(KeywordTypes.Cast<KeywordType>().Where(kt => kt.IsHidden(this)));

        /// <summary>
        /// The security masked keyword types.
        /// </summary>
        public ICoreObjectList<IKeywordType> SecurityMaskedKeywordTypes =>
            new KeywordTypeList(KeywordTypes.Cast<KeywordType>().Where(kt => kt.IsSecurityMasked));

        /// <summary>
        /// Gets any hidden Keyword Types for a given session (based on privileges).
        /// </summary>
        /// <param name="session">The session to use to determine privileges.</param>
        /// <returns>A list of hidden Keyword Types.</returns>
        public ICoreObjectList<IKeywordType> GetHiddenKeywordTypes(ISession session)
        {
            var returnValues = new KeywordTypeList();
            // HiddenKeywordTypes builds a new filtered list on every access: once here, and again
            // inside IsKeywordTypeHiddenForSession for each element.
            foreach (KeywordType kt in HiddenKeywordTypes)
            {
                // The privilege check does not depend on the keyword type. The result is therefore
                // either every hidden type or an empty list.
                if (IsKeywordTypeHiddenForSession(session, kt))
                    returnValues.Add(kt);
            }
            return returnValues;
        }

        /// <summary>
        /// Gets any read-only Keyword Types for a given session (based on privileges).
        /// </summary>
        /// <param name="session">The session to use to determine privileges.</param>
        /// <returns>A list of read-only Keyword Types.</returns>
        public ICoreObjectList<IKeywordType> GetReadOnlyKeywordTypes(ISession session)
        {
            var returnValues = new KeywordTypeList();
            foreach (KeywordType kt in ReadOnlyKeywordTypes)
            {
                // Either every read-only type or none, depending on the session's
                // restricted-keyword privilege for this document type.
                if (IsKeywordTypeReadOnlyForSession(session, kt))
                    returnValues.Add(kt);
            }
            return returnValues;
        }

        /// <summary>
        /// Gets any security masked Keyword Types for a given session (based on privileges).
        /// </summary>
        /// <param name="session">The session to use to determine privileges.</param>
        /// <returns>A list of security masked Keyword Types.</returns>
        public ICoreObjectList<IKeywordType> GetSecurityMaskedKeywordTypes(ISession session)
        {
            var returnValues = new KeywordTypeList();
            foreach (KeywordType kt in SecurityMaskedKeywordTypes)
            {
                // Either every masked type or none, depending on the session's encrypted-keyword
                // privilege.
                if (IsKeywordTypeSecurityMaskedForSession(session, kt))
                    returnValues.Add(kt);
            }
            return returnValues;
        }

        /// <summary>
        /// Determines whether a given Keyword Type is hidden for the given session.
        /// </summary>
        /// <param name="session">The session to use (used for determining privileges).</param>
        /// <param name="keywordType">The keyword type to check.</param>
        /// <returns>True if the keyword type is hidden for the given session; false otherwise.</returns>
        public bool IsKeywordTypeHiddenForSession(ISession session, IKeywordType keywordType)
        {
            // Session must not be null. A keyword type outside the hidden set gives false without
            // consulting privileges.
            Guard.VerifyArgumentNotNull(session, "Session");

            var returnValue = false;
            if (HiddenKeywordTypes.Contains(keywordType))
            {
                // Hidden and read-only share one privilege, restricted-keyword access for this
                // document type. A session holding it sees neither restriction.
                returnValue = !session.PrivilegeProvider.CanAccessRestrictedKeywords(this);
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether a given Keyword Type is read-only for the given session.
        /// </summary>
        /// <param name="session">The session to use (used for determining privileges).</param>
        /// <param name="keywordType">The keyword type to check.</param>
        /// <returns>True if the keyword type is read-only for the given session; false otherwise.</returns>
        public bool IsKeywordTypeReadOnlyForSession(ISession session, IKeywordType keywordType)
        {
            Guard.VerifyArgumentNotNull(session, "Session");

            var returnValue = false;
            if (ReadOnlyKeywordTypes.Contains(keywordType))
            {
                // Same privilege as the hidden check, so read-only and hidden keyword types are
                // lifted together.
                returnValue = !session.PrivilegeProvider.CanAccessRestrictedKeywords(this);
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether a given Keyword Type is security masked for the given session.
        /// </summary>
        /// <param name="session">The session to use (used for determining privileges).</param>
        /// <param name="keywordType">The keyword type to check.</param>
        /// <returns>True if the keyword type is security masked for the given session; false otherwise.</returns>
        public bool IsKeywordTypeSecurityMaskedForSession(ISession session, IKeywordType keywordType)
        {
            Guard.VerifyArgumentNotNull(session, "Session");

            var returnValue = false;
            if (SecurityMaskedKeywordTypes.Contains(keywordType))
            {
                // Masking uses the encrypted-keyword privilege, which takes no document type. The
                // answer is the same for every document type.
                returnValue = !session.PrivilegeProvider.CanAccessEncryptedKeywords();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the keyword record type for a given keyword type.
        /// </summary>
        /// <param name="keywordType">The keyword type to search for.</param>
        /// <param name="keywordGroupType">The keyword group type found (if any).</param>
        /// <returns>True if a keyword group type was found; false otherwise.</returns>
        public bool GetKeywordRecordTypeForKeywordType(IKeywordType keywordType, out IKeywordRecordType keywordGroupType)
        {
            // Searches the lazily loaded KeywordRecordTypes. Returns false when no record type
            // holds the keyword type.
            return KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                KeywordRecordTypes, keywordType, out keywordGroupType);
        }

        /// <summary>
        /// The icon ID of this DocumentType.
        /// </summary>
        public long IconID => _dataObject.IconID;

        /// <summary>
        /// The auto name string for this DocumentType.  This will return null when there is no auto name string set.
        /// </summary>
        public string AutoNameString => _dataObject.AutoNameString;

        /// <summary>
        /// The autofill keyset ID.
        /// </summary>
        public long AutofillKeysetID => _dataObject.AutofillKeysetID;

        /// <summary>
        /// The document type group ID.
        /// </summary>
        public long DocumentTypeGroupID => _dataObject.GroupID;

        /// <summary>
        /// Whether to auto-expand MIKGs upon opening.
        /// </summary>
        public bool AutoExpandMIKG => _dataObject.AutoExpandMIKG;

        /// <summary>
        /// The keyset ID for this DocumentType.
        /// </summary>
        public long KeysetID => _dataObject.AutofillKeysetID;

        /// <summary>
        /// Gets the raw revision flags as a bit field.  This should not be necessary.
        /// </summary>
        public long RawRevisionFlags => _dataObject.RevisionFlags;

        /// <summary>
        /// The file type object.
        /// </summary>
        public FileTypeDataObject FileType
        {
            get
            {
                // Runs the join on every access, and FileTypeID runs it again. First throws
                // InvalidOperationException when no relation row exists for this ID.
                return (from ftkt in OnBaseDataContext.GetCollection<DocumentTypeFileType>()
                        where ftkt.DocumentTypeID == ID
                        from ft in OnBaseDataContext.GetCollection<FileTypeDataObject>()
                        where ft.LocalID == ftkt.FileTypeID
                        select ft).First();
            }
        }

        /// <summary>
        /// The file type ID.
        /// </summary>
        public long FileTypeID => FileType.LocalID;

        /// <summary>
        /// Whether this DocumentType is revisable.
        /// </summary>
        public bool IsRevisable => _dataObject.IsRevisable;

        /// <summary>
        /// Whether this Document Type is renditionable.
        /// </summary>
        public bool IsRenditionable => _dataObject.IsRenditionable;

        /// <summary>
        /// Whether all multi-instance keyword group keywords are required for all instances.
        /// </summary>
        public bool RequireAllMultiInstanceKeywordGroupKeywords
            => _dataObject.RequireAllMultiInstanceKeywordGroupKeywords;

        /// <summary>
        /// The Document Type options object; will contain all of the RevisionFlags.
        /// </summary>
        public IDocumentTypeOptions Options => new DocumentTypeOptions(_dataObject);

        /// <summary>
        /// Gets the UI flags.
        /// </summary>
        public long UIFlags => _dataObject.UIFlags;

        /// <summary>
        /// These are the ordered ImageMasks that this Document Type uses.
        /// </summary>
        public ICoreObjectList<IImageMask> ImageMasks => throw new NotImplementedException();

        /// <summary>
        /// The diskgroup ID of the associated <see cref="DiskgroupInfo"/>. (Note: This is just the integer
        /// for the diskgroup. Use <see cref="DiskgroupInfo"/> to get performance attributes, paths, location,
        /// capacity, size, etc.)
        /// </summary>
        public long DiskgroupID => throw new NotImplementedException();

        /// <summary>
        /// Gets the name of the file type's keyword that should display for the retrieved document.
        /// </summary>
        /// <value>The name of the OnBase Unity Client's document date.</value>
        /// <returns>The name of the document type's keyword that should display as the retrieved document's
        /// OnBase Unity Client document date name. If a keyword will not display for the retrieved document, and the
        /// document will display "Current Date" or "Unknown Date," this will return null.</returns>
        public string DocumentDateDisplayName => throw new NotImplementedException();

        /// <summary>
        /// Creates a new document from the current DocumentType.
        /// </summary>
        /// <returns>DocumentDataObject</returns>
        internal DocumentDataObject CreateNewDocument(FileTypeDataObject fileType, IEnumerable<DocumentPageDataObject> pages, KeywordRecordList keywordRecordList)
        {
            // Created-by fields start empty and take only non-null user values. They are never
            // null, even with no current user.
            var userName = string.Empty;
            var userEmail = string.Empty;
            var userRealName = string.Empty;
            if (OnBaseDataContext.Current.CurrentUser != null)
            {
                if (OnBaseDataContext.Current.CurrentUser.Name != null)
                {
                    userName = OnBaseDataContext.Current.CurrentUser.Name;
                }
                if (OnBaseDataContext.Current.CurrentUser.EmailAddress != null)
                {
                    userEmail = OnBaseDataContext.Current.CurrentUser.EmailAddress;
                }
                if (OnBaseDataContext.Current.CurrentUser.RealName != null)
                {
                    userRealName = OnBaseDataContext.Current.CurrentUser.RealName;
                }
            }

            // DocumentDate and DateStored read the local clock separately, so they can differ by a
            // few ticks. A new document starts at revision 0.
            var documentDataObject = new DocumentDataObject
            {
                DocumentDate = DateTime.Now,
                DateStored = DateTime.Now,
                DocumentTypeID = ID,
                DisplayType = fileType.DisplayTypeStringForUnityDisplay,
                CurrentRenditionID = fileType.LocalID,
                CurrentRevisionID = 0,
                CreatedByUserName = userName,
                CreatedByUserEmailAddress = userEmail,
                CreatedByUserRealName = userRealName
            };
            // This first submit comes before the pages because each page takes the document's
            // LocalID, read only after it.
            OnBaseDataContext.Current.Persist(documentDataObject, RecordStatus.Unchanged);
            OnBaseDataContext.Current.SubmitChanges();

            // Pages are enumerated once. An empty sequence leaves the document without pages.
            foreach (var page in pages)
            {
                page.DocumentID = documentDataObject.LocalID;
                OnBaseDataContext.Current.Persist(page, RecordStatus.New);
            }

            // Keywords are applied before name generation so the auto name string can draw on
            // their values.
            documentDataObject.ApplyKeywordRecords(keywordRecordList);

            var generatedName = AutoNameUtility.Generate(new Document(documentDataObject),
                default(AutoNameUtility.RealTimeSymbolOption), false, true, false);
            // A null result from the generator leaves Name as it was.
            if (generatedName != null)
            {
                documentDataObject.Name = generatedName;
            }

            // The second submit stores the pages, keywords and generated name together with the
            // document.
            OnBaseDataContext.Current.Persist(documentDataObject, RecordStatus.New);
            OnBaseDataContext.Current.SubmitChanges();

            return documentDataObject;
        }

        /// <summary>
        /// Gets a document type by its ID.
        /// </summary>
        /// <param name="documentTypeID">The document type ID.</param>
        /// <returns>The DocumentType for the specified ID.</returns>
        public static DocumentType FromID(long documentTypeID)
        {
            // Never returns null. An unknown ID throws ArgumentException with the ID in the
            // message.
            var documentTypeDataObject = OnBaseDataContext.GetItemByID<DocumentTypeDataObject>(documentTypeID);
            if (documentTypeDataObject == null)
            {
                throw new ArgumentException(
                    string.Format("Failed to locate DocumentType with the specified ID '{0}'.", documentTypeID));
            }
            return new DocumentType(documentTypeDataObject);
        }

        /// <summary>
        /// Whether to apply ImageMasks to this DocumentType.
        /// </summary>
        /// <param name="session">The ISession to verify Imagemask privileges.</param>
        /// <returns>Whether to apply ImageMasks to this DocumentType.</returns>
        public bool DoIApplyImageMasks(ISession session)
        {
            throw new NotImplementedException();
        }
    }
}
