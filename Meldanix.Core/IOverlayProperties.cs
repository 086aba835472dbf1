/*
 * Overlay choices shared by the page and document retrieval options.
 */
namespace Meldanix.Core
{
    public interface IOverlayProperties
    {
        bool OverlayAllPages { get; set; }
        OverlaySetting OverlaySettings { get; set; }
        OverlayType OverlayType { get; set; }
    }
}
