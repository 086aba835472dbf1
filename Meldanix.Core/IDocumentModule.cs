using Meldanix.Authentication;
using Meldanix.Common.Core.Keywords;
using Meldanix.Impersonation;
using System;
using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Locking, reindex property merging and privilege checks for documents.
    /// </summary>
    public interface IDocumentModule
    {
        /// <summary>
        /// This method provides a way to check if a specific session ID has locked a specific document
        /// </summary>
        /// <param name="document">The document to check if a lock exists for.</param>
        /// <returns>True if the document is locked by the current session ID, false otherwise.</returns>
        bool UserSessionHasDocumentLocked(Document document);

        /// <summary>
        /// This method will check to see if the current session has a lock on the document and if it does
        /// not, will throw an exception.
        /// </summary>
        /// <param name="document">The document to check for lock</param>
        void ThrowIfUserSessionDoesNotHaveDocumentLocked(Document document);

        /// <summary>
        /// This will return a Document type object that corresponds to the provided Id. An exception will
        /// be thrown if the id is invalid.
        /// </summary>
        /// <param name="documentTypeId">The document type Id to search for.</param>
        /// <returns>A DocumentType object.</returns>
        DocumentType GetDocumentTypeFromId(long documentTypeId);

        /// <summary>
        /// This method will return a list of Meldanix.FileType values that are allowed to be used with the
        /// specified documentTypeId. This list is returned with the original file type id always being the first
        /// index in the list, and then the rest of the file ids will be ordered by the default name of the file type.
        /// </summary>
        /// <param name="documentTypeId"></param>
        /// <param name="originalFileTypeId"></param>
        /// <returns></returns>
        List<Meldanix.FileTypes> GetAllowedFileTypesList(long documentTypeId, long originalFileTypeId);

        /// <summary>
        /// This method will combine the available properties from multiple potential sources and return a DocumentStorageProperties object
        /// filled with the properties from all the possible values, favoring the reindex properties over the original document's property
        /// object.
        /// </summary>
        /// <param name="reindexProps">The values provided in the reindexing operation that was used to create the document storage properties object.</param>
        /// <param name="sourceDocument">The document to be reindexed</param>
        /// <param name="records">The new Keyword records that will be used in the reindexed object.</param>
        /// <param name="documentTypeId">The new Document Type Id the document will be reindexed to.</param>
        /// <param name="documentDate">The new document date input by the user.</param>
        /// <param name="fileTypeId">The new FileType to change the document to.</param>
        /// <param name="revisionId">The new Revision Id of the document.</param>
        /// <param name="originalFileTypeId">The original FileType of the document.</param>
        /// <param name="addDocumentToWorkflow">A boolean indicating if the document should be added to a workflow queue after reindexing</param>
        /// <returns>A new DocumentStorageProperties object filled with the new/old values of document.</returns>
        DocumentStorageProperties GetDocumentPropertiesForReindex(
            DocumentStorageProperties reindexProps,
            Document sourceDocument,
            KeywordRecordList records,
            long documentTypeId,
            long documentDate,
            long fileTypeId,
            long revisionId,
            long originalFileTypeId,
            bool addDocumentToWorkflow);

        /// <summary>
        /// This method will take a DocumentStorageProperties object determine if it should be stored to the database or retained in memory
        /// depending on the size of the property values in the object. After determining the method to store it, it will
        /// create the required objects to retain that information when saving so that the backend can have the values availble during the store request.
        /// </summary>
        /// <param name="reindexProps">The object with all the values to be stored.</param>
        /// <param name="sourceDocument">The document being stored/reindexed</param>
        /// <param name="records">The keyword records on the document</param>
        /// <param name="parentDocId">The parentDocId of the document</param>
        /// <param name="documentId">The document Id of the incoming document.</param>
        /// <param name="saveMode">What mode the save is going to use.</param>
        /// <param name="comment">Comment to include with the reindex.</param>
        void DecideHowToStoreDocumentPropertiesObjectAndStoreOnDocument(DocumentStorageProperties reindexProps, Document sourceDocument, KeywordRecordList records, long parentDocId, long documentId, string saveMode, string comment);

        /// <summary>
        /// This method will verify that the current user has the Reindex privilege and throw an exception if they do not.
        /// </summary>
        /// <param name="documentPrivilege">Indicates what privileges objects the user has, which contains the Reindex (ChangeDocType) value.</param>
        /// <param name="document">The document being reindexed.</param>
        void ThrowIfUserDoesNotHaveReindexPrivilege(DocumentPrivilege documentPrivilege, Document document);
    }
}
