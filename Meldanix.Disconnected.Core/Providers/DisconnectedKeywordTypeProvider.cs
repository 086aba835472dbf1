using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Disconnected.Core.Data;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Keywords;

namespace Meldanix.Disconnected.Core.Providers
{
    /// <summary>
    /// Use this class to get keyword types from the data source.
    /// </summary>
    internal sealed class DisconnectedKeywordTypeProvider : Meldanix.Keywords.IKeywordTypeProvider2
    {
        /// <summary>
        /// Gets the next auto incrementing keyword value.
        /// </summary>
        /// <param name="keywordType">Type of the keyword.</param>
        /// <returns>The next auto incrementing value, or <c>null</c> if this feature is not supported.</returns>
        public long? GetNextAutoIncrementingValue(IKeywordType keywordType)
        {
            // Always null, with no store lookup, so callers have to supply their own value.
            return null;
        }

        /// <summary>
        /// Gets the document types for keyword type
        /// </summary>
        /// <param name="keywordType">The keyword type to retrieve the document types for.</param>
        /// <returns>All the document types that the provided keyword type can associate to.</returns>
        public IDocumentTypeXKeywordTypeList GetDocumentTypesForKeywordType(Meldanix.Keywords.IKeywordType keywordType)
        {
            // Matches on keywordType.ID; a null keywordType throws when the query runs.
            var loader = new DataObjectLoader(
                from doctypexkeytype in OnBaseDataContext.Current.DocumentTypeKeywordTypes
                where doctypexkeytype.KeywordTypeID == keywordType.ID
                select doctypexkeytype);

            var list = new Meldanix.Common.Core.DocumentTypeXKeywordTypeList();
            list.Load(loader);
            return list;
        }

        /// <summary>
        /// Gets the folder types for keyword type
        /// </summary>
        /// <param name="keywordType">The keyword type to retrieve the folder types for.</param>
        /// <returns>All the folder types that the provided keyword type can associate to.</returns>
        public IFolderTypeXKeywordTypeList GetFolderTypesForKeywordType(IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the keyword type by the specified ID.
        /// </summary>
        /// <param name="id">The ID of the keyword type to retrieve.</param>
        /// <returns>The <see cref="IKeywordType"/> with the specified ID.  If the keyword type with this ID could not be found, <c>null</c> is returned.</returns>
        public IKeywordType GetKeywordTypeByID(long id)
        {
            KeywordTypeList list = new KeywordTypeList();
            // The single item is wrapped as a sequence because the loader takes collections. Find
            // then gives null when no keyword type has this ID.
            list.Load(new DataObjectLoader(OnBaseDataContext.GetItemByID<KeywordTypeDataObject>(id).AsEnumerable()));
            return list.Find(id);
        }

        /// <summary>
        /// Gets the keyword encryption key.
        /// </summary>
        /// <param name="keywordType">Type of the keyword.</param>
        public byte[] GetKeywordTypeDataEncryptionKey(IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public byte[] GetKeywordTypeInitializationVector(IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        public KeywordEncryptionType GetKeywordTypeEncryptionType(IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets all the keyword types in the data source
        /// </summary>
        /// <returns>All the keyword types on the system</returns>
        public ICoreObjectList<IKeywordType> GetKeywordTypesFromDataSource()
        {
            var list = new KeywordTypeList();
            // Each call builds a new list from the entire keyword type collection.
            list.Load(new DataObjectLoader(OnBaseDataContext.GetCollection<KeywordTypeDataObject>()));
            return list;
        }

        /// <summary>
        /// Gets the system keyword type.
        /// </summary>
        /// <param name="type">The type of the system keyword type to get.</param>
        public IKeywordType GetSystemKeywordType(SystemKeywordTypes type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the system keyword type enumeration.
        /// </summary>
        /// <param name="kt">The keyword type.</param>
        public SystemKeywordTypes? GetSystemKeywordTypeEnumeration(IKeywordType kt)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the system keyword types from the data source.
        /// </summary>
        public ISystemKeywordTypeDictionary GetSystemKeywordTypesFromDataSource()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets all keyword types in supplied keyword type container.
        /// </summary>
        /// <param name="typeContainer">The type container go get keyword types for</param>
        public ICoreObjectList<IKeywordType> GetKeywordTypesForContainer(IKeywordTypeContainer typeContainer)
        {
            // Only document-type containers are answered; any other KeywordQueryType throws, and a
            // null container throws on this check.
            if (typeContainer.KeywordQueryType == Meldanix.Keywords.KeyQueryType.DocType)
            {
                // The two sources with this where clause act as an inner join: keyword types
                // linked to the container's document type, with keyword types matched on LocalID.
                // Repeated relation rows are not removed, so a keyword type can appear more than
                // once.
                var loader = new DataObjectLoader(
                    from keytypes in OnBaseDataContext.Current.KeywordTypes
                    from doctypexkeytype in OnBaseDataContext.Current.DocumentTypeKeywordTypes
                    where keytypes.LocalID == doctypexkeytype.KeywordTypeID
                    && doctypexkeytype.DocumentTypeID == typeContainer.ID
                    select keytypes);

                var list = new KeywordTypeList();
                list.Load(loader);
                return list;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Gets the keyword group keyword type relations.
        /// </summary>
        /// <returns>All the keyword group keyword type relations in the datasource.</returns>
        public IKeywordGroupXKeywordTypeList GetKeywordGroupKeywordTypeRelations()
        {
            // Keeps only relations whose record type exists and is not IKF, matching record types
            // on LocalID. When several record type rows share one LocalID, the join repeats the
            // relation, and Distinct folds the repeats back to one.
            var loader = new DataObjectLoader(
                (from ktxkrt in OnBaseDataContext.Current.KeywordTypeKeywordRecordTypes
                 from krt in OnBaseDataContext.Current.KeywordRecordTypes
                 where krt.LocalID == ktxkrt.KeywordRecordTypeID
                 && krt.RecordType != KeywordRecordTypeID.IKF
                 orderby ktxkrt.KeywordRecordTypeID
                 select ktxkrt)
                .Distinct(new RelatationEqualityComparer()));

            var list = new Meldanix.Common.Core.Keywords.KeywordType.KeywordGroupXKeywordTypeList();
            list.Load(loader);
            return list;      
        }

        /// <summary>
        /// Returns the synonym definitions for a keyword type
        /// </summary>
        /// <param name="keywordType">Keyword type to get synonyms of</param>
        /// <returns>Returns the synonym definitions for a keyword type</returns>
        public IThesaurus GetKeywordTypeSynonyms(IKeywordType keywordType)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Two relations are equal when both the keyword record type ID and the keyword type ID
        /// match; no other field is compared.
        /// </summary>
        private class RelatationEqualityComparer : IEqualityComparer<KeywordTypeKeywordRecordTypeDataObject>
        {
            public bool Equals(KeywordTypeKeywordRecordTypeDataObject x, KeywordTypeKeywordRecordTypeDataObject y)
            {
                return x.KeywordRecordTypeID == y.KeywordRecordTypeID && x.KeywordTypeID == y.KeywordTypeID;
            }

            public int GetHashCode(KeywordTypeKeywordRecordTypeDataObject obj)
            {
                // Equal pairs always give equal hashes, as Equals requires. Collisions are
                // allowed: type 6 with record 1 and type 3 with record 2 both give 9, and Equals
                // then tells them apart.
                return (obj.KeywordTypeID + (obj.KeywordRecordTypeID*3)).GetHashCode();
            }
        }
    }
}
