namespace Meldanix.Core
{
    /// <summary>
    /// Image properties of one page's data, as rendered or as stored.
    /// </summary>
    public class PageImageProperties
    {
        /// <summary>
        /// Gets or sets whether the data is the stored image, not rendered again.
        /// </summary>
        public bool IsRawImage { get; set; }

        public long CompressionQuality { get; set; }

        public long ColorFormat { get; set; }

        public int CurrentBitDepth { get; set; }

        public int OriginalBitDepth { get; set; }

        public long ImageHeight { get; set; }

        public long ImageWidth { get; set; }

        public long OriginalHeight { get; set; }

        public long OriginalWidth { get; set; }

        /// <summary>
        /// Gets or sets whether the image was reduced in quality from its source.
        /// </summary>
        public bool IsQualityReduced { get; set; }

        public long HorizontalDPI { get; set; }

        public long VerticalDPI { get; set; }

        public PageRotation PageRotation { get; set; }

        public PageFlip PageFlip { get; set; }
    }
}
