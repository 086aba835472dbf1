/*
 * Turns a point about a centre and moves a point a distance along a heading, converting degrees to
 * radians first in both; RectangleAnnotationModel uses Rotate to turn its corners about the box's
 * midpoint.
 */
using System;
using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// Moves and turns points. Angles are in degrees, measured as GeometryMath.GetRotationAngle does.
    /// </summary>
    public static class PointTransformations
    {
        public static Point Rotate(Point point, Point center, double degrees)
        {
            var radians = degrees * Math.PI / 180.0;
            var cos = Math.Cos(radians);
            var sin = Math.Sin(radians);
            // Rotate works on the offset from the centre and then adds the centre back, so (11,10)
            // turned 90 degrees about (10,10) gives (10,11).
            var x = point.X - center.X;
            var y = point.Y - center.Y;

            return new Point(center.X + (x * cos) - (y * sin), center.Y + (x * sin) + (y * cos));
        }

        public static Point MovePoint(Point point, double distance, double degrees)
        {
            var radians = degrees * Math.PI / 180.0;

            return new Point(point.X + (distance * Math.Cos(radians)), point.Y + (distance * Math.Sin(radians)));
        }
    }
}
