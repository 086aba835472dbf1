// Stand-in for Datalogics.PDFL.WatermarkTextParams: the text of a watermark. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class WatermarkTextParams : IDisposable
    {
        public string Text { get; set; }
        public HorizontalAlignment TextAlign { get; set; }
        public Font Font { get; set; }
        public double FontSize { get; set; }
        public Color Color { get; set; }
        public void Dispose() { }
    }
}
