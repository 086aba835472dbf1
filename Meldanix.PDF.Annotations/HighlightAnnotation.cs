/*
 * Creates a highlight annotation whose single quadrilateral covers the whole converted bounding
 * box.
 */
using System.Collections.Generic;
using Datalogics.PDFL;

namespace Meldanix.PDF.Annotations
{
    internal class HighlightAnnotation : PDFAnnotation<Datalogics.PDFL.HighlightAnnotation>, IHighlightAnnotation
    {
        protected override void createAnnotation()
        {
            // The corners go in upper-left, upper-right, lower-left, lower-right order. This is
            // the order the highlight quad is built with here.
            Quad quad = new Quad(
                new Point(BoundingBox.Left, BoundingBox.Top),
                new Point(BoundingBox.Right, BoundingBox.Top),
                new Point(BoundingBox.Left, BoundingBox.Bottom),
                new Point(BoundingBox.Right, BoundingBox.Bottom));

            Annotation = new Datalogics.PDFL.HighlightAnnotation(DatalogicsPage, new List<Quad>() { quad });
        }
    }
}
