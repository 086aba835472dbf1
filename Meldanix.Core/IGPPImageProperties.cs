using Meldanix.Drawing;
using Meldanix.StateStore;

namespace Meldanix.Core
{
    /// <summary>
    /// Specific properties used in retrieving an image type page.
    /// </summary>
    public interface IGPPImageProperties
    {
        /// <summary>
        /// This parameter causes a failure if a non-image page is encountered in the document.
        /// </summary>
        bool IgnoreRendering { get; set; }
        /// <summary>
        /// Whether or not we want to attempt to get an inverted image.
        /// </summary>
        bool InvertImage { get; set; }
        /// <summary>
        /// Whether or not to return the raw document instead of the annotated document.  Useful for document metadata (thumbnails)
        /// </summary>
        bool ReturnRawImageIfPossible { get; set; }
        /// <summary>
        /// If the info cache should be used when retrieving a tiff image.
        /// </summary>
        bool UseTiffInfoCache { get; set; }
        /// <summary>
        /// Whether image masks are drawn on the rendered page.
        /// </summary>
        bool RenderImageMasks { get; set; }
        /// <summary>
        /// Rendering dots per inch ... should always be set explicitly.
        /// </summary>
        int DotsPerInch { get; set; }
        /// <summary>
        /// Quality setting 1-100.
        /// </summary>
        long CompressionQuality { get; set; }
        /// <summary>
        /// Rotation of the page.
        /// </summary>
        Meldanix.PageRotation PageRotation { get; set; }
        /// <summary>
        /// Easier way to get a simple resize/clip without a WVT serious resize control.
        /// </summary>
        Meldanix.Drawing.ResizeStyle ResizeInformation { get; set; }
        /// <summary>
        /// ImageRenderingStrategy when getting an image type
        /// </summary>
        ImageRenderingStrategy RenderingStrategy { get; set; }
        /// <summary>
        /// PageType to return from Get Page.  Required prior to calling GetPage.
        /// </summary>
        GetPageProperties.PageType ReturnPageType { get; set; }
    }
}
