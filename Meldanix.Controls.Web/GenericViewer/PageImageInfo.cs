namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>What the image viewer asks about a page image.</summary>
    internal sealed class PageImageInfo
    {
        public long ActualWidth { get; set; }

        public long ActualHeight { get; set; }

        public long BitsPerPixel { get; set; }

        public long Dpi { get; set; }

        public string ContentType { get; set; }

        public bool QualityReduced { get; set; }
    }
}
