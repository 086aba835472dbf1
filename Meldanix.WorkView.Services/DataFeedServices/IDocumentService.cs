/*
 * Contract for loading a document by its handle, passed as a string. The overloads take an
 * optional image size, or a page index together with an image size. A third method, named for
 * Base64, takes the same page index and image size.
 */
using System.Threading.Tasks;

using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.DataFeedServices
{
    public interface IDocumentService
    {
        Task<DocumentModel> FetchByDocHandle(string docHandle, long? imageSize = null);

        Task<DocumentModel> FetchByDocHandle(string docHandle, long pageIndex, long imageSize);

        Task<DocumentModel> FetchByDocHandleWithBase64(string docHandle, long pageIndex, long imageSize);
    }
}
