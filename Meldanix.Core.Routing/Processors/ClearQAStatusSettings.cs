using System;

namespace Meldanix.Core.Routing.Processors
{
    /// <summary>
    /// The QA states that the Clear QA Status process clears, as flags of its custom batch
    /// processing configuration.
    /// </summary>
    [Flags]
    public enum ClearQAStatusSettings : long
    {
        QAReviewStatus = 0x01,
        ManagerResolutionStatus = 0x02,
        ReIndexQAStatus = 0x04,
        RescanDocument = 0x08,
        RescanPage = 0x10,
        ScanAdditionalPages = 0x20,
        // The names the configuration repository (120) gives these states.
        ClearQAReview = QAReviewStatus,
        ClearManagerResolution = ManagerResolutionStatus,
        ClearReIndex = ReIndexQAStatus,
        ClearReScanDocument = RescanDocument,
        ClearReScanPage = RescanPage,
        ClearScanAddPages = ScanAdditionalPages,
    }
}
