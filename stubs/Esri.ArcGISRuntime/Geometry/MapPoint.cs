// Stand-in for Esri.ArcGISRuntime.Geometry.MapPoint: a point with X, Y and optional Z and M.
using System;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Geometry
{
    public sealed class MapPoint : Geometry
    {
        public MapPoint(double x, double y, SpatialReference spatialReference)
            : this(x, y, 0, double.NaN, false, spatialReference)
        {
        }

        public MapPoint(double x, double y, double z, SpatialReference spatialReference)
            : this(x, y, z, double.NaN, true, spatialReference)
        {
        }

        internal MapPoint(double x, double y, double z, double m, bool hasZ, SpatialReference spatialReference)
            : base(spatialReference)
        {
            X = x;
            Y = y;
            Z = z;
            M = m;
            HasZ = hasZ;
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public double M { get; private set; }

        public bool HasZ { get; private set; }

        public bool HasM
        {
            get { return !double.IsNaN(M); }
        }

        public override GeometryType GeometryType
        {
            get { return GeometryType.Point; }
        }

        public override Envelope Extent
        {
            get { return new Envelope(X, Y, X, Y, SpatialReference); }
        }

        internal override Geometry Convert(Func<double, double, double[]> convertXY, SpatialReference spatialReference)
        {
            double[] xy = convertXY(X, Y);
            return new MapPoint(xy[0], xy[1], Z, M, HasZ, spatialReference);
        }

        internal override JObject ToJObject()
        {
            JObject o = new JObject(new JProperty("x", X), new JProperty("y", Y));
            if (HasZ)
            {
                o["z"] = Z;
            }
            if (HasM)
            {
                o["m"] = M;
            }
            return o;
        }
    }
}
