/*
 * Decides, within a session, whether a rendition should include its overlay.
 */
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal interface IDocumentPropertiesProvider
    {
        bool ShouldIncludeOverlay(Session session, Rendition rendition);
    }
}
