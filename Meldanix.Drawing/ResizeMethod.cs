namespace Meldanix.Drawing;

/// <summary>
/// Zero means no resize.
/// </summary>
public enum ResizeMethod : long
{
    None = 0L,
    Resize = 1L,
    ResizeWithInterpolation = 2L,
    ResizeBicubic = 3L,
    ResizeGray = 4L,
    CreateThumbnail = 5L,
    FitWithBicubicInterpolation = 6,
    FitWithInterpolation = 7,
    FitWithoutInterpolation = 8,
    GrayConversion = 9,
    Pixels = 10,
    // The thumbnail viewer's name: fit the image within the extent.
    FitToExtent = FitWithInterpolation,
    // The Canvas viewer's name: fit the image within the given size.
    Bestfit = FitWithInterpolation,
}
