/*
 * Wraps a PDFL circle annotation that fills the converted bounding box, so the ellipse is
 * inscribed in that rectangle.
 */
using Datalogics.PDFL;

namespace Meldanix.PDF.Annotations
{
    internal class EllipseAnnotation : PDFAnnotation<CircleAnnotation>, IEllipseAnnotation
    {
        protected override void createAnnotation()
        {
            Annotation = new CircleAnnotation(DatalogicsPage, BoundingBox);
        }
    }
}
