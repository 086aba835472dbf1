// Stand-in for Datalogics.PDFL.Quad: a quadrilateral (highlight region). No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class Quad : IDisposable
    {
        public Quad() { }
        public Quad(Point topLeft, Point topRight, Point bottomLeft, Point bottomRight) { TopLeft = topLeft; TopRight = topRight; BottomLeft = bottomLeft; BottomRight = bottomRight; }
        public Point TopLeft { get; set; }
        public Point TopRight { get; set; }
        public Point BottomLeft { get; set; }
        public Point BottomRight { get; set; }
        public virtual void Dispose() { }
    }
}
