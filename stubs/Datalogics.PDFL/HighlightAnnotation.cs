// Stand-in for Datalogics.PDFL.HighlightAnnotation: a highlight annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class HighlightAnnotation : Annotation
    {
        public HighlightAnnotation(Page page, System.Collections.Generic.IList<Quad> quads) : base(page, "Highlight", new Rect()) { Quads = quads; }
        public System.Collections.Generic.IList<Quad> Quads { get; set; }
    }
}
