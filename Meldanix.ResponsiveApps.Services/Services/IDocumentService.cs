using Meldanix.ResponsiveApps.Services.Models;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Services
{
    /// <summary>
    /// Represents the Document Service.
    /// </summary>
    public interface IDocumentService
    {
        /// <summary>
        /// Gets a document by the Id.
        /// </summary>
        /// <param name="documentId">the document Id.</param>
        /// <returns>The requested document.</returns>
        Task<DocumentModel> GetByIdAsync(string documentId);
    }
}
