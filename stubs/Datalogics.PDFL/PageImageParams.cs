// Stand-in for Datalogics.PDFL.PageImageParams: the parameters of a page image. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PageImageParams : IDisposable
    {
        public ImageType ImageType { get; set; }
        public double HorizontalResolution { get; set; }
        public double VerticalResolution { get; set; }
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }
        public SmoothFlags Smoothing { get; set; }
        public virtual void Dispose() { }
        public ColorSpace ImageColorSpace { get; set; }
        public DrawFlags PageDrawFlags { get; set; }
        public bool BypassCopyPerm { get; set; }
    }
}
