/*
 * Opens a content stream for a rendition within a session.
 */
using Meldanix.Core;
using System.IO;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IDocumentStreamProvider
    {
        Stream GetDocumentStream(Session session, Rendition rendition);
    }
}
