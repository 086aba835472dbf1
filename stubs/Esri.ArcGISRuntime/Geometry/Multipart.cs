// Stand-in for Esri.ArcGISRuntime.Geometry.Multipart: the parts (rings or paths) of a polygon
// or polyline, each a list of x/y vertices.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Geometry
{
    public abstract class Multipart : Geometry
    {
        internal Multipart(IEnumerable<IEnumerable<double[]>> parts, SpatialReference spatialReference)
            : base(spatialReference)
        {
            Parts = parts.Select(p => (IReadOnlyList<double[]>)p.ToList()).ToList();
        }

        /// <summary>
        /// Unlike the public part collection of MapPoints in ArcGIS Runtime, parts are internal
        /// here and hold bare x/y arrays, so vertices carry no Z or M.
        /// </summary>
        internal IReadOnlyList<IReadOnlyList<double[]>> Parts { get; private set; }

        public override Envelope Extent
        {
            get
            {
                List<double[]> points = Parts.SelectMany(p => p).ToList();
                if (points.Count == 0)
                {
                    return null;
                }
                return new Envelope(points.Min(p => p[0]), points.Min(p => p[1]), points.Max(p => p[0]), points.Max(p => p[1]), SpatialReference);
            }
        }

        internal IEnumerable<IEnumerable<double[]>> ConvertParts(Func<double, double, double[]> convertXY)
        {
            return Parts.Select(part => part.Select(p => convertXY(p[0], p[1])));
        }

        internal JArray PartsToJson()
        {
            return new JArray(Parts.Select(part => new JArray(part.Select(p => new JArray(p[0], p[1])))));
        }
    }

    public sealed class Polygon : Multipart
    {
        /// <summary>
        /// The ArcGIS Runtime Polygon has public constructors taking points. This constructor is
        /// internal, so polygons and polylines come only from FromJson or Project.
        /// </summary>
        internal Polygon(IEnumerable<IEnumerable<double[]>> rings, SpatialReference spatialReference)
            : base(rings, spatialReference)
        {
        }

        public override GeometryType GeometryType
        {
            get { return GeometryType.Polygon; }
        }

        /// <summary>
        /// Even-odd test over all rings, so holes are left out; a point on an edge counts as inside.
        /// </summary>
        internal bool Contains(double x, double y)
        {
            bool inside = false;
            foreach (IReadOnlyList<double[]> ring in Parts)
            {
                for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                {
                    double xi = ring[i][0], yi = ring[i][1], xj = ring[j][0], yj = ring[j][1];
                    if (OnSegment(x, y, xi, yi, xj, yj))
                    {
                        return true;
                    }
                    if ((yi > y) != (yj > y) && x < (xj - xi) * (y - yi) / (yj - yi) + xi)
                    {
                        inside = !inside;
                    }
                }
            }
            return inside;
        }

        private static bool OnSegment(double x, double y, double x1, double y1, double x2, double y2)
        {
            double cross = (x - x1) * (y2 - y1) - (y - y1) * (x2 - x1);
            if (Math.Abs(cross) > 1e-12)
            {
                return false;
            }
            return x >= Math.Min(x1, x2) && x <= Math.Max(x1, x2) && y >= Math.Min(y1, y2) && y <= Math.Max(y1, y2);
        }

        internal override Geometry Convert(Func<double, double, double[]> convertXY, SpatialReference spatialReference)
        {
            return new Polygon(ConvertParts(convertXY), spatialReference);
        }

        internal override JObject ToJObject()
        {
            return new JObject(new JProperty("rings", PartsToJson()));
        }
    }

    public sealed class Polyline : Multipart
    {
        internal Polyline(IEnumerable<IEnumerable<double[]>> paths, SpatialReference spatialReference)
            : base(paths, spatialReference)
        {
        }

        public override GeometryType GeometryType
        {
            get { return GeometryType.Polyline; }
        }

        internal override Geometry Convert(Func<double, double, double[]> convertXY, SpatialReference spatialReference)
        {
            return new Polyline(ConvertParts(convertXY), spatialReference);
        }

        internal override JObject ToJObject()
        {
            return new JObject(new JProperty("paths", PartsToJson()));
        }
    }
}
