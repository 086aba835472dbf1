namespace Meldanix.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a named type of a document in Meldanix EDM.
    /// </summary>
    public sealed class DocumentType : UnityObject, IIndexed, IIndexedByID, IIndexedByName, IKeywordTypeContainer
    {
        /// <summary>
        /// Caches default values per keyword type ID for this document type, so each is fetched
        /// from the server at most once for this object.
        /// </summary>
        private readonly Dictionary<long, string> _ktIDToDefaultValue = new Dictionary<long, string>();

        private Icon _icon;

        private string _translatedName;

        /// <summary>
        /// Gets the autofill keyword set. If the document type has no autofill keyword set, this value will be null.
        /// </summary>
        public Keyset AutoFillKeyset => Application.Core.AutoFillKeywordSets.Find(AutoFillKeysetID);

        /// <summary>
        /// Gets the default file type.
        /// </summary>
        public FileType DefaultFileType => Application.Core.FileTypes.Find(DefaultFileTypeID);

        /// <summary>
        /// Gets the document types's document date display name.
        /// </summary>
        public string DocumentDateDisplayName { get; internal set; }

        /// <summary>
        /// Gets the document types's document type group.
        /// </summary>
        public DocumentTypeGroup DocumentTypeGroup => Application.Core.GlobalDocumentTypeGroups.Find(DocumentTypeGroupID);

        /// <summary>
        /// Gets the document types's Icon.
        /// </summary>
        public Icon Icon
        {
            get
            {
                // Built on first read from IconID and IconBitmapID and then reused; setting it
                // replaces the cached icon.
                return _icon ?? (_icon = new Icon(Application, IconID, IconBitmapID));
            }

            internal set
            {
                _icon = value;
            }
        }

        /// <summary>
        /// Gets the redacted document type.
        /// </summary>
        public DocumentType RedactedDocumentType => Application.Core.GlobalDocumentTypes.Find(RedactedDocumentTypeID);

        /// <summary>
        /// Gets a value indicating whether renditions can be created
        /// on documents of this type.
        /// </summary>
        public bool Renditionable { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether document of this type can be revised.
        /// </summary>
        public bool Revisable { get; internal set; }

        /// <summary>
        /// Gets the document type's translated name.
        /// </summary>
        public string TranslatedName
        {
            get
            {
                // Falls back to Name when no translation has been set, so it is null only when
                // Name is null.
                return _translatedName ?? Name;
            }

            internal set
            {
                _translatedName = value;
            }
        }

        /// <summary>
        /// Gets the document type's DocumentTypeID.
        /// </summary>
        public long ID
        {
            get; internal set;
        }

        /// <summary>
        /// Gets the document type's name.
        /// </summary>
        public string Name
        {
            get; internal set;
        }

        /// <summary>
        /// Gets list of hidden keyword types.
        /// </summary>
        public KeywordTypeList HiddenKeywordTypes { get; internal set; } = new KeywordTypeList();

        /// <summary>
        /// These IDs are resolved through the application's lists on each read of the matching
        /// public property.
        /// </summary>
        internal long AutoFillKeysetID { get; set; }

        internal long DefaultFileTypeID { get; set; }

        internal long DocumentTypeGroupID { get; set; }

        internal long IconBitmapID { get; set; }

        internal long IconID { get; set; }

        internal DocumentTypePrivileges Privileges { get; set; }

        internal long RedactedDocumentTypeID { get; set; }

        /// <summary>
        /// Gets list of required keyword records to archival a document of this type.
        /// </summary>
        public KeywordTypeList KeywordTypesRequiredForArchival { get; internal set; } = new KeywordTypeList();

        /// <summary>
        /// Gets list of required keyword records to retrieve a document of this type.
        /// </summary>
        public KeywordTypeList KeywordTypesRequiredForRetrieval { get; internal set; } = new KeywordTypeList();

        /// <summary>
        /// Gets list of keyword records that determine
        /// the uniqueness of a document of this document type
        /// when creating a new document.
        /// </summary>
        public KeywordTypeList KeywordTypesUsedForNewDocumentUniqueness { get; internal set; } = new KeywordTypeList();

        /// <summary>
        /// Gets list of keyword records of Read-only type.
        /// </summary>
        public KeywordTypeList ReadOnlyKeywordTypes { get; internal set; } = new KeywordTypeList();

        internal KeywordTypeList KeywordTypes { get; set; } = new KeywordTypeList();

        /// <summary>
        /// Gets a list of valid keyword records for this document type.
        /// </summary>
        public KeywordRecordTypeList KeywordRecordTypes { get; internal set; } = new KeywordRecordTypeList();

        internal DocumentType(Application app)
            : base(app)
        {
        }

        /// <exclude />
        internal DocumentType(Application app, long id, string name, long dtGroup) : base(app)
        {
            // IDs must be positive; zero and negative values are rejected.
            if (id <= 0)
            {
                throw ArgumentExceptions.BelowMinimumRange(nameof(id), id, 0);
            }

            // Both null and empty names are rejected.
            if (string.IsNullOrEmpty(name))
            {
                throw ArgumentExceptions.StringNullOrEmpty("name", name);
            }

            ID = id;
            Name = name;
            // The group ID is not checked; a non-positive value leaves DocumentTypeGroup
            // unresolved.
            DocumentTypeGroupID = dtGroup;
        }

        /// <summary>
        /// Checks to see if the user has the specified privilege on the document type.
        /// </summary>
        /// <param name="privilege">The privilege being checked.</param>
        /// <returns>True if the user has the privilege, else false.</returns>
        public bool CanI(DocumentTypePrivileges privilege)
        {
            // Privileges is a flag set; the check passes only when the requested flag is set.
            return Utility.IsFlagSet((ulong)Privileges, privilege);
        }

        internal string GetDefaultValueForKeywordType(long keywordTypeID)
        {
            KeywordType keywordType = KeywordRecordTypes.FindKeywordType(keywordTypeID);

            // Only keyword types that belong to this document type's keyword record types may be
            // asked for; others throw before any server call.
            if (keywordType == null)
            {
                throw new System.InvalidOperationException(string.Format(
                    "KeywordType with given keyword type ID '{0}' is not a keyword type of DocumentType '{1}'.", keywordTypeID, Name));
            }

            string value;
            if (!_ktIDToDefaultValue.TryGetValue(keywordTypeID, out value))
            {
                // The result is cached even if it is null or empty, so a type with no default is
                // not requested again.
                value = Application.CoreContext.CoreServiceAccess.GetKeywordTypeDefaultValueForDocumentType(keywordType.ID, ID);
                _ktIDToDefaultValue.Add(keywordTypeID, value);
            }

            return value;
        }
    }
}
