/*
 * Defines a WCF service contract for walking document types, folders and documents. Every
 * operation also takes a user name, and document content can be fetched as a stream.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace SPSearch
{
    [ServiceContract]
    public interface ISearchService
    {
        [OperationContract]
        List<CrawlableItem> DocIDEnumerator(int FolderId, string username);
    
        /// <summary>
        /// This is the only enumeration filtered by a last-modified date; the others are keyed by a
        /// folder or document type id.
        /// </summary>
        [OperationContract]
        List<DocType> DocTypeIdEnumerator(DateTime DateLastModified, string username);

        [OperationContract]
        List<Folder> FolderIdEnumerator(int DocTypeId, string username);

        [OperationContract]
        List<Folder> GetFoldersFromDocType(int DocTypeId, string username);

        [OperationContract]
        List<CrawlableItem> GetDocsFromFolders(int FolderId, string username);

        [OperationContract]
        CrawlableItem GetDocument(int id, string username);

        /// <summary>
        /// Returns the document's content as a stream rather than as a serialized object.
        /// </summary>
        [OperationContract]
        System.IO.Stream GetDocumentStream(int id, string username);

        [OperationContract]
        Folder GetFolder(int FolderId, string username);

        [OperationContract]
        DocType GetDocumentType(int DocumentTypeId, string username);

        /// <summary>
        /// Checks a batch of item ids for one user in a single call.
        /// </summary>
        [OperationContract]
        long[] CheckUserAccess(int[] itemId, string userName);
    }
}
