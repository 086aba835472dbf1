using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Meldanix.Common.Core.Data;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using FenteLor;
using Meldanix.Types.Emit;

using static Meldanix.Common.Guard;

namespace Meldanix.Core
{

    /// <summary>
    /// This class is used to represent a document type group.
    /// </summary>
    [ElementClass(ElementSerialization.AllFields)]
    public class DocumentTypeGroup
        : CoreDataObjectContainerDataSourceBased<itemtypegroup>,
        IKeywordTypeContainerGroup,
        IDocumentTypeGroup,
        IDocumentTypeGroupDataObject
    {

        #region Static Loading Members

        /// <summary>
        /// One initializer is cached per data source name, and each holds that data source's group
        /// list.
        /// </summary>
        private static DatasourceLoader<DocumentTypeGroupInitializer> documentTypeGroupLoader =
            new DatasourceLoader<DocumentTypeGroupInitializer>(loadDocumentTypeGroupInitializer);

        [Obsolete("Do not construct one yourself, use GetDocumentTypeGroups()")]
        public DocumentTypeGroup() : base()
        {
            // Lazy, so the shared keyword groups are computed once per instance and only when
            // first asked for.
            _keywordGroups = new Lazy<KeywordRecordTypeList>(initKeywordGroups);
        }

        /// <summary>
        /// This returns the list of all Document Type Groups.
        /// </summary>
        public static DocumentTypeGroupList GetDocumentTypeGroups(string datasourceName)
        {
            return GetDocumentTypeGroupInitializer(datasourceName).DocumentTypeGroups;
        }

        /// <summary>
        /// This returns the Document Type Group Initializer for a data source.
        /// </summary>
        private static DocumentTypeGroupInitializer GetDocumentTypeGroupInitializer(string datasourceName)
        {
            DocumentTypeGroupInitializer documentTypeGroupInitializer
                = CoreUtility.GetDatasourceCollection<DocumentTypeGroupInitializer>(datasourceName,
                documentTypeGroupLoader, CacheKey.DocTypeGroupList);

            return documentTypeGroupInitializer;
        }

        /// <summary>
        /// This performs the task of actually loading the document type group list from the database.
        /// </summary>
        private static DocumentTypeGroupInitializer loadDocumentTypeGroupInitializer(string datasourceName)
        {
            DocumentTypeDataAccess dta = new DocumentTypeDataAccess(datasourceName);
            DocumentTypeGroupList dtgList = dta.GetDocumentTypeGroups();

            return new DocumentTypeGroupInitializer(datasourceName, dtgList);
        }

        private static SessionLoader<DocumentTypeGroupList> _sessionLoader = new SessionLoader<DocumentTypeGroupList>(sessionLoader);

        /// <summary>
        /// This returns a list of all the document type groups available for the given session.
        /// </summary>
        public static DocumentTypeGroupList GetDocumentTypeGroups(Session session)
        {
            return session.GetSessionCollection(_sessionLoader, CacheKey.DocTypeGroupList);
        }

        /// <summary>
        /// This performs the task of actually loading the requested list of document type groups for the
        /// specified user.
        /// </summary>
        private static DocumentTypeGroupList sessionLoader(Session session)
        {
            // The session list is built from the data source wide group list, then handed to User
            // for per-user loading.
            DocumentTypeGroupList dtgList = DocumentTypeGroup.GetDocumentTypeGroups(session.DataSourceName);

            return User.LoadAndGetUserDocumentTypeGroups(session, dtgList);
        }

        /// <summary>
        /// Iterates over all the doc types and assigns each one to it's own Document Type Group.
        /// </summary>
        private static void initializeAllDocumentTypeGroupsWithDocumentTypes(string datasourceName)
        {
            // Every group in the data source is filled in one pass over all document types.
            // Document types whose group ID matches no loaded group are skipped.
            DocumentTypeGroupList dtgList = GetDocumentTypeGroups(datasourceName);

            foreach (DocumentType docType in DocumentType.GetDocumentTypes(datasourceName))
            {
                DocumentTypeGroup dtg = dtgList.Find(docType.DocumentTypeGroupID);
                if (dtg != null)
                {
                    dtg._documentTypes.Add(docType);
                }
            }
        }
        #endregion

        #region Private Members

        private readonly DocumentTypeList _documentTypes = new DocumentTypeList();

        internal string ExternalDataSourceName
        {
            get
            {
                return dataObject.dmasourcename;
            }
        }

        internal string ExternalMachineName
        {
            get
            {
                return dataObject.dmasystemname;
            }
        }

        internal string ExternalUsername
        {
            get
            {
                return dataObject.dmausername;
            }
        }

        internal string ExternalPassword
        {
            get
            {
                return dataObject.dmauserpassword;
            }
        }

        internal string IV
        {
            get
            {
                return dataObject.initvectordata;
            }
        }

        internal long AlgorithmID
        {
            get
            {
                return dataObject.cryptotype;
            }
        }

        internal SourceFlagType SourceFlag
        {
            get
            {
                return (SourceFlagType)dataObject.docsourceflag;
            }
        }

        #endregion	// Private Members

        #region Public Members
        /// <summary>
        /// These are the flags that indicate whether the document type group is for a medical records type.
        /// </summary>
        [Flags]
        public enum DTGFlagType : long
        {
            MedicalRecords = 0x00000001, //True if a document type group is for medical records type
        }

        /// <summary>
        /// These are flags that indicate if the document type group is group enabled and whether we should
        /// be using the DMA APIs.
        /// </summary>
        public enum SourceFlagType : long
        {
            Normal = 0x00000000,
            GroupEnabled = 0x00000001,
            OleAPI = 0x00000002,
            DMA = 0x00000003,
            Catalog = 0x00000004,
        }

        public enum SystemTypes : long
        {
            SystemDocuments = 0x00000001,
            ChecksOnUsAndRelatedImages = 0x5A,
            ChecksTransitAndOtherImages = 0x5B
        }

        /// <summary>
        /// This is the list of flags defined for the Document Type Group.
        /// </summary>
        public DTGFlagType Flags
        {
            get
            {
                return (DTGFlagType)dataObject.flags;
            }
        }

        /// <summary>
        /// This is the numeric ID value for a document type group.
        /// </summary>
        [ElementField]
        public long ID
        {
            get
            {
                return dataObject.itemtypegroupnum;
            }

            set
            {
                dataObject.itemtypegroupnum = value;
            }
        }

        /// <summary>
        /// This is the name of a document type group.
        /// </summary>
        [ElementField]
        public string Name
        {
            get
            {
                return dataObject.itemtypegroupname;
            }

            set
            {
                dataObject.itemtypegroupname = value;
            }
        }

        /// <summary>
        /// This is the translated name of a document type group.
        /// </summary>
        public string NameLocalized
        {
            get
            {
                LocalizedConfigItem configItem = LocalizedConfigItem.GetLocalizedName((DataSourceName),
                    ConfigurationItemType.DocumentTypeGroup, (ID));
                // Falls back to the stored name when no translation is configured.
                return configItem == null ? Name : configItem.TranslatedValue;
            }
        }

        /// <summary>
        /// This indicates whether group search capability is enabled for this document type group or not.
        /// </summary>
        public bool GroupSearchEnabled
        {
            get
            {
                // Exact match on the source flag value, so a group counts as group enabled only
                // when the flag is exactly GroupEnabled, not when other values such as DMA are
                // set.
                return SourceFlag == SourceFlagType.GroupEnabled;
            }
        }

        internal bool OleAPIEnabled
        {
            get
            {
                return SourceFlag == SourceFlagType.OleAPI;
            }
        }

        private static SessionLoader<ConcurrentDictionary<long, DocumentType.QueryWarningLevel>> _qwlLoader =
            new SessionLoader<ConcurrentDictionary<long, DocumentType.QueryWarningLevel>>(loadQWL);

        /// <summary>
        /// This method returns the query warning level for this group type.
        /// </summary>
        public DocumentType.QueryWarningLevel GetQueryWarningLevel(Session session)
        {
            VerifyArgumentNotNull(session, nameof(session));
            ConcurrentDictionary<long, DocumentType.QueryWarningLevel> qwlMap =
                                                                session.GetSessionCollection(_qwlLoader,
                                                                CacheKey.DocTypeQueryWarningLevel);

            DocumentType.QueryWarningLevel qwl = DocumentType.QueryWarningLevel.WarnNone;

            // Double-checked lookup: the lock-free read serves cached values, and the second read
            // under the lock stops two threads computing and storing the same group's level at
            // once.
            if (!qwlMap.TryGetValue(ID, out qwl))
            {
                lock (qwlMap)
                {
                    if (!qwlMap.TryGetValue(ID, out qwl))
                    {
                        // Groups without group search keep WarnNone, and that value is cached like
                        // any other.
                        if (GroupSearchEnabled)
                        {

                            qwl = GetDocumentTypes(session).QueryWarningLevel;

                            // When the group has no shared keyword groups for this session, a
                            // keyword requirement cannot be met. Levels that ask for a keyword
                            // drop to date-only, and keyword-only levels drop to WarnNone.
                            if (GetKeywordRecordTypes(session).Count == 0)
                            {
                                if ((qwl == DocumentType.QueryWarningLevel.WarnAndCancelBothDateAndKeywordRequired) ||
                                    (qwl == DocumentType.QueryWarningLevel.WarnAndCancelEitherDateOrKeywordRequired))
                                    qwl = DocumentType.QueryWarningLevel.WarnAndCancelDateRequired;
                                else if ((qwl == DocumentType.QueryWarningLevel.WarnAndRunBothDateAndKeywordRequired) ||
                                    (qwl == DocumentType.QueryWarningLevel.WarnAndRunEitherDateOrKeywordRequired))
                                    qwl = DocumentType.QueryWarningLevel.WarnAndRunDateRequired;
                                else if ((qwl == DocumentType.QueryWarningLevel.WarnAndCancelKeywordRequired) ||
                                    (qwl == DocumentType.QueryWarningLevel.WarnAndRunKeywordRequired))
                                    qwl = DocumentType.QueryWarningLevel.WarnNone;
                            }

                        }
                        // Cached per session under the group ID, so later changes to the session's
                        // document types or keywords are not seen until the session's map is
                        // rebuilt.
                        qwlMap[ID] = qwl;
                    }
                }
            }

            return qwl;
        }

        /// <summary>
        /// This loads the query warning map.
        /// </summary>
        private static ConcurrentDictionary<long, DocumentType.QueryWarningLevel> loadQWL(Session session)
        {
            // Starts empty; GetQueryWarningLevel fills it one group at a time.
            return new ConcurrentDictionary<long, DocumentType.QueryWarningLevel>();
        }

        /// <summary>
        /// This method is used to get the list of document types for a document type group.
        /// </summary>
        public DocumentTypeList GetDocumentTypes()
        {
            // Member document types are only attached to groups on first use for the whole data
            // source. This call makes sure that has run once before the shared list is returned.
            GetDocumentTypeGroupInitializer(DataSourceName).EnsureDocumentTypesForGroupsAreInitialized();
            return _documentTypes;
        }

        /// <summary>
        /// This method is used to get the list of document types for a document type group.
        /// It will check to make sure the session is allowed to see the document type.
        /// </summary>
        public DocumentTypeList GetDocumentTypes(Session session)
        {
            VerifyArgumentNotNull(session, nameof(session));

            // Per-session cache keyed by group ID, holding only the document types the session can
            // see. The shared _documentTypes list is left untouched.
            DTGxDocumentTypeCache dtgCache = DTGxDocumentTypeCache.GetCache(session);

            DocumentTypeList documentTypeList;
            // Same double-checked pattern as the query warning map: lock-free read first, then a
            // second read under the lock before building.
            if (!dtgCache.TryGetValue(ID, out documentTypeList))
            {
                lock (dtgCache)
                {
                    if (!dtgCache.TryGetValue(ID, out documentTypeList))
                    {
                        //build the list of document types from the document types in the session.
                        DocumentTypeList dtList = new DocumentTypeList();
                        foreach (DocumentType dt in DocumentType.GetDocumentTypes(session))
                        {
                            if (dt.DocumentTypeGroupID == ID)
                                dtList.Add(dt);
                        }

                        documentTypeList = dtList;

                        dtgCache[ID] = documentTypeList;
                    }
                }
            }

            return documentTypeList;
        }

        private class DTGxKeyRecordTypeCache : ConcurrentDictionary<long, KeywordRecordTypeList>
        {
            private static SessionLoader<DTGxKeyRecordTypeCache> _loader = new SessionLoader<DTGxKeyRecordTypeCache>(loader);

            public static DTGxKeyRecordTypeCache GetCache(Session session)
            {
                return session.GetSessionCollection(_loader, CacheKey.DTGxKeyRecordTypeCache);
            }

            private static DTGxKeyRecordTypeCache loader(Session session)
            {
                return new DTGxKeyRecordTypeCache();
            }
        }

        /// <summary>
        /// This method is used to get the list of keyword record types for a document type group.
        /// </summary>
        public KeywordRecordTypeList GetKeywordRecordTypes()
        {
            return _keywordGroups.Value;
        }

        readonly Lazy<KeywordRecordTypeList> _keywordGroups;

        private KeywordRecordTypeList initKeywordGroups()
        {
            // Groups without group search expose no keyword groups.
            if (GroupSearchEnabled == false)
                return new KeywordRecordTypeList();
            return loadCommonKeywordGroups(GetDocumentTypes());
        }

        /// <summary>
        /// This method is used to get the list of keyword record types for a document type group.
        /// It will check to make sure the session is allowed to see the document type.
        /// </summary>
        public KeywordRecordTypeList GetKeywordRecordTypes(Session session)
        {
            // Unlike the overload with no session, this one reads session-filtered document types
            // and caches the result per session.
            DTGxKeyRecordTypeCache krtCache = DTGxKeyRecordTypeCache.GetCache(session);

            KeywordRecordTypeList keywordRecordList;
            if (!krtCache.TryGetValue(ID, out keywordRecordList))
            {
                lock (krtCache)
                {
                    if (!krtCache.TryGetValue(ID, out keywordRecordList))
                    {

                        if (GroupSearchEnabled == false)
                            keywordRecordList = new KeywordRecordTypeList();
                        else
                        {
                            keywordRecordList = loadCommonKeywordGroups(GetDocumentTypes(session));
                        }

                        krtCache[ID] = keywordRecordList;
                    }
                }
            }

            return keywordRecordList;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Keeps the entries of list1, in list1's order, whose ID is found in list2. Example: list1
        /// IDs {3,5,9} and list2 IDs {9,3} give {3,9}.
        /// </summary>
        private KeywordTypeList intersectKeywordTypeLists(KeywordTypeList list1, KeywordTypeList list2)
        {
            KeywordTypeList result = new KeywordTypeList();
            foreach (KeywordType type in list1)
            {
                long id = type.ID;
                if (list2.Find(id) != null)
                    result.Add(type);
            }

            return result;
        }

        /// <summary>
        /// Builds the keyword groups every member document type shares. A record type with a
        /// non-zero ID is kept only when every document type in the map has it; otherwise it is
        /// turned into an ID 0 record type carrying its keyword types, to be cut down in the second
        /// pass.
        /// </summary>
        private KeywordRecordTypeList determineCommonKeywordGroups(Dictionary<long, KeywordRecordTypeList>
            mapDocTypeKeywordGroups, KeywordTypeList allKeywordTypes)
        {
            KeywordRecordTypeList result = new KeywordRecordTypeList();

            if (mapDocTypeKeywordGroups.Count > 0)
            {
                KeywordRecordTypeList commonKrts = new KeywordRecordTypeList();

                // The first document type's record types are the candidates, since a shared record
                // type has to appear in that list too. The map is only entered when Count > 0, so
                // MoveNext always finds an entry here.
                Dictionary<long, KeywordRecordTypeList>.Enumerator enumerator = mapDocTypeKeywordGroups.GetEnumerator();
                enumerator.MoveNext();
                KeyValuePair<long, KeywordRecordTypeList> firstOne = enumerator.Current;

                foreach (KeywordRecordType krt in firstOne.Value)
                {
                    long nKRID = krt.ID;
                    // Record types that already have ID 0 skip the membership check and go
                    // straight to the keyword type intersection below.
                    if (nKRID == 0)
                    {
                        // then we need to intersect all types (done later)
                        commonKrts.Add(krt);
                        continue;
                    }

                    bool bFound = true;

                    // The loop also checks the first document type against itself, which always
                    // matches and costs only one extra lookup.
                    foreach (KeyValuePair<long, KeywordRecordTypeList> kvp in mapDocTypeKeywordGroups)
                    {
                        if (kvp.Value.Find(nKRID) == null)
                        {
                            bFound = false;
                            break;
                        }
                    }

                    if (bFound)
                        commonKrts.Add(krt);
                    else
                    {
                        KeywordTypeList types = krt.KeywordTypes;
                        // The name is copied and the ID is dropped to 0, so the second pass treats
                        // this as loose keyword types and not as a shared record type.
                        KeywordRecordType newKrt = new KeywordRecordType(0, krt.Name, types);
                        commonKrts.Add(newKrt);
                    }
                }

                // Second pass: shared record types go through as they are. Every ID 0 entry is cut
                // down to the keyword types common to all document types, and each non-empty
                // result is added under ID 0 with the name "Standard Keyword Types". With several
                // ID 0 candidates, several such entries can be added.
                foreach (KeywordRecordType commonKrt in commonKrts)
                {
                    long id = commonKrt.ID;
                    if (id != 0)
                    {
                        result.Add(commonKrt);
                        continue;
                    }

                    KeywordTypeList keywordTypes = commonKrt.KeywordTypes;

                    KeywordTypeList standardKts
                        = intersectKeywordTypeLists(keywordTypes, allKeywordTypes);

                    // An ID 0 entry whose keyword types are shared by no other document type is
                    // dropped instead of being added empty.
                    if (standardKts.Count > 0)
                    {
                        KeywordRecordType newKrt = new KeywordRecordType(id, "Standard Keyword Types", standardKts);
                        result.Add(newKrt);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Works out the keyword groups for a set of document types. With more than one type and at
        /// least one keyword type common to all, the shared groups are computed. With a single
        /// type, that type's own record type list is returned. If no keyword type is common, or the
        /// set is empty, an empty list comes back.
        /// </summary>
        private KeywordRecordTypeList loadCommonKeywordGroups(DocumentTypeList documentTypes)
        {
            Dictionary<long, KeywordRecordTypeList> mapDocTypeKeywordGroups = new Dictionary<long, KeywordRecordTypeList>();
            KeywordTypeList allKeywordTypes = null;
            bool first = true;

            foreach (DocumentType dt in documentTypes)
            {
                long id = dt.ID;

                // put the keyword groups in our list of keyword groups
                KeywordRecordTypeList krts = dt.KeywordRecordTypes;
                // Keyed by document type ID, so a document type that appears twice overwrites its
                // earlier entry instead of being counted twice.
                mapDocTypeKeywordGroups[id] = krts;

                KeywordTypeList keywordTypes = dt.KeywordTypes;

                // The first document type seeds the running intersection. Each later type can only
                // shrink it.
                if (first)
                {
                    first = false;
                    allKeywordTypes = keywordTypes;
                    continue;
                }

                allKeywordTypes = intersectKeywordTypeLists(allKeywordTypes, keywordTypes);
            }

            long ktCount = allKeywordTypes != null ? allKeywordTypes.Count : 0;

            // This condition counts documentTypes, not the map, so the map holds at least one
            // entry whenever determineCommonKeywordGroups is called.
            if (ktCount > 0 && documentTypes.Count > 1)
            {
                return determineCommonKeywordGroups(mapDocTypeKeywordGroups, allKeywordTypes);
            }
            else if (ktCount != 0 && documentTypes.Count != 0)
            {
                // Only one document type can reach this branch, so the first map entry is that
                // type's record type list, returned as the same instance.
                foreach (KeyValuePair<long, KeywordRecordTypeList> kvp in mapDocTypeKeywordGroups)
                {
                    return kvp.Value;
                }

                return null;
            }
            else
            {
                return new KeywordRecordTypeList();
            }
        }

        public KeywordTypeContainerList GetKeywordTypeContainers()
        {
            KeywordTypeContainerList list = new KeywordTypeContainerList();

            foreach (DocumentType docType in GetDocumentTypes())
            {
                list.Add((IKeywordTypeContainer)docType);
            }

            return list;
        }

        public KeywordTypeContainerList GetKeywordTypeContainers(Session session)
        {
            KeywordTypeContainerList list = new KeywordTypeContainerList();

            foreach (DocumentType docType in GetDocumentTypes(session))
            {
                list.Add((IKeywordTypeContainer)docType);
            }

            return list;
        }

        private class DTGxDocumentTypeCache : ConcurrentDictionary<long, DocumentTypeList>
        {
            private static SessionLoader<DTGxDocumentTypeCache> _loader
                = new SessionLoader<DTGxDocumentTypeCache>(loader);

            public static DTGxDocumentTypeCache GetCache(Session session)
            {
                return session.GetSessionCollection(_loader, CacheKey.DTGxDocumentTypeCache);
            }

            private static DTGxDocumentTypeCache loader(Session session)
            {
                return new DTGxDocumentTypeCache();
            }
        }

        long IDocumentTypeGroupDataObject.itemtypegroupnum
        {
            get
            {
                return dataObject.itemtypegroupnum;
            }

            set
            {
                dataObject.itemtypegroupnum = value;
            }
        }

        string IDocumentTypeGroupDataObject.itemtypegroupname
        {
            get
            {
                return dataObject.itemtypegroupname;
            }

            set
            {
                dataObject.itemtypegroupname = value;
            }
        }

        #endregion	// Public Members

        #region Private Class

        /// <summary>
        /// This class is used to ensure that the item types for all groups are
        /// only loaded once.
        /// </summary>
        private class DocumentTypeGroupInitializer
        {
            string _datasourceName;
            Lazy<bool> _isInitialized;

            public DocumentTypeGroupList DocumentTypeGroups { get; private set; }

            public DocumentTypeGroupInitializer(string datasourceName, DocumentTypeGroupList documentTypeGroupList)
            {
                _datasourceName = datasourceName;
                // Lazy<bool> with its default thread-safe mode, so the pass that fills every group
                // with its document types runs once per data source even when threads race.
                _isInitialized = new Lazy<bool>(initializeDatasource);
                DocumentTypeGroups = documentTypeGroupList;
            }

            private bool initializeDatasource()
            {
                initializeAllDocumentTypeGroupsWithDocumentTypes(_datasourceName);
                return true;
            }

            public void EnsureDocumentTypesForGroupsAreInitialized()
            {
                // Reading Value is what triggers the one-time load; the bool itself is not used.
                Boolean b = _isInitialized.Value;
            }
        }

        #endregion
    }	// public class DocumentTypeGroup

    public class DocumentTypeGroupList : DataObjectList<DocumentTypeGroup>
    {
        public DocumentTypeGroupList() : base() { }
    }
    public class DocumentTypeMergeItem
    {
        /// <summary>
        /// Represents a mapping for a document type and the associated merge item and key mappings.
        /// </summary>
        public DocumentTypeXMergeItem DocumentTypeXMergeItem { get; private set; }

        /// <summary>
        /// Represents a mapping for merge item information and the associated merge keys.
        /// </summary>
        public MergeItemInformation MergeItem { get; private set; }

        public DocumentTypeMergeItem(DocumentTypeXMergeItem documentTypeXMergeItem,
            MergeItemInformation mergeItem)
        {
            DocumentTypeXMergeItem = documentTypeXMergeItem;
            MergeItem = mergeItem;
        }

        public class MergeItemInformation
        {
            /// <summary>
            /// Represents a mapping of a merge item to the list of merge keys that need to be created.
            /// </summary>
            public MergeItem MergeItem { get; private set; }

            /// <summary>
            /// Represents the list of keys that need to be created for the merge item.
            /// </summary>
            public MergeKeyList MergeKeys { get; private set; }

            public MergeItemInformation(MergeItem mergeItem, MergeKeyList mergeKeys)
            {
                MergeItem = mergeItem;
                MergeKeys = mergeKeys;
            }
        }
    }

    public class DocumentTypeMergeItemList : List<DocumentTypeMergeItem> { }
}
