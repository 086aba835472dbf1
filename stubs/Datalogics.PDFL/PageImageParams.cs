// Stand-in for Datalogics.PDFL.PageImageParams: the parameters of a page image. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PageImageParams
    {
        public ImageType ImageType { get; set; }
        public int HorizontalResolution { get; set; }
        public int VerticalResolution { get; set; }
        public int PixelWidth { get; set; }
        public int PixelHeight { get; set; }
        public SmoothFlags Smoothing { get; set; }
    }
}
