// Stand-in for Datalogics.PDFL.FreeTextAnnotation: a free text annotation. No PDF engine stands behind it.
using System;

namespace Datalogics.PDFL
{
    public class FreeTextAnnotation : Annotation
    {
        public FreeTextAnnotation(Page page, Rect rect, string contents) : base(page, "FreeText", rect) { Contents = contents; }
        public double FontSize { get; set; }
        public string FontFace { get; set; }
        public Color TextColor { get; set; }
    }
}
