namespace Meldanix.PDF
{
    /// <summary>
    /// How a PDF page is rendered to an image: its resolution, whether it is reduced to black and
    /// white, and the size in pixels that its longer edge may not exceed (0 for no limit).
    /// </summary>
    public class ImageRenderingProperties
    {
        public long DotsPerInch { get; set; }

        public bool ForceBlackAndWhite { get; set; }

        public long ResizeHeight { get; set; }

        public long ResizeWidth { get; set; }
    }
}
