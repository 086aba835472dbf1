using System.IO;
using System.Text;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface to define the Functionality of the Platter Management Module
/// </summary>
public interface IPlatterManagement
{
    /// <summary>
    ///     Copy a single page to a diskgroup. The page must exist by way of a TTD supported file system.
    /// </summary>
    /// <param name="diskgroupId">Diskgroup ID to copy the page to</param>
    /// <param name="pageData">PageData of the page being copied</param>
    /// <param name="fileType">File type of the document page being copied</param>
    /// <param name="explicitEncoding">The encoding to use</param>
    /// <returns>Storage ref to the newly copied page</returns>
    StorageRef CopyPageToDiskgroup(long diskgroupId, PageData pageData, FileType fileType, Encoding explicitEncoding);

    /// <summary>
    /// Commits a single rendition
    /// </summary>
    /// <param name="rendition">Rendition to commit</param>
    void CommitRendition(Rendition rendition);

    /// <summary>
    /// Commits a single document
    /// </summary>
    /// <param name="document">Document to commit</param>
    void CommitDocument(Document document);

    /// <summary>
    /// Commits a single page
    /// </summary>
    /// <param name="page">Page to commit</param>
    void CommitPage(DocumentPage page);

    /// <summary>
    /// Promotes all platters from a given diskgroup
    /// </summary>
    /// <param name="diskgroupId">Diskgroup ID to promote</param>
    void PromoteDiskgroup(long diskgroupId);

    /// <summary>
    ///     returns a URL for the physical platter where the page data is stored.
    /// </summary>
    /// <param name="page">The document page to resolve the url for</param>
    Url ResolveUrl(DocumentPage page);

    /// <summary>
    /// Returns a stream to the physical platter where the page data is stored.
    /// </summary>
    /// <param name="page">Page to retrieve</param>
    Stream GetStream(DocumentPage page);

    /// <summary>
    /// Returns a stream to a file containing the document page.
    /// </summary>
    /// <param name="page">Page to retrieve</param>
    Stream GetFileStream(DocumentPage page);

    /// <summary>
    /// Gets a document stream for a page of a document
    /// </summary>
    /// <param name="page">Page of document to retrieve</param>
    Stream GetDocStream(DocumentPage page);

    /// <summary>
    ///     Deletes the page info from the platters it was found on.
    /// </summary>
    /// <param name="page">the document page to 'remove' from files</param>
    /// <param name="bSecure">true if the file should be deleted securely</param>
    void DeletePageFromAllPlatters(DocumentPage page, bool bSecure = false);

    /// <summary>
    /// Opens a temporary cache file for access
    /// Will throw a TemporaryCacheException if the file cannot be opened.
    /// </summary>
    /// <param name="tempCacheNum">Temp Cache number</param>
    /// <param name="keyIdentifier">The key identifier, which will be hashed into the file path</param>
    /// <param name="fullFilePath">The file name, appended to Hashed path</param>
    /// /// <param name="forWriting">Whether the file is being opened for writing (true) or reading (false)</param>
    /// <param name="encrypted">Whether the file should be encrypted when reading/writing</param>
    /// <returns>File stream where the contents of the file can be read or written</returns>
    Stream OpenTempCacheFile(long tempCacheNum, long keyIdentifier, string fullFilePath, bool forWriting, bool encrypted);
}
