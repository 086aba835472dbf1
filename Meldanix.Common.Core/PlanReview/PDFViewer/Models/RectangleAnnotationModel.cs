using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// A box markup: Bounds in page pixel space, turned Rotation degrees (clockwise on the page)
    /// about its centre. The transformed corners are the turned ones.
    /// </summary>
    public class RectangleAnnotationModel : IMarkupModel
    {
        public MarkupType Type { get; set; }
        public ModelColor LineColor { get; set; }
        public ModelColor FillColor { get; set; }
        public double LineWidth { get; set; }
        public Rect Bounds { get; set; }
        public double Rotation { get; set; }

        public Point TransformedTopLeft => Transform(Bounds.TopLeft);

        public Point TransformedTopRight => Transform(Bounds.TopRight);

        public Point TransformedBottomLeft => Transform(Bounds.BottomLeft);

        public Point TransformedBottomRight => Transform(Bounds.BottomRight);

        private Point Transform(Point point)
        {
            return PointTransformations.Rotate(point, GeometryMath.FindMidPoint(Bounds.TopLeft, Bounds.BottomRight), Rotation);
        }
    }
}
