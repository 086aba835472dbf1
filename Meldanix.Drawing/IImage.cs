/*
 * Defines a disposable raster image that callers edit in place and then render or save. Most
 * editing members return void and act on the image itself, while CreateCopy, OverlayImage and the
 * two Merge methods duplicate or combine images. Size and bit depth are exposed twice, as current
 * and original values, so an implementation can report both before and after edits. Output goes to
 * a device context handle through RenderToDevice, to a native bitmap handle through CreateBitmap,
 * or through the Save methods to a file, stream or byte array, each driven by ImageSaveProps.
 */
using System;
using System.Drawing;
using System.IO;

namespace Meldanix.Drawing;

public interface IImage : IDisposable
{
    void RenderToDevice(IntPtr hdc, long xOrigin, long yOrigin, int width, int height);

    IntPtr CreateBitmap();

    void MergeImage(IImage sourceImage, ImageOperation rOp, int xPosition, int yPosition);

    void MergeImageAlpha(IImage sourceImage, int left, int top, int opaque);

    IImage CreateCopy();

    bool QualityReduced { get; }

    BitDepth OriginalBitsPerPixel { get; }

    BitDepth CurrentBitsPerPixel { get; }

    Size CurrentSize { get; }

    Size OriginalSize { get; }

    ushort TiffImgBitsPerSample { get; set; }

    ushort TiffImgInverted { get; set; }

    ushort TiffImgOrientation { get; set; }

    BITMAPINFO GetInfo();

    BITMAPINFOHEADER GetBitmapInfoHeader();

    /// <summary>
    /// toOverlaid is an out parameter, so every implementation must assign it before returning,
    /// even when no overlay happens.
    /// </summary>
    IImage OverlayImage(IImage overlayImage, OverlayProperties properties, bool scaleToOverlay, out SizeF toOverlaid);

    long ImageMemorySize(FileStream fileStream);

    void EraseRectangle(int xPosition, int yPosition, int width, int height, Color color, bool eraseInsideRectangle);

    /// <summary>
    /// Reports the crop rectangle through int ref parameters, while SetCropRectangle takes long
    /// values, so passing one to the other needs a narrowing cast.
    /// </summary>
    void GetCropRectangle(ref int xOrigin, ref int yOrigin, ref int width, ref int height);

    void SetCropRectangle(long xOrigin, long yOrigin, long width, long height);

    void PromoteTo8Bits();

    void PromoteTo24Bits();

    void PromoteTo32Bits();

    void SaveToFile(ImageSaveProps props);

    FileStream SaveToFileStream(ImageSaveProps props);

    byte[] SaveToMemory(ImageSaveProps props);

    MemoryStream SaveToMemoryStream(ImageSaveProps props);

    void ColorGray();

    void CreateThumbnail(long newWidth, long newHeight);

    int Deskew();

    void Despeckle(int despeckleValue = 0);

    BitDepth DetectColor();

    void DiffusionColor();

    void DiffusionMono();

    void FlipX();

    void FlipY();

    void Invert();

    void SetRasterOp(GDIRasterOpCode rasterOP);

    void SetDPI(int xDPI, int yDPI);

    void SetXDPI(long xDpi);

    void SetYDPI(long yDpi);

    void Rotate(long nHundredthDegrees);

    void DitherBayerMono();

    void DitherHalftoneMono();

    void DitherMedianCutColor();

    void DitherOctreeColor(BitDepth bpp);

    void DitherThresholdMono(int threshold);

    void Resize(long width, long height);

    void Resize(ResizeMethod method, long newWidth, long newHeight);

    void ResizeBicubic(long width, long height);

    void ResizeOnBounds(ResizeMethod method, long newWidth, long newHeight);

    void ResizeOnHeight(ResizeMethod method, long newHeight);

    void ResizeOnPercentage(ResizeMethod method, long percentage);

    void ResizeOnStyle(ResizeStyle style);

    void ResizeOnWidth(ResizeMethod method, long newWidth);

    void ResizeToGray(long width, long height);

    void ResizeWithInterpolation(long newWidth, long newHeight);
}
