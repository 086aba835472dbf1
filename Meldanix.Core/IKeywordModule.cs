/*
 * Keyword work on documents and folders: reading records and record types, checking rights, saving
 * and reindexing, and checking keyword data against a restricted keywords hash or a cache keyed by
 * a uuid. Many operations come as three overloads, taking either a container type and ID, a
 * document or document type, or a folder or folder type. The string from GetRestrictedKeywordsHash
 * is the restrictedKeywordsHash that SaveKeywords and ReindexDocument take, and the out value of
 * ThrowIfCacheValidationFailure has the type UpdateKeywordDataCache takes as
 * previouslyTrackedData.
 */
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;

namespace Meldanix.Core
{
    public interface IKeywordModule
    {
        /// <summary>
        /// The container type and ID form needs only an ID, not a loaded document or folder object.
        /// </summary>
        IEnumerable<IKeywordRecord> GetKeywords(Meldanix.Common.Core.Keywords.KeywordContext context, ContainerType containerType, long id);
        IEnumerable<IKeywordRecord> GetKeywords(KeywordContext context, IDocument document);
        IEnumerable<IKeywordRecord> GetKeywords(KeywordContext context, IFolder folder);
        /// <summary>
        /// Record types come from the type side: a container ID, a document type or a folder type.
        /// </summary>
        IEnumerable<IKeywordRecordType> GetKeywordRecordTypes(ContainerType containerType, long id);
        IEnumerable<IKeywordRecordType> GetKeywordRecordTypes(IDocumentType documentType);
        IEnumerable<IKeywordRecordType> GetKeywordRecordTypes(IFolderType folder);
        /// <summary>
        /// Returns a bool; the ThrowIfNo methods further down signal a missing right by throwing
        /// instead.
        /// </summary>
        bool CanUserEditKeywords(KeywordContext context, ContainerType containerType, long id);
        bool CanUserEditKeywords(KeywordContext context, IDocument document);
        bool CanUserEditKeywords(KeywordContext context, IFolder folder);
        CascadingDataSetInfoList GetCascadingDataSetInfo(ContainerType containerType, long id);
        IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType(ContainerType containerType, long containerTypeId);
        IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType(IDocumentType documentType);
        IEnumerable<IKeywordRecord> GetDefaultKeywordRecordsForType(IFolderType folderType);
        /// <summary>
        /// hashedKeywordDataOptions defaults to PopulateAllFields here, but
        /// GetRestrictedKeywordsHash has no default, so the option must be passed there explicitly.
        /// </summary>
        IEnumerable<Meldanix.Keywords.IKeywordRecord> SaveKeywords(ContainerType containerType, long id, IEnumerable<IKeywordRecord> keywordRecords, string restrictedKeywordsHash, System.DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.PopulateAllFields);
        IEnumerable<Meldanix.Keywords.IKeywordRecord> SaveKeywords(IDocument document, IEnumerable<IKeywordRecord> keywordRecords, string restrictedKeywordsHash, System.DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.PopulateAllFields);
        IEnumerable<Meldanix.Keywords.IKeywordRecord> SaveKeywords(IFolder folder, IEnumerable<IKeywordRecord> keywordRecords, string restrictedKeywordsHash, System.DateTime newDate, HashedKeywordDataOptions hashedKeywordDataOptions = HashedKeywordDataOptions.PopulateAllFields);
        /// <summary>
        /// Takes IDs instead of objects and returns the reindexed document as an IDocument.
        /// </summary>
        IDocument ReindexDocument(long documentID, long revisionID, IEnumerable<IKeywordRecord> keywordRecords, string restrictedKeywordsHash, long fileTypeID);
        string GetRestrictedKeywordsHash(ContainerType containerType, long id, IEnumerable<IKeywordRecord> keywordRecords, HashedKeywordDataOptions hashedKeywordDataOptions);
        string GetRestrictedKeywordsHash(IDocumentType documentType, IEnumerable<IKeywordRecord> keywordRecords, HashedKeywordDataOptions hashedKeywordDataOptions);
        string GetRestrictedKeywordsHash(IFolderType folderType, IEnumerable<IKeywordRecord> keywordRecords, HashedKeywordDataOptions hashedKeywordDataOptions);
        IKeywordRecord CreateKeywordRecord(IKeywordRecordType keywordRecordType, System.Collections.Generic.IEnumerable<Meldanix.Keywords.IKeyword> keywords, System.Nullable<long> recordId = default(System.Nullable<long>));
        IKeyword CreateKeyword(IKeywordType keywordType, string value);
        KeywordRecordTypeList GetDisplayKeywords(IKeywordTypeContainer keywordTypeContainer);
        /// <summary>
        /// Permission checks come in pairs: the ThrowIfNo methods throw on failure, while the Check
        /// methods return the answer as a bool.
        /// </summary>
        void ThrowIfNoModifyKeywordsPermissionForDocument(Document document, DocumentProperties docProps);
        void ThrowIfNoModifyKeywordsPermissionForFolder(long FolderID);
        bool CheckModifyKeywordsPermission(Document document, DocumentProperties props);
        /// <summary>
        /// Both this method and ThrowIfHashValidationFailure take a uuid, a document type and a
        /// keyword record list.
        /// </summary>
        void ThrowIfKeywordHashIsInvalid(string uuid, DocumentType docType, KeywordRecordList recordList);
        /// <summary>
        /// Only the document store takes a uuid; the folder store takes just the folder and its
        /// records.
        /// </summary>
        void StoreKeywordsOnDocument(string uuid, Document document, KeywordRecordList recordList);
        void StoreKeywordsOnFolder(Folder folder, KeywordRecordList keywordRecords);
        void RefreshKeywordsOnDocument(Document document);
        void RefreshKeywordsOnDocument(Meldanix.IDocument document);
        bool CheckViewKeywordsPermission(DocumentProperties docProps);
        bool CheckViewKeywordsPermission(Session session, Meldanix.IDocument document);
        void ThrowIfHashValidationFailure(string uuid, DocumentType documentType, KeywordRecordList records);
        /// <summary>
        /// Returns a string, the same type as the uuid that the cache methods below are keyed by.
        /// </summary>
        string CacheIndexedDocumentKeywordData(Meldanix.IDocument document);
        void UpdateKeywordDataCache(string uuid, ICoreObjectList<IKeywordRecord> keywordRecords, Meldanix.IDocumentType documentType, System.Nullable<long> documentId, Meldanix.Keywords.ITrackedKeywordData previouslyTrackedData);
        /// <summary>
        /// The first overload takes a document type ID plus overrideDocTypeSecurity, and the second
        /// takes a document type object; both report tracked data through the out parameter.
        /// </summary>
        void ThrowIfCacheValidationFailure(string uuid, long docTypeId, ICoreObjectList<IKeywordRecord> keywordRecords, System.Nullable<long> docId, bool removeDataFromCache, Meldanix.Core.IDocumentTypeModule documentTypeModule, bool overrideDocTypeSecurity, out Meldanix.Keywords.ITrackedKeywordData trackedKeywordData);
        void ThrowIfCacheValidationFailure(string uuid, Meldanix.IDocumentType docType, ICoreObjectList<IKeywordRecord> keywordRecords, System.Nullable<long> docId, bool removeDataFromCache, Meldanix.Core.IDocumentTypeModule documentTypeModule, out Meldanix.Keywords.ITrackedKeywordData trackedKeywordData);
        bool KeywordRecordsExistOnDocType(ICoreObjectList<IKeywordRecord> keywordRecords, IDocumentType docType);
        /// <summary>
        /// Filters the given keywords down to one keyword type ID and returns them as a list.
        /// </summary>
        IList<IKeyword> GetKeywordsOfType(IEnumerable<IKeyword> keywords, long keywordTypeId);
    }
}
