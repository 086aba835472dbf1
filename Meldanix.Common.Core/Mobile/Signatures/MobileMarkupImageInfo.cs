namespace Meldanix.Common.Core.Mobile.Signatures
{
    /// <summary>
    /// A signature image the mobile client places on a page: which uploaded page image holds it
    /// (its index in the uploaded pages), the page, and where and how large it is drawn.
    /// </summary>
    public class MobileMarkupImageInfo
    {
        public long FileId { get; set; }

        public long PageNumber { get; set; }

        public double DPI { get; set; }

        public double ImageWidth { get; set; }

        public double ImageHeight { get; set; }

        public double MarkupLeft { get; set; }

        public double MarkupTop { get; set; }

        public double MarkupWidth { get; set; }

        public double MarkupHeight { get; set; }

        public bool Transparent { get; set; }
    }
}
