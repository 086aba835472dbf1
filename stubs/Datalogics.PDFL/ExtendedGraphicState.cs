// Stand-in for Datalogics.PDFL.ExtendedGraphicState: an extended graphic state. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class ExtendedGraphicState : IDisposable
    {
        public double OpacityForStroking { get; set; }
        public double OpacityForOtherThanStroking { get; set; }
        public BlendMode BlendMode { get; set; }
        public void Dispose() { }
    }
}
