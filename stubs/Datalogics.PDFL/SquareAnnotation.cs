// Stand-in for Datalogics.PDFL.SquareAnnotation: a square annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class SquareAnnotation : Annotation
    {
        public SquareAnnotation(Page page, Rect rect) : base(page, "Square", rect) { }
    }
}
