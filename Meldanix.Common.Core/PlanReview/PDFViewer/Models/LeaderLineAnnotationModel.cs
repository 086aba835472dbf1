using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A text box with a leader line from the start point (the arrowhead) to the end point at the box.
    /// </summary>
    public class LeaderLineAnnotationModel : TextAnnotationModel
    {
        public Point TransformedStartPoint { get; set; }
        public Point TransformedEndPoint { get; set; }

        public double Right => Bounds.Right;

        public double Bottom => Bounds.Bottom;
    }
}
