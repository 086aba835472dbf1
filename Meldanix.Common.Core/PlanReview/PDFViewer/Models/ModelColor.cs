namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A markup colour as the viewer keeps it: channels from 0 to 255 and an alpha. An alpha of 0
    /// means no colour is set.
    /// </summary>
    public struct ModelColor
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public bool HasColor => A != 0;

        public double Opacity => A / 255.0;

        public bool OpacityIsPartial => A < 255;
    }
}
