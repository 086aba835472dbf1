using System.IO;
using Meldanix.PlatterManagement;

namespace Meldanix.Core.PlatterManagement;

/// <summary>
/// Interface to define the Retrieval functionality of the PlatterManagement module in core
/// </summary>
public interface IRetrieval
{
    /// <summary>
    ///     returns a URL for the physical platter where the page data is stored.
    /// </summary>
    /// <param name="page">The document page to resolve the url for</param>
    Url ResolveUrl(DocumentPage page);

    /// <summary>
    /// Returns a stream to the physical platter where the page data is stored.
    /// </summary>
    /// <param name="page">Page to retrieve</param>
    /// <returns>Stream to the physical platter where the page data is stored</returns>
    Stream GetStream(DocumentPage page);

    /// <summary>
    /// Returns a stream to a file containing the document page.  The document page might
    /// be stored in a container file ... this method returns the entire file, not just the page.
    /// </summary>
    /// <param name="page">Page to retrieve</param>
    /// <returns>Stream to a file containing the document page.</returns>
    Stream GetFileStream(DocumentPage page);

    /// <summary>
    /// Gets a document stream for a page of a document
    /// </summary>
    /// <param name="page">Page of document to retrieve</param>
    /// <returns>Document stream to the page</returns>
    Stream GetDocStream(DocumentPage page);

    /// <summary>
    /// Opens a stream for reading from the specified file path.
    /// </summary>
    /// <param name="filepath">Path to the file to open</param>
    /// <returns>Opened stream for reading from the file path</returns>
    Stream OpenFileReadStream(string filepath);
}
