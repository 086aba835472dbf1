using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// Properties controlling the generation of images.
    /// </summary>
    public class GPPImageProperties : IGPPImageProperties
    {
        /// <summary>
        /// Starts at the library default so a rejected value leaves a usable quality.
        /// </summary>
        private long _compressionQuality = ImageUtility.DefaultCompression;

        /// <summary>
        /// Constructs a GPPImageProperties.
        /// </summary>
        internal GPPImageProperties()
        {
            // Defaults to the original page data with no TIFF info cache, no raw image shortcut
            // and no rendering strategy.
            ReturnPageType = GetPageProperties.PageType.PageData;
            UseTiffInfoCache = false;
            ReturnRawImageIfPossible = false;
            RenderingStrategy = ImageRenderingStrategy.None;
        }

        /// <summary>
        /// Gets or sets the page type. Only applicable for renditions created with 
        /// Document Management Services version 7.0 and later.
        /// </summary>
        public Core.GetPageProperties.PageType ReturnPageType { get; set; }

        /// <summary>
        /// Gets or sets whether to cache the tiff info when converting a TIFF image 
        /// to JPEG or GIF.
        /// </summary>
        public bool UseTiffInfoCache { get; set; }

        /// <summary>
        /// Gets or sets whether or not to return an image that can be rendered natively
        /// (TIFF, JPEG, GIF, or PNG) when the rendition is an image.
        /// </summary>
        public bool ReturnRawImageIfPossible { get; set; }

        /// <summary>
        /// Gets or sets whether or not to render image masks.
        /// </summary>
        public bool RenderImageMasks { get; set; } = true;

        /// <summary>
        /// Gets or sets the quality of the image. Valid range is 1-100. Defaults to 75.
        /// </summary>
        /// <remarks>
        /// This currently only applies to JPEG and progressive JPEG compression.
        /// </remarks>
        public long CompressionQuality
        {
            get { return _compressionQuality; }
            // Only 1 to 100 is stored; other values are dropped and the previous quality is kept.
            set { if (value > 0 && value <= 100) _compressionQuality = value; }
        }

        /// <summary>
        /// Gets or sets the rendering strategy used when returning images.
        /// </summary>
        public ImageRenderingStrategy RenderingStrategy { get; set; }

        /// <summary>
        /// The DPI to be used when rendering images.
        /// </summary>
        public int DotsPerInch { get; set; }

        /// <summary>
        /// Gets or set whether to invert the image.
        /// </summary>
        public bool InvertImage { get; set; }

        /// <summary>
        /// Gets or sets the PageRotation info.
        /// </summary>
        public PageRotation PageRotation { get; set; }

        /// <summary>
        /// Gets or sets the resize info.
        /// </summary>
        public ResizeStyle ResizeInformation { get; set; }

        /// <summary>
        /// Gets or sets whether to ignore the rendering and just return a white square.
        /// </summary>
        public bool IgnoreRendering { get; set; }
    }
}
