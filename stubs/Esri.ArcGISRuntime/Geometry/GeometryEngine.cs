// Stand-in for Esri.ArcGISRuntime.Geometry.GeometryEngine: projection between WGS 84 (4326)
// and Web Mercator (3857, 102100), and containment of a point in an envelope or polygon. Other
// spatial references would need Esri's projection engine and are refused.
using System;

namespace Esri.ArcGISRuntime.Geometry
{
    public static class GeometryEngine
    {
        private const double EarthRadius = 6378137.0;
        private const double MaxMercatorLatitude = 85.0511287798066;

        public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference)
        {
            if (geometry == null)
            {
                throw new ArgumentNullException("geometry");
            }
            if (outputSpatialReference == null)
            {
                throw new ArgumentNullException("outputSpatialReference");
            }
            SpatialReference input = geometry.SpatialReference;
            if (input == null)
            {
                throw new ArgumentException("The geometry has no spatial reference to project from.", "geometry");
            }
            if (input.Equals(outputSpatialReference))
            {
                return geometry.Wkid() == outputSpatialReference.Wkid ? geometry : geometry.Convert((x, y) => new[] { x, y }, outputSpatialReference);
            }
            if (input.IsGeographic && outputSpatialReference.IsWebMercator)
            {
                return geometry.Convert(ToWebMercator, outputSpatialReference);
            }
            if (input.IsWebMercator && outputSpatialReference.IsGeographic)
            {
                return geometry.Convert(ToGeographic, outputSpatialReference);
            }
            throw new NotSupportedException(string.Format("Projection from {0} to {1} is not supported.", input, outputSpatialReference));
        }

        /// <summary>
        /// Whether the second geometry lies inside the first; both must share a spatial reference.
        /// </summary>
        public static bool Contains(Geometry geometry1, Geometry geometry2)
        {
            if (geometry1 == null || geometry2 == null)
            {
                throw new ArgumentNullException(geometry1 == null ? "geometry1" : "geometry2");
            }
            if (geometry1.SpatialReference != null && geometry2.SpatialReference != null && !geometry1.SpatialReference.Equals(geometry2.SpatialReference))
            {
                throw new ArgumentException("The geometries have different spatial references.");
            }
            MapPoint point = geometry2 as MapPoint;
            if (point == null)
            {
                // Every vertex of the second geometry's extent inside the first.
                Envelope e = geometry2.Extent;
                // Only the corners are tested here, so a geometry can count as contained even when
                // part of it lies outside. For example, this happens when its extent corners fall
                // inside a concave polygon. The ArcGIS GeometryEngine tests the whole geometry and
                // would report false.
                return e != null && Contains(geometry1, e.XMin, e.YMin) && Contains(geometry1, e.XMin, e.YMax)
                    && Contains(geometry1, e.XMax, e.YMin) && Contains(geometry1, e.XMax, e.YMax);
            }
            return Contains(geometry1, point.X, point.Y);
        }

        private static bool Contains(Geometry geometry, double x, double y)
        {
            // A polyline never contains anything here, though ArcGIS counts a point on a
            // polyline's interior as contained. A point on an envelope's or polygon's boundary
            // counts as inside here, while ArcGIS containment needs the point in the interior.
            switch (geometry.GeometryType)
            {
                case GeometryType.Envelope:
                    return ((Envelope)geometry).Contains(x, y);
                case GeometryType.Polygon:
                    return ((Polygon)geometry).Contains(x, y);
                case GeometryType.Point:
                    MapPoint p = (MapPoint)geometry;
                    return p.X == x && p.Y == y;
                default:
                    return false;
            }
        }

        private static int Wkid(this Geometry geometry)
        {
            return geometry.SpatialReference.Wkid;
        }

        private static double[] ToWebMercator(double longitude, double latitude)
        {
            double lat = Math.Max(-MaxMercatorLatitude, Math.Min(MaxMercatorLatitude, latitude));
            double x = EarthRadius * longitude * Math.PI / 180.0;
            double y = EarthRadius * Math.Log(Math.Tan(Math.PI / 4.0 + lat * Math.PI / 360.0));
            return new[] { x, y };
        }

        private static double[] ToGeographic(double x, double y)
        {
            double longitude = x / EarthRadius * 180.0 / Math.PI;
            double latitude = (2.0 * Math.Atan(Math.Exp(y / EarthRadius)) - Math.PI / 2.0) * 180.0 / Math.PI;
            return new[] { longitude, latitude };
        }
    }
}
