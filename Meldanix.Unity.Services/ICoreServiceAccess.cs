namespace Meldanix.Unity.Services
{
    /// <summary>
    /// Contract through which the client reaches the core server calls: document types and groups,
    /// keyword types, keysets, note types, users, roles, locks and document storage.
    /// </summary>
    internal interface ICoreServiceAccess
    {
        /// <summary>
        /// Checks if the user has the given privileges for a document type or any document of that type
        /// </summary>
        /// <param name="documentTypeID"> Unique ID of the DocumentType </param>
        /// <param name="privilegeFlags"> Unique ID of the privileges to check for</param>
        /// <returns>Whether the given user has the given privilege flags for the document type</returns>
        bool CheckDocumentTypePermission(long documentTypeID, DocumentTypePrivileges privilegeFlags);

        /// <summary>
        /// Takes only the ID, while PurgeDocument takes a Document and PurgeFlags, so the two are
        /// separate operations and are not interchangeable.
        /// </summary>
        void DeleteDocument(long documentID);
        /// <summary>
        /// Lookup by either IDs or names in one call; the result is what the server matches from
        /// both collections.
        /// </summary>
        CurrencyFormatList GetCurrencyFormatsByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        CurrencyFormatList GetCurrencyFormats();
        CustomQueryList GetCustomQueries();
        CustomQueryList GetCustomQueriesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        /// <summary>
        /// Returns a Stream, so the caller owns it and must dispose it after reading the query
        /// data.
        /// </summary>
        System.IO.Stream GetCustomQueryData(long id);

        /// <summary>
        /// Get DocumentTypeGroups associated with ids or names
        /// </summary>
        /// <param name="ids">Ids to get</param>
        /// <param name="names">Names to get</param>
        /// <param name="globalList">DocumentTypeGroupList containing global DocumentTypeGroups, document type group will always be populated, application might return null</param>
        /// <returns>DocumentTypeGroupList with DocumentTypeGroupS associated with the ids or names given</returns>
        DocumentTypeGroupList GetDocumentTypeGroupsByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names,
            out DocumentTypeGroupList globalList);

        /// <summary>
        /// Get list of DocumentTypeGroups for the session
        /// </summary>
        /// <param name="globalList">DocumentTypeGroupList containing global DocumentTypes, document type group will always be populated, application might return null</param>
        /// <returns>DocumentTypeGroupList containing list of DocumentTypeGroups for session</returns>
        DocumentTypeGroupList GetDocumentTypeGroups(
            out DocumentTypeGroupList globalList);

        /// <summary>
        /// Returns the privilege flags themselves, whereas CheckDocumentTypePermission only answers
        /// yes or no for a given set of flags.
        /// </summary>
        DocumentTypePrivileges GetDocumentTypePrivileges(long documentTypeID);

        /// <summary>
        /// Get list of DocumentTypes for session
        /// </summary>
        /// <param name="globalList">DocumentTypeList containing global DocumentTypes, document type group will always be populated, application might return null</param>
        /// <returns>DocumentTypeList containing the DocumentTypes available</returns>
        DocumentTypeList GetDocumentTypes(
            out DocumentTypeList globalList);

        /// <summary>
        /// Get list of available DocumentTypes associated with ids or names
        /// </summary>
        /// <param name="docTypeIDs">ids of document types to return</param>
        /// <param name="docTypeNames">names of document types to return</param>
        /// <param name="documentTypeListCount">The number of ids and names</param>
        /// <param name="globalDocTypes">DocumentTypeList containing global DocumentTypes, document type group will always be populated, application might return null</param>
        /// <returns>DocumentTypeList containing list of DocumentTypes associated with the ids and names</returns>
        DocumentTypeList GetDocumentTypesByIDsAndNames(
            System.Collections.Generic.ICollection<long> docTypeIDs,
            System.Collections.Generic.ICollection<string> docTypeNames,
            out int documentTypeListCount,
            out DocumentTypeList globalDocTypes);

        EFormTemplateList GetEFormTemplates();

        /// <summary>
        /// Returns the lock already held on the document, as distinct from LockDocument, which
        /// takes a new one.
        /// </summary>
        DocumentLock GetExistingLock(Document doc);
        FileTypeList GetFileTypesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        FileTypeList GetFileTypes();
        /// <summary>
        /// Like the other lookups with a global out list, the global keysets come back separately
        /// from the session's own list.
        /// </summary>
        KeysetList GetKeysetsByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names,
            out KeysetList globalList);
        KeysetList GetKeysets(out KeysetList globalKeysetList);
        KeywordDataSet GetKeywordDataSet(long keywordTypeID);
        /// <summary>
        /// Takes a partial value, so callers can fill drop-down choices while the user is still
        /// typing.
        /// </summary>
        KeywordDataSet GetKeywordDropDownValues(long ktID, string partialValue);
        KeywordRecordTypeList GetKeywordRecordTypesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        KeywordRecordTypeList GetKeywordRecordTypes();
        KeywordTypeList GetKeywordTypesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);

        /// <summary>
        /// Get the default value for a keyword type for a document type
        /// </summary>
        /// <param name="keywordTypeID">id of the keyword type</param>
        /// <param name="documentTypeID">id of the document type</param>
        /// <returns>the default value of the keyword type for the document type</returns>
        string GetKeywordTypeDefaultValueForDocumentType(long keywordTypeID,
            long documentTypeID);

        KeywordTypeList GetKeywordTypes();
        NoteTypeList GetNoteTypesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names,
            out NoteTypeList globalList);
        NoteTypeList GetNoteTypes(out NoteTypeList globalList);
        RoleList GetRolesByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names);
        RoleList GetRoles();
        /// <summary>
        /// Either userId or userName can identify the user; allowDeleted lets deleted users be
        /// returned, and isGlobal reports whether the user came from the global list.
        /// </summary>
        User GetUser(long userId, string userName, bool allowDeleted, out bool isGlobal);
        UserGroupList GetUserGroupsByIdsOrNames(
            System.Collections.Generic.ICollection<long> ids,
            System.Collections.Generic.ICollection<string> names,
            out UserGroupList globalList);
        UserGroupList GetUserGroups();
        UserList GetUsers();
        /// <summary>
        /// Each call that takes a lock here should be paired with UnlockDocument, which takes only
        /// the document ID and reports through its bool whether the unlock happened.
        /// </summary>
        DocumentLock LockDocument(Document doc);
        /// <summary>
        /// Turns page data into streamed files ahead of a store call that consumes them.
        /// </summary>
        Meldanix.Types.StreamedFileList PrepareStreams(
            System.Collections.Generic.IEnumerable<PageData> pageData);
        void PurgeDocument(Document doc, PurgeFlags purgeFlags);
        Document Reindex(ReindexProperties properties);
        Document ReindexRendition(ReindexRenditionProperties properties);
        /// <summary>
        /// The store methods that take page data upload page content together with the properties;
        /// StoreDocument for an eForm and StoreRedaction take properties only.
        /// </summary>
        Document StoreDocument(
            System.Collections.Generic.IEnumerable<PageData> pageDataList,
            StoreNewDocumentProperties props);
        Document StoreDocument(StoreNewEFormProperties props);
        Document StoreEFormRevision(System.Collections.Generic.IEnumerable<PageData> pageDataList, 
            StoreEFormRevisionProperties props);
        Document StoreRedaction(StoreRedactionProperties props);
        Document StoreRendition(
            System.Collections.Generic.IEnumerable<PageData> pageDataList,
            StoreRenditionProperties props);
        Document StoreRevision(
            System.Collections.Generic.IEnumerable<PageData> pageDataList,
            StoreRevisionProperties props);
        bool UnlockDocument(long docID);

        /// <summary>
        /// Validates that the given value is valid for the specified KeywordType.
        /// </summary>
        /// <param name="keywordTypeID">The ID of the KeywordType for which to validate the value.</param>
        /// <param name="value">The value to be validated.</param>
        /// <returns>Whether the given value is valid for the specified KeywordType.</returns>
        bool ValidateKeywordValue(long keywordTypeID, string value);

    }
}
