/*
 * Records, within a session, that a document was released.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services.Logging
{
    internal interface ILoggingProvider
    {
        void LogDocumentReleased(Session session, Meldanix.Core.Document document);
    }
}
