/*
 * Draws a two-point polyline from the converted start point to the end point, with an open arrow
 * at the end point only.
 */
using System.Collections.Generic;
using Datalogics.PDFL;

namespace Meldanix.PDF.Annotations
{
    internal class LineAnnotation : PDFAnnotation<PolyLineAnnotation>, ILineAnnotation
    {
        protected override void createAnnotation()
        {
            // StartPoint and EndPoint were already converted to PDF coordinates by Initialize,
            // which calls this method only after setting them.
            Point start = StartPoint;
            Point end = EndPoint;
            List<Point> points = new List<Point>();
            points.Add(start);
            points.Add(end);
            Annotation = new PolyLineAnnotation(DatalogicsPage, BoundingBox, points);
            Annotation.EndPointEndingStyle = LineEndingStyle.OpenArrow;
        }

        public void SetWidth(double width)
        {
            // Sets the line width on the underlying annotation. It can be changed any time before
            // Dispose regenerates the appearance.
            Annotation.Width = width;
        }
    }
}
