namespace Meldanix.Unity
{
    using System.Collections.Generic;
    using Meldanix.Unity.Extensions;

    /// <summary>
    /// Represents a grouping of document types.
    /// </summary>
    public sealed class DocumentTypeGroup : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        private DocumentTypeList _documentTypes;

        private KeywordRecordTypeList _keywordRecordTypes;

        private string _translatedName;

        /// <summary>
        /// Gets the list containing contained document types for the document type group. If no document types are in the group, an empty list is returned.
        /// </summary>
        public DocumentTypeList DocumentTypes
        {
            get
            {
                // An empty ID list always replaces the cached list with a new empty one, so a
                // value set through the setter is dropped.
                if (DocumentTypesIDs.Count == 0)
                {
                    _documentTypes = new DocumentTypeList();
                }

                // Loaded on first read through the user document type list; DocumentTypesIDs must
                // be set, or reading this throws.
                return _documentTypes ?? (_documentTypes = ((DocumentTypeListImplementation)Application.Core.DocumentTypes).Find(DocumentTypesIDs));
            }

            internal set
            {
                _documentTypes = value;
            }
        }

        /// <summary>
        /// Gets whether the document type group is eligible for searching against.
        /// </summary>
        public bool GroupSearch { get; internal set; }

        /// <summary>
        /// Gets the contained keyword record types for the document type group. If no keyword record types exist within the group, an empty list is returned.
        /// </summary>
        public KeywordRecordTypeList KeywordRecordTypes
        {
            get
            {
                // An empty ID list resets the cache to an empty list on every read, so nothing is
                // fetched.
                if (KeywordRecordTypesIDs.Count == 0)
                {
                    _keywordRecordTypes = new KeywordRecordTypeList();
                }

                if (_keywordRecordTypes == null)
                {
                    _keywordRecordTypes = new KeywordRecordTypeList();

                    // Filled once from the server by ID; later reads reuse the list until the IDs
                    // become empty.
                    _keywordRecordTypes.PopulateList<KeywordRecordType, KeywordRecordTypeList>(Application, KeywordRecordTypesIDs, Application.CoreContext.CoreServiceAccess.GetKeywordRecordTypesByIdsOrNames);
                }

                return _keywordRecordTypes;
            }

            internal set
            {
                _keywordRecordTypes = value;
            }
        }

        /// <summary>
        /// Gets the query warning level.
        /// </summary>
        public QueryWarningLevel QueryWarningLevel { get; internal set; }

        /// <summary>
        /// Gets the translated name of the document type group.
        /// </summary>
        public string TranslatedName
        {
            get
            {
                return _translatedName ?? Name;
            }

            internal set
            {
                _translatedName = value;
            }
        }

        /// <inheritdoc />
        public long ID { get; internal set; }

        /// <inheritdoc />
        public string Name { get; internal set; }

        /// <summary>
        /// Must be set before DocumentTypes is read; a null list throws there.
        /// </summary>
        internal List<long> DocumentTypesIDs
        {
            get;
            set;
        }

        /// <summary>
        /// Must be set before KeywordRecordTypes is read; a null list throws there.
        /// </summary>
        internal List<long> KeywordRecordTypesIDs { get; set; }

        internal DocumentTypeGroup(Application app)
            : base(app)
        {
        }
    }
}
