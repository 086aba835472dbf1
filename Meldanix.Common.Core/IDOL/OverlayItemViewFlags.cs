/*
 * Bits for showing PCL, image and text overlays on view, on default check view and on print,
 * combinable into one value.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum OverlayItemViewFlags {
        PCLOverlayOnView = 0x1,
        ImageOverlayOnView = 0x2,
        PCLOverlayDefCheckView = 0x4,
        ImageOverlayDefCheckView = 0x8,
        TextOverlayOnView = 0x10,
        ImageOverlayOnPrint = 0x20,
    }
}
