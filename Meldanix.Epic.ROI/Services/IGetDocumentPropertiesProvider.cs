/*
 * Chooses the retrieval properties for a rendition within a session, and determines a rendition's
 * content type.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IGetDocumentPropertiesProvider
    {
        GetDocumentProperties DetermineGetDocumentProperties(Session session, Rendition rendition);
        ContentType DetermineContentType(Meldanix.IRendition rendition);
    }
}
