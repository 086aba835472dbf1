/*
 * Returns overlay information for a rendition; OverlayInfoStrategy receives this provider.
 */
namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IOverlayProvider
    {
        OverlayInformation GetOverlayInformation(IRendition rendition);
    }
}
