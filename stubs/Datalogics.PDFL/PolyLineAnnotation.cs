// Stand-in for Datalogics.PDFL.PolyLineAnnotation: a polyline annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class PolyLineAnnotation : Annotation
    {
        public PolyLineAnnotation(Page page, Rect rect, System.Collections.Generic.IList<Point> vertices) : base(page, "PolyLine", rect) { Vertices = vertices; }
        public System.Collections.Generic.IList<Point> Vertices { get; set; }
        public LineEndingStyle EndPointEndingStyle { get; set; }
    }
}
