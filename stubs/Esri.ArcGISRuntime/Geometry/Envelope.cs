// Stand-in for Esri.ArcGISRuntime.Geometry.Envelope: an axis-aligned rectangle.
using System;
using Newtonsoft.Json.Linq;

namespace Esri.ArcGISRuntime.Geometry
{
    public sealed class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference)
            : base(spatialReference)
        {
            XMin = Math.Min(xMin, xMax);
            XMax = Math.Max(xMin, xMax);
            YMin = Math.Min(yMin, yMax);
            YMax = Math.Max(yMin, yMax);
        }

        public double XMin { get; private set; }

        public double YMin { get; private set; }

        public double XMax { get; private set; }

        public double YMax { get; private set; }

        public double Width
        {
            get { return XMax - XMin; }
        }

        public double Height
        {
            get { return YMax - YMin; }
        }

        public override GeometryType GeometryType
        {
            get { return GeometryType.Envelope; }
        }

        public override Envelope Extent
        {
            get { return this; }
        }

        internal bool Contains(double x, double y)
        {
            return x >= XMin && x <= XMax && y >= YMin && y <= YMax;
        }

        internal override Geometry Convert(Func<double, double, double[]> convertXY, SpatialReference spatialReference)
        {
            double[] min = convertXY(XMin, YMin);
            double[] max = convertXY(XMax, YMax);
            return new Envelope(min[0], min[1], max[0], max[1], spatialReference);
        }

        internal override JObject ToJObject()
        {
            return new JObject(
                new JProperty("xmin", XMin), new JProperty("ymin", YMin),
                new JProperty("xmax", XMax), new JProperty("ymax", YMax));
        }
    }
}
