// Stand-in for Datalogics.PDFL.LinkAnnotation: a link annotation. No PDF engine stands behind it.
using System;
using System.Collections.Generic;

namespace Datalogics.PDFL
{
    public class LinkAnnotation : Annotation
    {
        public LinkAnnotation(Page page, Rect rect) : base(page, "Link", rect) { }
        public Action Action { get; set; }
        public HighlightStyle Highlight { get; set; }
        public ViewDestination Destination { get; set; }
    }
}
