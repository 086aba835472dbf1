/*
 * Returns a document's note data, as a stream with its MIME type, within a session.
 */
using Meldanix.Core;
using Meldanix.Epic.ROI.Services.Models;

namespace Meldanix.Epic.ROI.Services
{
    internal interface INoteDataProvider
    {
        IStreamData GetNoteData(Session session, Document document);
    }
}
