/*
 * Decides whether a rendition's overlay should be rendered. It fetches only the display
 * information from the document properties and requires both that an overlay exists and that it is
 * set to display automatically.
 */
using Meldanix.Core;
using Meldanix.Epic.Logging;

namespace Meldanix.Epic.ROI.Services
{
    /// <inheritdoc cref="IDocumentPropertiesProvider"/>
    internal sealed class CoreDocumentPropertiesProvider : IDocumentPropertiesProvider
    {
        public bool ShouldIncludeOverlay(Session session, Rendition rendition)
        {
            DocumentProperties.QueryFlags flags = DocumentProperties.QueryFlags.ReturnDisplayInfo;
            DocumentProperties docProps = DocumentProperties.GetDocumentProperties(session, rendition, flags);
            return docProps.DisplayInfo.Overlay && docProps.DisplayInfo.AutoDisplayOverlay;
        }
    }
}
