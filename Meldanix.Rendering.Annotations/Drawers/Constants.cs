/*
 * Holds integer constants shared at internal scope by the annotation drawers.
 */
namespace Meldanix.Rendering.Annotations.Drawers
{
    internal static class Constants
    {
        internal const int ANNOTATION_WEIGHT = 2;
        internal const int MIN_ARROWS_SCALE = 3;
        internal const int PDF_LINE_WIDTH = 1;
    }
}
