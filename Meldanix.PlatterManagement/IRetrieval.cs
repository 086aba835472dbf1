/*
 * Resolves a page's URL and opens read streams for its file, for its document, or for any file
 * path.
 */
using Meldanix.PlatterManagement.Dependencies;
using System.IO;

namespace Meldanix.PlatterManagement
{
    public interface IRetrieval
    {
        Url ResolveUrl(IDocumentPagePM page);
        Stream GetFileStream(IDocumentPagePM page);
        Stream GetDocStream(IDocumentPagePM page);
        Stream OpenFileReadStream(string filepath);
    }
}
