/*
 * Holds a poly markup's type, colours, line width and the ordered points it passes through; the
 * point list is created with the object and only its contents ever change.
 */
using System.Collections.Generic;
using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A polyline, polygon or cloud markup through points in page pixel space.
    /// </summary>
    public class PolyAnnotationModel : IMarkupModel
    {
        public MarkupType Type { get; set; }
        public ModelColor LineColor { get; set; }
        public ModelColor FillColor { get; set; }
        public double LineWidth { get; set; }
        public List<Point> TransformedPoints { get; } = new List<Point>();

        public int TransformedPointCount()
        {
            return TransformedPoints.Count;
        }

        /// <summary>
        /// An index outside 0 to count minus one throws, as List indexing does.
        /// </summary>
        public Point GetTransformedPoint(int index)
        {
            return TransformedPoints[index];
        }
    }
}
