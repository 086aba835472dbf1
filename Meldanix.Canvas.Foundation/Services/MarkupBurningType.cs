/*
 * Names the two ways markup burning treats bitmaps: without redacting them (0) or redacting them
 * (1).
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer;

namespace Meldanix.Canvas.Foundation.Services
{
    internal enum MarkupBurningType
    {
        NonRedactBitmaps = 0,
        RedactBitmaps = 1
    }
}
