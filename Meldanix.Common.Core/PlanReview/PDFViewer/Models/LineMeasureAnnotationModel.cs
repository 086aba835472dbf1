using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A measured line: the dimension line runs parallel to the measured points, Height pixels off
    /// them (to the other side for a negative Height), and carries the measurement as its label.
    /// </summary>
    public class LineMeasureAnnotationModel : LineAnnotationModel, ITextModel
    {
        public string Text { get; set; }
        public string FontFamilyName { get; set; }
        public bool IsBoldFont { get; set; }
        public bool IsItalicFont { get; set; }
        public double FontSize { get; set; }
        public ModelColor TextColor { get; set; }
        public double Height { get; set; }

        public Point TransformedStartHeightPoint => ToHeight(TransformedStartPoint);

        public Point TransformedEndHeightPoint => ToHeight(TransformedEndPoint);

        /// <summary>
        /// True when the text does not fit on the line between the two arrowheads.
        /// </summary>
        public bool DoesTextExceedWidth(double arrowLength, double textWidth, Point start, Point end)
        {
            return textWidth > GeometryMath.Distance(start, end) - (2 * arrowLength);
        }

        private Point ToHeight(Point point)
        {
            return PointTransformations.MovePoint(point, Height, GeometryMath.GetRotationAngle(TransformedStartPoint, TransformedEndPoint) + 90);
        }
    }
}
