/*
 * Plain data holder for a signature: two offsets, two scale factors, a point list and an integer
 * list.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Rendering.Annotations
{
    public class Signature
    {
        public long XOffset;
        public long YOffset;
        public double ScaleFactor;
        public double YScaleFactor;
        public List<Point> Points;
        public List<int> Strokes;

    }
}
