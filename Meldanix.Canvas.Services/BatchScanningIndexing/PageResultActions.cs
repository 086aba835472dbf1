using System;

namespace Meldanix.Canvas.Services.BatchScanningIndexing
{
    /// <summary>
    /// The per-page rescan marks sent to the client in "addPages" ("index:flags|"): pages are to be
    /// scanned before and/or after the page. No caller gives the numbers, so they are the first two bits.
    /// </summary>
    [Flags]
    internal enum PageResultActions
    {
        ScanPagesBefore = 1,
        ScanPagesAfter = 2,
    }
}
