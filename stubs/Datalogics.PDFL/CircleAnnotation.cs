// Stand-in for Datalogics.PDFL.CircleAnnotation: a circle annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class CircleAnnotation : Annotation
    {
        public CircleAnnotation(Page page, Rect rect) : base(page, "Circle", rect) { }
    }
}
