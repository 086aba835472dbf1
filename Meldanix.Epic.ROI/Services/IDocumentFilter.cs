/*
 * Decides, within a session, whether a given document may be released.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IDocumentFilter
    {
        bool IsReleasable(Session session, Meldanix.IDocument document);
    }
}
