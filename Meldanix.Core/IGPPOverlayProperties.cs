using System.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// Overlay options plus a scale factor; for example, a scale of 0.5 halves document coordinates
    /// to reach the overlay.
    /// </summary>
    public interface IGPPOverlayProperties: IOverlayProperties
    {
        /// <summary>
        /// The scaling factor to convert document to overlay scale
        /// </summary>
        SizeF DocumentToOverlayScale { get; set; }
    }
}
