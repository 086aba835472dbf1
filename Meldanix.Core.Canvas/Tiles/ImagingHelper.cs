using System.Collections.Generic;

namespace Meldanix.Core.Canvas.Tiles
{
    /// <summary>
    /// The client product codes whose concurrent registration gives a workstation an imaging
    /// licence: the production and desktop document imaging clients.
    /// </summary>
    public static class ImagingHelper
    {
        public static readonly IEnumerable<ClientProductCode> ClientProductCodesForImaging = new[]
        {
            ClientProductCode.ProductionDocumentImagingTwain,
            ClientProductCode.ProductionDocumentImagingKofaxOrTwain,
            ClientProductCode.ProductionDocumentImagingIsisOrTwain,
            ClientProductCode.ProductionDocumentImagingIsis,
            ClientProductCode.DesktopDocumentImagingUnlimited,
            ClientProductCode.DesktopDocumentImaging200pph,
            ClientProductCode.DesktopDocumentImaging30ppm,
            ClientProductCode.DesktopDocumentImaging15ppm
        };
    }
}
