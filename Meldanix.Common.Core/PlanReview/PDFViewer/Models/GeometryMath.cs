using System;
using System.Windows;

namespace Meldanix.Common.Core.PlanReview.PDFViewer.Models
{
    /// <summary>
    /// Plane geometry for placing markups. Angles are in degrees.
    /// </summary>
    public static class GeometryMath
    {
        public static double Distance(Point p1, Point p2)
        {
            return (p2 - p1).Length;
        }

        public static Point FindMidPoint(Point p1, Point p2)
        {
            return new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2);
        }

        /// <summary>
        /// The point on the line through p1 and p2 at the distance from p1, toward p2; a negative
        /// distance goes the other way, away from p2.
        /// </summary>
        public static Point FindPointOnLineAtDistanceFromP1(Point p1, Point p2, double distance)
        {
            var direction = p2 - p1;
            if (direction.Length == 0)
            {
                return p1;
            }

            direction.Normalize();
            return p1 + (direction * distance);
        }

        /// <summary>
        /// The direction from p1 to p2, from 0 to 360.
        /// </summary>
        public static double GetRotationAngle(Point p1, Point p2)
        {
            return NormalizeAngle(Math.Atan2(p2.Y - p1.Y, p2.X - p1.X) * 180.0 / Math.PI);
        }

        /// <summary>
        /// The same angle from 0 up to 360; -90 becomes 270 and 450 becomes 90.
        /// </summary>
        public static double NormalizeAngle(double angle)
        {
            angle %= 360.0;
            return angle < 0 ? angle + 360.0 : angle;
        }
    }
}
