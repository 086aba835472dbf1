/*
 * Settable data for a line markup in page pixel space. LineMeasureAnnotationModel derives from it
 * and offsets both points by its Height.
 */
using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A line markup between two points in page pixel space.
    /// </summary>
    public class LineAnnotationModel : IMarkupModel
    {
        public MarkupType Type { get; set; }
        public ModelColor LineColor { get; set; }
        public ModelColor FillColor { get; set; }
        public double LineWidth { get; set; }
        /// <summary>
        /// Each end is styled on its own; the default None (0) draws no ending.
        /// </summary>
        public LineEndingStyle LineStartStyle { get; set; }
        public LineEndingStyle LineEndStyle { get; set; }
        public Point TransformedStartPoint { get; set; }
        public Point TransformedEndPoint { get; set; }
    }
}
