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
        /// <summary>The smallest rectangle holding the four corners.</summary>
        public Rect ToRect()
        {
            Point[] corners = { TopLeft, TopRight, BottomLeft, BottomRight };
            double left = double.MaxValue, bottom = double.MaxValue, right = double.MinValue, top = double.MinValue;
            foreach (Point corner in corners)
            {
                if (corner == null) continue;
                left = Math.Min(left, corner.H);
                right = Math.Max(right, corner.H);
                bottom = Math.Min(bottom, corner.V);
                top = Math.Max(top, corner.V);
            }
            return left > right ? new Rect() : new Rect(left, bottom, right, top);
        }
        public virtual void Dispose() { }
    }
}
