using Meldanix.ResponsiveApps.Services.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.ResponsiveApps.Services.Services
{
    /// <summary>
    /// Represents the Content Service.
    /// </summary>
    public interface IContentService
    {
        /// <summary>
        /// Gets the Content based on the documents number of parts.
        /// </summary>
        /// <param name="documentId">the document Id.</param>
        /// <param name="acceptTypes">the accepted mime types.</param>
        /// <param name="part">the content part.</param>
        /// <returns>The document It's content.</returns>
        Task<ContentModel> GetContentAsync(string documentId, IEnumerable<string> acceptTypes, long? part);

        /// <summary>
        /// Gets the Content based on the documents number of parts.
        /// </summary>
        /// <param name="documentId">the document Id.</param>
        /// <param name="acceptTypes">the accepted mime types.</param>
        /// <param name="part">the content part.</param>
        /// <returns>The document It's content.</returns>
        Task<ContentPreviewModel> GetContentPreviewAsync(string documentId, IEnumerable<string> acceptTypes, long? part);
    }
}
