/*
 * Looks up a document's data, its MIME types and streams, by document ID within a session.
 */
using Meldanix.Core;
using Meldanix.Epic.ROI.Services.Models;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IDocumentDataProvider
    {
        IDocumentData GetDocumentData(Session session, long documentID);
    }
}
