// Stand-in for Datalogics.PDFL.RectSegment: a rectangle segment of a path. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class RectSegment : Segment
    {
        public Point Point { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}
