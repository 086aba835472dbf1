/*
 * Models a keyword group read from a keywordset row, or the standalone record type that holds
 * ungrouped keywords, and builds keyword records of the matching kind. ID, Name and KeywordTypes
 * use values passed to the explicit constructor when there are any. Otherwise a standalone type
 * answers 0, an empty name and no keyword types, and a group reads its row. KeywordTypes is loaded
 * from keysetxkeytype relations on first read and then cached. Static helpers load groups for a
 * data source, a document type or a folder type. Other helpers find which group of a list holds a
 * keyword type, falling back to the list's standalone entry.
 */
using System;
using System.Linq;
using FenteLor;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A keyword group (a row of keywordset whose iskeytypegroup is 1 or 2), or the one standalone
    /// record type that holds the keywords that belong to no group.
    /// </summary>
    public class KeywordRecordType : CoreDataObjectContainerDataSourceBased<keywordset>, ICoreObjectIndexedById, ICoreObjectIndexedByName, INameLocalized, IKeywordRecordType
    {
        /// <summary>
        /// Built with no data source; being standalone, it never queries keyword types, so its
        /// KeywordTypes is an empty list.
        /// </summary>
        private static readonly KeywordRecordType _standalone = CreateNewStandaloneKeywordRecordType(null);

        /// <summary>
        /// Cache for KeywordTypes: null until the explicit constructor sets it or the first read
        /// fills it.
        /// </summary>
        private KeywordTypeList _keywordTypes;
        /// <summary>
        /// Both are set only by the explicit constructor; while null, ID and Name fall back to the
        /// standalone defaults or the row.
        /// </summary>
        private long? _id;
        private string _name;

        public KeywordRecordType()
        {
        }

        /// <summary>
        /// A record type that is not read from keywordset: ID 0 makes it the standalone type.
        /// </summary>
        public KeywordRecordType(long id, string name, KeywordTypeList keywordTypes)
        {
            _id = id;
            _name = name;
            _keywordTypes = keywordTypes;
            // Standalone follows the ID alone: an ID of 0 makes Type report StandAlone whatever
            // the row holds.
            IsStandAlone = id == 0;
        }

        /// <summary>
        /// The record type of keywords that belong to no keyword group.
        /// </summary>
        public static KeywordRecordType StandaloneKeywordRecordType
        {
            get { return _standalone; }
        }

        public long ID
        {
            // An explicit ID wins; a standalone type reports 0 without reading dataObject, and a
            // group reads keysettablenum.
            get { return _id ?? (IsStandAlone ? 0 : dataObject.keysettablenum); }
        }

        public string Name
        {
            // The shared standalone instance has no explicit name, so its Name and ToString are
            // the empty string.
            get { return _name ?? (IsStandAlone ? string.Empty : dataObject.keysetname); }
        }

        public string NameLocalized
        {
            get { return Name; }
        }

        public bool IsStandAlone { get; private set; }

        /// <summary>
        /// Groups are stored with iskeytypegroup 1 (single instance) or 2 (multiple instance),
        /// the same numbers as <see cref="KeywordStorageType"/>.
        /// </summary>
        public KeywordStorageType Type
        {
            // Standalone is checked first, so the standalone type never reads iskeytypegroup; for
            // a group the stored number is cast unchecked.
            get { return IsStandAlone ? KeywordStorageType.StandAlone : (KeywordStorageType)dataObject.iskeytypegroup; }
            set
            {
                // Setting StandAlone also sets IsStandAlone, after which ID, Name and Type stop
                // reading the row, though the number is still written to iskeytypegroup.
                IsStandAlone = value == KeywordStorageType.StandAlone;
                dataObject.iskeytypegroup = (long)value;
            }
        }

        public bool IsMultiInstance
        {
            get { return Type == KeywordStorageType.MultiInstance; }
        }

        public bool AllowNulls { get; set; }

        public bool IncludeDate { get; set; }

        /// <summary>
        /// The keyword types of this group in configured order, read from keysetxkeytype.
        /// </summary>
        public KeywordTypeList KeywordTypes
        {
            get
            {
                // The result is cached even when empty, so a standalone type or one without a data
                // source never queries again.
                if (_keywordTypes == null)
                {
                    var list = new KeywordTypeList();
                    if (!IsStandAlone && DataSourceName != null)
                    {
                        var access = new KeywordTypeDataAccess(DataSourceName);
                        var all = KeywordType.GetKeywordTypes(DataSourceName);
                        // Members come in the order of the relation rows for this group's ID;
                        // relations naming a keyword type missing from the data source's list are
                        // skipped.
                        foreach (keysetxkeytype row in ((KeywordType.KeywordGroupXKeywordTypeList)access.GetKeywordGroupKeywordTypeRelations()).Where(r => r.keysettablenum == ID))
                        {
                            KeywordType keywordType = all.Find(row.keytypenum);
                            if (keywordType != null)
                            {
                                list.Add(keywordType);
                            }
                        }
                    }
                    _keywordTypes = list;
                }
                return _keywordTypes;
            }
        }

        public bool IsKeywordTypePresent(KeywordType keywordType)
        {
            // A null keyword type gives false; membership is by ID, so another instance with the
            // same ID counts as present.
            return keywordType != null && KeywordTypes.ContainsID(keywordType.ID);
        }

        public KeywordRecord CreateKeywordRecord(ISession session)
        {
            return CreateKeywordRecord(session, null);
        }

        /// <summary>
        /// A record of the kind the group's storage type names.
        /// </summary>
        public KeywordRecord CreateKeywordRecord(ISession session, KeywordList keywords)
        {
            // A storage type outside the three named cases yields a plain KeywordRecord built
            // without the session.
            switch (Type)
            {
                case KeywordStorageType.SingleInstance:
                    return new SingleInstanceKeywordRecord(session, this, keywords);
                case KeywordStorageType.MultiInstance:
                    return new MultiInstanceKeywordRecord(session, this, keywords);
                case KeywordStorageType.StandAlone:
                    return new StandaloneKeywordRecord(session, this, keywords);
                default:
                    return new KeywordRecord(this, keywords);
            }
        }

        /// <summary>
        /// A record with one blank keyword of each keyword type of the group.
        /// </summary>
        public static KeywordRecord CreateKeywordRecordFillRecordWithBlanks(ISession session, KeywordRecordType keywordRecordType)
        {
            KeywordRecord record = keywordRecordType.CreateKeywordRecord(session);
            // One blank keyword per keyword type, in KeywordTypes order; a standalone type has no
            // keyword types, so its record stays empty.
            foreach (KeywordType keywordType in keywordRecordType.KeywordTypes)
            {
                record.AddKeyword(Keyword.CreateNewKeyword(session, keywordType));
            }
            return record;
        }

        /// <summary>
        /// A new, empty record of the record type.
        /// </summary>
        public static KeywordRecord CreateKeywordRecord(IKeywordRecordType keywordRecordType, ISession session)
        {
            // The cast needs the concrete class; any other IKeywordRecordType implementation
            // throws InvalidCastException.
            return ((KeywordRecordType)keywordRecordType).CreateKeywordRecord(session);
        }

        public static KeywordRecordType CreateNewStandaloneKeywordRecordType(string dataSourceName)
        {
            // The initializer can set IsStandAlone because the private setter is reachable inside
            // the class.
            return new KeywordRecordType { IsStandAlone = true, DataSourceName = dataSourceName };
        }

        public static KeywordRecordTypeList GetKeywordRecordTypes(string dataSourceName)
        {
            return new KeywordRecordTypeDataAccess(dataSourceName).KeywordRecordTypes;
        }

        /// <summary>
        /// The keyword groups assigned to the document type, read from doctypekeyset.
        /// </summary>
        public static KeywordRecordTypeList GetKeywordRecordTypes(string dataSourceName, Meldanix.IDocumentType documentType)
        {
            var access = new KeywordRecordTypeDataAccess(dataSourceName);
            KeywordRecordTypeList all = access.KeywordRecordTypes;
            var list = new KeywordRecordTypeList();
            // Rows follow the order of DocumentTypesXKeywordGroupsSorted; ContainsID keeps only
            // the first occurrence of a group, and rows naming a group the data source lacks are
            // dropped.
            foreach (doctypekeyset row in access.DocumentTypesXKeywordGroupsSorted.Where(r => r.itemtypenum == documentType.ID))
            {
                KeywordRecordType keywordRecordType = all.Find(row.keysettablenum);
                if (keywordRecordType != null && !list.ContainsID(keywordRecordType.ID))
                {
                    list.Add(keywordRecordType);
                }
            }
            return list;
        }

        /// <summary>
        /// The keyword groups assigned to the folder type, read from foldertypekeyset.
        /// </summary>
        public static KeywordRecordTypeList GetKeywordRecordTypes(string dataSourceName, Meldanix.Core.FolderType folderType)
        {
            var access = new KeywordRecordTypeDataAccess(dataSourceName);
            KeywordRecordTypeList all = access.KeywordRecordTypes;
            var list = new KeywordRecordTypeList();
            // Same steps as the document-type overload, over the folder-type relation rows.
            foreach (foldertypekeyset row in access.FolderTypesXKeywordGroupsSorted.Where(r => r.foldertypenum == folderType.ID))
            {
                KeywordRecordType keywordRecordType = all.Find(row.keysettablenum);
                if (keywordRecordType != null && !list.ContainsID(keywordRecordType.ID))
                {
                    list.Add(keywordRecordType);
                }
            }
            return list;
        }

        /// <summary>
        /// Finds the record type of the list that holds the keyword type; a keyword type that is
        /// in no group belongs to the standalone record type.
        /// </summary>
        public static bool GetKeywordRecordTypeForKeywordType(ICoreObjectList<IKeywordRecordType> keywordRecordTypes, IKeywordType keywordType, out IKeywordRecordType keywordRecordType)
        {
            keywordRecordType = null;
            if (keywordRecordTypes == null || keywordType == null)
            {
                return false;
            }
            // The first non-standalone group holding the ID wins in list order; false means no
            // group holds it and the list has no standalone entry. For [G1 holding 5, Standalone],
            // type 5 gives G1 and type 9 gives Standalone.
            foreach (IKeywordRecordType candidate in keywordRecordTypes)
            {
                if (candidate.Type != KeywordStorageType.StandAlone && candidate.KeywordTypes.Find(keywordType.ID) != null)
                {
                    keywordRecordType = candidate;
                    return true;
                }
            }
            keywordRecordType = keywordRecordTypes.FirstOrDefault(candidate => candidate.Type == KeywordStorageType.StandAlone);
            return keywordRecordType != null;
        }

        public static bool GetKeywordRecordTypeForKeywordType(ICoreObjectList<IKeywordRecordType> keywordRecordTypes, long keywordTypeID, out IKeywordRecordType keywordRecordType)
        {
            keywordRecordType = null;
            if (keywordRecordTypes == null)
            {
                return false;
            }
            // Same search as the overload above, keyed by a bare ID, so only a null list returns
            // false early.
            foreach (IKeywordRecordType candidate in keywordRecordTypes)
            {
                if (candidate.Type != KeywordStorageType.StandAlone && candidate.KeywordTypes.Find(keywordTypeID) != null)
                {
                    keywordRecordType = candidate;
                    return true;
                }
            }
            keywordRecordType = keywordRecordTypes.FirstOrDefault(candidate => candidate.Type == KeywordStorageType.StandAlone);
            return keywordRecordType != null;
        }

        public static bool GetKeywordRecordTypeForKeywordType(IKeywordTypeContainer typeContainer, IKeywordType keywordType, out IKeywordRecordType keywordRecordType)
        {
            return GetKeywordRecordTypeForKeywordType(typeContainer.KeywordRecordTypes, keywordType, out keywordRecordType);
        }

        /// <summary>
        /// The record type of the container that holds the keyword type, or null when it has none.
        /// </summary>
        public static KeywordRecordType GetKeywordRecordTypeForKeywordType(IKeywordTypeContainer typeContainer, long keywordTypeID)
        {
            IKeywordRecordType keywordRecordType;
            // The bool result is dropped: no match and a match that is not the concrete class both
            // come back as null through the as cast.
            GetKeywordRecordTypeForKeywordType(typeContainer.KeywordRecordTypes, keywordTypeID, out keywordRecordType);
            return keywordRecordType as KeywordRecordType;
        }

        public override string ToString()
        {
            return Name;
        }

        ICoreObjectList<IKeywordType> IKeywordRecordType.KeywordTypes
        {
            get { return KeywordTypes; }
        }

        /// <summary>
        /// Exposes the concrete record built by CreateKeywordRecord through the interface.
        /// </summary>
        IKeywordRecord IKeywordRecordType.CreateKeywordRecord(ISession session)
        {
            return CreateKeywordRecord(session);
        }
    }
}
