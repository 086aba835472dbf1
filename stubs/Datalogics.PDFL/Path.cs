// Stand-in for Datalogics.PDFL.Path: a path element. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class Path : Element
    {
        public IList<Segment> Segments { get; } = new List<Segment>();
        public GraphicState GraphicState { get; set; }
        public PathPaintOpFlags PaintOp { get; set; }
        public void MoveTo(Point point) { }
        public void AddLine(Point point) { }
        public void AddCurve(Point control1, Point control2, Point end) { }
        public void ClosePath() { }
    }
}
