using Meldanix.ShareBaseSdk.Models;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.ShareBaseSdk
{
    /// <summary>
    /// Public entry point for callers of the SDK. Every method takes an optional cancellation token
    /// that defaults to none. Libraries can be looked up by numeric id or by name, and the two
    /// overloads return the same library type. Folder creation either uses the given name or path,
    /// or lets the service choose a unique name. GetFolderAsync throws when the folder is missing,
    /// while TryGetFolderAsync is the form to use when a missing folder is an expected result.
    /// DeleteFolderAsync and PurgeFolderAsync are documented as removing the folder outright with
    /// no recycle bin, so neither should be called to hide something temporarily. For documents,
    /// DeleteDocumentAsync and PurgeDocumentAsync are separate calls, and only the purge is
    /// documented as permanent. Tag search needs both a tag type name and a value, and it is
    /// restricted to the given library. The date filters on GetDocumentsInFolderAsync are optional,
    /// and either end of the range can be left null.
    /// </summary>
    public interface IShareBaseClient
    {
        /// <summary>
        /// Gets a single ShareBase library if it exists.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseLibrary> GetLibraryAsync(long libraryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets a specific shareBase library by name.
        /// </summary>
        /// <param name="withName"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseLibrary> GetLibraryAsync(string withName, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all ShareBase libraries available to the user.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IShareBaseLibrary>> GetLibrariesAsync(CancellationToken cancellationToken = default);

        /// <summary>
        /// Tries to create a folder using the provided name. If a folder with that name already exists, it will
        /// generate a unique name.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> CreateFolderAsync(long libraryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Tries to create a folder in the specified library, using the folder name specified.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="folderName"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> CreateFolderAsync(long libraryId, string folderName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Tries to create a folder using the provided name. If a folder with that name already exists, it will
        /// generate a unique name.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="folderPath">Path to the new folder to create</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> CreateFolderPathAsync(long libraryId, string folderPath, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the ShareBase folder with the specified identifier.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="embedFolders">Optionally set to true to embed folders in the embedded libraries result.</param>
        /// <param name="embedDocuments">Optionally set to true to embed the documents in the embedded libraries result.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> GetFolderAsync(long folderId, bool embedFolders = false, bool embedDocuments = false, CancellationToken cancellationToken = default);
        /// <summary>
        /// Optimistic version of the GetFolderAsync method so exceptions are not thrown if the folder doesn't exist
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="embedFolders"></param>
        /// <param name="embedDocuments"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> TryGetFolderAsync(long folderId, bool embedFolders = false, bool embedDocuments = false,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the ShareBase folder by path from within the specified parent folder
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="folderPath"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseFolder> GetFolderByPathAsync(long libraryId, string folderPath,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all ShareBase folders in the specified parent folder.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IShareBaseFolder>> GetSubFoldersAsync(long folderId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets document information for all documents in the ShareBase folder.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="fromDate">Optionally only get documents changed or created since this date time</param>
        /// <param name="toDate">Optionally only get documents changed or created up to this date time</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IShareBaseDocument>> GetDocumentsInFolderAsync(long folderId, System.DateTime? fromDate = null,
            System.DateTime? toDate = null, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all recursive folders within a library.  Default root if no path is provided is /
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IShareBaseFolder>> GetFoldersInLibraryAsync(long libraryId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all recursive folders within a library.  Default root if no path is provided is /
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="path"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<IShareBaseFolder>> GetFoldersInLibraryAsync(long libraryId,
            string path,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes the folder a provided that has the folderId and all its documents etc.
        /// NOTE: This purges the folder (same as GDPR) - no queueing/containment like recycle bin.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="cancellationToken"></param>
        Task DeleteFolderAsync(long folderId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Same as DeleteFolderAsync in terms of what happens - here in case wire has different functionality - currently
        /// wire does what it's told: delete = put in recycle bin where user has he choice to purge after 24hrs
        /// Purge = No Container/Recover just noise - straight delete like GDPR request it to be
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task PurgeFolderAsync(long folderId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Adds a document to a ShareBase folder.
        /// </summary>
        /// <param name="folderId">The folder identifier to add the document to.</param>
        /// <param name="documentName">The name of the document (ie 'document.tif').</param>
        /// <param name="stream">The stream of data for the document.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseDocument> AddDocumentToFolderAsync(long folderId, string documentName, Stream stream,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Moves the specified document to the specified folder.
        /// </summary>
        /// <param name="document"></param>
        /// <param name="folderId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseDocument> MoveDocumentToFolderAsync(IShareBaseDocument document, long folderId,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new revision of an existing document.
        /// </summary>
        /// <param name="documentId">The document identifier of the document to revise.</param>
        /// <param name="documentName">The new name of the document.</param>
        /// <param name="stream">The new contents of the document.</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseDocument> ReviseDocumentAsync(long documentId, string documentName, Stream stream,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets information about a ShareBase document.
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IShareBaseDocument> GetDocumentAsync(long documentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets the contents of a ShareBase document.
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<Stream> GetDocumentContentsAsync(long documentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Removes the document with the selected identifier
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="cancellationToken"></param>
        Task DeleteDocumentAsync(long documentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Deletes and permanently removes the ShareBase document from the system (cannot be restored).
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task PurgeDocumentAsync(long documentId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a shareable link to a folder inside the ShareBase library.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="options"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<FolderShare> CreateFolderShareAsync(long folderId, SharedFolderOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a shareable link to a document inside the ShareBase library.
        /// </summary>
        /// <param name="documentId"></param>
        /// <param name="options"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<DocumentShare> CreateDocumentShareAsync(long documentId, SharedDocumentOptions options,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all the tag types for the specified library.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="tagTypeName">only returns the tags that match the name passed in (never been into our service - assume we take exact match)</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<ShareBaseTagType>> GetLibraryTagTypesByTagTypeNameAsync(long libraryId, string tagTypeName,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Gets all the tag types for the specified library.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<IEnumerable<ShareBaseTagType>> GetLibraryTagTypesAsync(long libraryId, CancellationToken cancellationToken = default);

        /// <summary>
        /// Creates a new tag type on the specified library.
        /// </summary>
        /// <param name="libraryId"></param>
        /// <param name="tagType"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task<ShareBaseTagType> CreateLibraryTagTypeAsync(long libraryId, ShareBaseTagTypeInput tagType,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Associates the specified tag types to the specified folder.
        /// </summary>
        /// <param name="folderId"></param>
        /// <param name="tagTypeAssociation"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        Task AssociateTagTypesToFolderAsync(long folderId, TagTypeAssociation[] tagTypeAssociation,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// Determines if the provided TagType (By TagTypeName & TagTypeValue both required...
        /// (currently on wire only exact str match, in docs for Range says search by Range... Ex 100-150 Qty, Can't seem to find)
        /// restricts document to library provided
        /// </summary>
        /// <param name="libraryId">Library to query tags agains</param>
        /// <param name="tagTypeValue">Tag Name value pair to search documents on</param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        /// <remarks>uriTemplate = 'api/libraries/{libraryId}/documents?tag={tagTypeName}:{tagTypeValue}',</remarks>
        Task<IEnumerable<IShareBaseDocument>> GetDocumentsInLibraryForTagTypeAsync(long libraryId, ShareBaseTagTypeValue tagTypeValue,
            CancellationToken cancellationToken = default);

        /// <summary>
        /// removes file monitoring from the specified Folder by ID
        /// </summary>
        /// <param name="forFolderWithId">id of folder to have file monitoring removed from, null anotates this folder</param>
        /// <param name="cancellationToken">canceller</param>
        Task RemoveMonitoredTagTypeAssociationsForFolderAsync(long forFolderWithId, CancellationToken cancellationToken = default);
    }
}
