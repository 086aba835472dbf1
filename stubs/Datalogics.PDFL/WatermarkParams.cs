// Stand-in for Datalogics.PDFL.WatermarkParams: the placement of a watermark. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class WatermarkParams : IDisposable
    {
        public HorizontalAlignment HorizAlign { get; set; }
        public VerticalAlignment VertAlign { get; set; }
        public PageRange TargetRange { get; set; } = new PageRange();
        public double Opacity { get; set; }
        public double Rotation { get; set; }
        public double Scale { get; set; }
        public double HorizValue { get; set; }
        public double VertValue { get; set; }
        public bool ShowOnScreen { get; set; }
        public bool ShowOnPrint { get; set; }
        public bool FixedPrint { get; set; }
        public bool ZOrderTop { get; set; }
        public bool PercentageVals { get; set; }
        public void Dispose() { }
    }
}
